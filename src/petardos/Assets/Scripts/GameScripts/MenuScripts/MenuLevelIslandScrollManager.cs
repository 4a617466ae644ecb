/*
 * Scrolls the row of level-selection buttons so the chosen level glides toward the screen centre.
 * ScrollCenterselectedButton moves the chosen button into its own container and attaches
 * buttonsMovementReference to it. Update then lerps that button toward screenCenter and snaps
 * buttonsContainer to the reference, so the other buttons follow. SetLockedLevels enables or
 * disables each button from the profile's progress, recolors the stars and picks the default
 * selection. SetNextSelection and SetPreviousSelection move the EventSystem selection to an
 * enabled neighbour.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuLevelIslandScrollManager : MonoBehaviour {

    /// <summary>
    /// Zero-based index of the selected button in buttons, while ScrollCenterselectedButton
    /// receives a one-based index.
    /// </summary>
    [HideInInspector]
    private int _actualIndex;

	public float fScrollSpeed = 1f;
    public MenuLevelSelectionScreen levelSelectionScreen;
    public RectTransform selectedButtonContainer;
	public RectTransform buttonsContainer;
	public RectTransform buttonsMovementReference;
    public Image[] lockSprite;
	public RectTransform[] buttons;
    public Text[] LevelLabelNormal;
    public Text[] BlockedText;
	public RectTransform selectedButton;
    public RectTransform previousSelectedButton;
	public RectTransform screenCenter;
	public RectTransform leftBorder;
	public RectTransform rightBorder;
	public RectTransform cloudsBack;
	public RectTransform cloudsFront;
    public Image goArrowLeft;
    public Image goArrowRight;
    [HideInInspector]
    private MenuScreenManager MenuScrManager;

    void Awake()
    {
        // Caches the first button's normal and highlight colors on the screen, so buttons must be
        // non-empty and hold a Button.
        levelSelectionScreen.normalColor = buttons[0].gameObject.GetComponent<Button>().colors.normalColor;
        levelSelectionScreen.highlightColor = buttons[0].gameObject.GetComponent<Button>().colors.highlightedColor;
        // The "as" cast gives null if ScreenManager is not a MenuScreenManager. SetLockedLevels
        // and SetLastPlayedLevel read Match through this field.
        MenuScrManager = levelSelectionScreen.ScreenManager as MenuScreenManager;
    }

    void Update () {


		if (selectedButton != null) {
			// A button left of centre moves right only while the first button is still beyond
			// leftBorder. Scrolling therefore stops once the row's left end reaches the border.
			if(selectedButton.position.x < screenCenter.position.x)
			{
				if(buttons[0].position.x < leftBorder.position.x)
				{
					Vector3 pos = selectedButton.position;
					// The lerp factor is deltaTime * fScrollSpeed. At speed 1 and 60 fps each
					// frame covers about 1/60 of the remaining distance, slowing near the centre.
					// Only x is applied.
					pos = Vector3.Lerp (selectedButton.position,screenCenter.position,Time.deltaTime * fScrollSpeed);
					selectedButton.position = new Vector3(pos.x,selectedButton.position.y,selectedButton.position.z);
					// The reference is a child of the selected button, so snapping the container
					// to it carries the other buttons along.
					buttonsContainer.position = new Vector3(buttonsMovementReference.position.x,buttonsContainer.position.y,buttonsContainer.position.z);
				}
				
			}else if(selectedButton.position.x > screenCenter.position.x)
			{
				// Mirror of the left case: movement stops once the last button reaches
				// rightBorder.
				if(buttons[buttons.Length -1].position.x > rightBorder.position.x)
				{
					Vector3 pos = selectedButton.position;
					pos = Vector3.Lerp (selectedButton.position,screenCenter.position,Time.deltaTime * fScrollSpeed);
					selectedButton.position = new Vector3(pos.x,selectedButton.position.y,selectedButton.position.z);
					buttonsContainer.position = new Vector3(buttonsMovementReference.position.x,buttonsContainer.position.y,buttonsContainer.position.z);
				}
				
			}
		}
		if (cloudsBack != null)
			cloudsBack.position = buttons [0].position;
		
		if (cloudsFront != null)
			cloudsFront.position = buttons [0].position;
	}

    public int GetActualIndex()
    {
        return _actualIndex;
    }

	/// <summary>
	/// The index is one-based, so 1 selects buttons[0]. The reference is reparented while the new
	/// button is still in the row, and only then does the button move to selectedButtonContainer.
	/// Every other button, including the previous one, goes back to buttonsContainer.
	/// </summary>
	public void ScrollCenterselectedButton(int index)
	{
        previousSelectedButton = selectedButton;

		int i = index - 1 ;
        _actualIndex = i;

        selectedButton = buttons[i];
      

        buttonsMovementReference.SetParent(selectedButton);
		selectedButton.SetParent(selectedButtonContainer);

        for (int cont = 0; cont < buttons.Length; cont++)
        {

            if (cont != i)
                buttons[cont].SetParent(buttonsContainer);
        }

        levelSelectionScreen.SetDefaultSelection(selectedButton.gameObject);
        levelSelectionScreen.ScaleSelectedDifficultyStar(levelSelectionScreen.GetIDifficultyIndex());

        // The arrows hide at the ends. With 18 buttons, index 1 hides the left arrow and index 18
        // hides the right one.
        goArrowLeft.enabled = (_actualIndex != 0);
        goArrowRight.enabled = (_actualIndex != buttons.Length - 1);
    }

    //Cambia la selección a la derecha
    public void SetNextSelection()
    {
        //No lo cambio si no quedan más niveles a la derecha
        if (_actualIndex >= buttons.Length - 1)
            return;

        //Buscamos el que está a la derecha del seleccionado
        Selectable NextSelection = buttons[_actualIndex].GetComponent<Button>().FindSelectableOnRight();
        // SetLockedLevels disables the Button on locked levels, so a locked neighbour is not
        // selected.
        if (NextSelection.enabled)
        {
            //Si está activo, lo seleccionamos
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(NextSelection.gameObject);
        }
    }

    //Cambia la selección a la izquierda
    public void SetPreviousSelection()
    {
        //No lo cambio si no quedan más niveles a la izquierda
        if (_actualIndex <= 0)
            return;

        //Buscamos el que está a la izquierda del seleccionado
        Selectable PreviousSelection = buttons[_actualIndex].GetComponent<Button>().FindSelectableOnLeft();
        // Same check as SetNextSelection: a disabled, locked neighbour is skipped.
        if (PreviousSelection.enabled)
        {
            //Si está activo, lo seleccionamos
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(PreviousSelection.gameObject);
        }
    }

    //Actualiza el estado de los niveles y la selección
    public void SetLockedLevels()
    {
        CProfile prof = CProfile.Instance;
        CProfile.CHARACTER_CONFIG habInfo = prof.getCharacter();
        // A stored 0 is treated as 1, so the first level is unlocked.
        if (habInfo.currentInfo.maxLevelWorld == 0)
            habInfo.currentInfo.maxLevelWorld = 1;


        for (int cont = 0; cont < buttons.Length; cont++)
        {
            // A button is unlocked when its index is below maxLevelWorld, except outside arcade
            // mode, where every ninth button (indices 8, 17, 26...) stays locked. Example:
            // maxLevelWorld 10 outside arcade enables 0–9 except 8.
            if (cont <= habInfo.currentInfo.maxLevelWorld - 1 && !(MenuScrManager.Match.GameMode != CGameManager.MODES.MODE_ARCADE && cont % 9 == 8))
            {
                //Si es un nivel desbloqueado, lo activamos
                buttons[cont].gameObject.GetComponent<Button>().enabled = true;
                // GetComponentInChildren also searches the button's own object first.
                buttons[cont].gameObject.GetComponentInChildren<Image>().color = Color.white;
                // The label arrays may be shorter than buttons, and extra buttons are skipped.
                if (cont < BlockedText.Length)
                    BlockedText[cont].gameObject.SetActive(false);
                if (cont < LevelLabelNormal.Length)
                    LevelLabelNormal[cont].color = Color.white;

                MenuLevelSelectionCustomIslandNavigation navigation = buttons[cont].gameObject.GetComponent<MenuLevelSelectionCustomIslandNavigation>();
                if (navigation != null)
                {
                    navigation.SetNavigation(MenuScrManager.Match.GameMode == CGameManager.MODES.MODE_ARCADE);
                }
            }
            else
            {
                //Si es un nivel bloqueado, lo desactivamos
                buttons[cont].gameObject.GetComponent<Button>().enabled = false;
                buttons[cont].gameObject.GetComponentInChildren<Image>().color = buttons[cont].gameObject.GetComponent<Button>().colors.disabledColor;
                if (cont < BlockedText.Length)
                    BlockedText[cont].gameObject.SetActive(true);
                if (cont < LevelLabelNormal.Length)
                    LevelLabelNormal[cont].color = Color.gray;
            }

            // Only NormalDifficultyStars is length-checked, so the other five star arrays must be
            // at least as long.
            if (cont < levelSelectionScreen.NormalDifficultyStars.Length)
            {
                // Stars on unlocked levels turn white, and stars on locked levels take the cached
                // normal button color.
                Color ActiveColor = buttons[cont].gameObject.GetComponent<Button>().enabled ? Color.white : levelSelectionScreen.normalColor;
                levelSelectionScreen.NormalDifficultyStarsFrame[cont].GetComponent<Image>().color = ActiveColor;
                levelSelectionScreen.NormalDifficultyStars[cont].GetComponent<Image>().color = ActiveColor;

                levelSelectionScreen.HardDifficultyStarsFrame[cont].GetComponent<Image>().color = ActiveColor;
                levelSelectionScreen.HardDifficultyStars[cont].GetComponent<Image>().color = ActiveColor;

                levelSelectionScreen.NightmareDifficultyStarsFrame[cont].GetComponent<Image>().color = ActiveColor;
                levelSelectionScreen.NightmareDifficultyStars[cont].GetComponent<Image>().color = ActiveColor;
            }
        }

        // The default selection and the star scaling follow the button update, so they see the new
        // enabled states.
        levelSelectionScreen.SetDifficultyStars();
        levelSelectionScreen.SetDifficultyLabel(prof.getDifficulty());
        SetLastPlayedLevel();
        levelSelectionScreen.ScaleSelectedDifficultyStar(prof.getDifficulty());
    }

    //Selecciona el último nivel jugado en la historia
    private void SetLastPlayedLevel()
    {
        if (MenuScrManager.Match.GameMode == CGameManager.MODES.MODE_ARCADE)
        {
            CProfile prof = CProfile.Instance;
            CProfile.CHARACTER_CONFIG habInfo = prof.getCharacter();
            if (habInfo.currentInfo.world == 0)
                habInfo.currentInfo.world = 1;
            if (habInfo.currentInfo.levelWorld == 0)
                habInfo.currentInfo.levelWorld = 1;
            // The button index is 9 * (world - 1) + (levelWorld - 1). World 2, level 3 gives 11,
            // and zeros are treated as 1.
            levelSelectionScreen.SetDefaultSelection(buttons[(9 * (habInfo.currentInfo.world - 1)) + (habInfo.currentInfo.levelWorld - 1)].gameObject);
        }
        else
            levelSelectionScreen.SetDefaultSelection(buttons[0].gameObject);
    }
}
