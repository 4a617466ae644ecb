/*
 * Drives one character-selection frame on the mobile menu: it shows the chosen hero's sprite,
 * title and, in arcade mode, level, and animates the two arrows. ChangeCharacter moves a wrapping
 * index through the selection screen's hero sprites. Every frame, Update reads the profile's lock
 * flags for indices 2 and 3 and calls SetLocked, which tints the portrait. EnablePlayer later
 * reads that tint back to choose between creating the player and opening the shop description
 * screen for the locked hero, so SetLocked is the only source of lock state that EnablePlayer
 * sees.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class CharacterFrameMobile : MonoBehaviour
{
    /// <summary>
    /// Active is the only state, so assigning State always runs the Active setup in the setter.
    /// </summary>
    public enum CharacterFrameStates
    {
        Active
    }
	
	[Header("External References")]
	public MenuScreenManager ScreenManager;
	public MenuCharacterSelectionScreen CharacterScreen;
    public ShopDescScreen laShopDescScreen;
	
	[Header("Internal References")]
	public Text TextTitle;
	public Image ImageBackground;
	public Image ImageCharacter;
	public Text TextBlocked;
	public Image ImageArrowLeft;
	public Image ImageArrowRight;
    public Text CharacterLevel;
	
	[Header("Properties")]
    public int PlayerIndex;
    
    private RectTransform RectArrowLeft;
    private RectTransform RectArrowRight;
    
    private float ArrowLeftInitialX;
    private float ArrowRightInitialX;
	
	public int SelectedCharacter;
	
    /// <summary>
    /// The portrait tint doubles as the lock flag; EnablePlayer compares ImageCharacter.color
    /// against EnabledColor.
    /// </summary>
    private readonly Color32 EnabledColor = new Color32 (255, 255, 255, 255);
    /// <summary>
    /// Locked portraits are gray at about half opacity.
    /// </summary>
    private readonly Color32 DisabledColor = new Color32 (180, 180, 180, 127);
    private readonly Color32 EnabledLockedTextColor = new Color32 (255, 255, 255, 255);
    /// <summary>
    /// Alpha 0 hides the locked caption while keeping its Text component enabled.
    /// </summary>
    private readonly Color32 DisabledLockedTextColor = new Color32 (255, 255, 255, 0);
    
    public CharacterFrameStates State
    {
        get
        {
            return _State;
        }
        set
        {
			// The setter applies visuals on every assignment, including a repeat of the same
			// state.
			_State = value;
            
            switch( _State )
            {
                case CharacterFrameStates.Active:

                    ImageArrowLeft.enabled = true;
                    ImageArrowRight.enabled = true;
                    ImageCharacter.enabled = true;

					// Only the first player's frame turns on the shared back-navigation button.
					if( PlayerIndex == 0 && CharacterScreen.NavBackButton != null )
				   	{
						CharacterScreen.NavBackButton.SetActive( true );
				   	}
					
					SetTitle( PlayerIndex );

                    ImageCharacter.enabled = true;
                    TextBlocked.enabled = true;

					if (ScreenManager.Match.GameMode == CGameManager.MODES.MODE_ARCADE)
					{	
						CharacterLevel.enabled = true;
					}
                    break;
            }
        }
    }
    
    private CharacterFrameStates _State;
	
    /// <summary>
    /// The arrows' starting x is captured before Update starts offsetting them, so the oscillation
    /// stays centred on the layout position.
    /// </summary>
    void Awake()
    {
        RectArrowLeft = ImageArrowLeft.GetComponent<RectTransform>();
        RectArrowRight = ImageArrowRight.GetComponent<RectTransform>();

        ArrowLeftInitialX = RectArrowLeft.anchoredPosition.x;
        ArrowRightInitialX = RectArrowRight.anchoredPosition.x;
        SetLocked(false);

        State = CharacterFrameStates.Active;
    }
    
    void Update()
    {
        switch( State )
        {
            case CharacterFrameStates.Active:
                // Both arrows swing ±10 units around their start in opposite phase, with a period
                // of 2π/3 ≈ 2.09 s, and y is pinned to 0.
                RectArrowLeft.anchoredPosition = new Vector2( Mathf.Sin( Time.time * 3f ) * 10f + ArrowLeftInitialX, 0f );
                RectArrowRight.anchoredPosition = new Vector2( Mathf.Sin( Time.time * 3f ) * -10f + ArrowRightInitialX, 0f );
				if (ScreenManager.Match.GameMode == CGameManager.MODES.MODE_ARCADE)
				{	
					CharacterLevel.enabled = true;
					CharacterLevel.text = CLocalization.GetText("generic.level") + " " + CProfile.Instance.getLevelHero(SelectedCharacter, true);
				}
				else
				{	
					CharacterLevel.enabled = false;
				}
                break;
        }
        // Lock state is re-evaluated every frame, so a purchase that clears the profile flag
        // unlocks the portrait without further calls.
        if (SelectedCharacter == 2)//Adora
        {
            Debug.Log("Hola soy Adora");
            if (CProfile.Instance.getAdoraLocked())
            {
                Debug.Log("Adora bloqueada");
                SetLocked(true);
            }
            else
            {
                Debug.Log("Adora bloqueada no see");
                SetLocked(false);
            }
        }
        else
        if (SelectedCharacter == 3)//Dryad
        {
            if (CProfile.Instance.getDryadLocked())
            {
                SetLocked(true);
            }
            else
            {
                SetLocked(false);
            }
        }
        else
        {
            SetLocked(false);
        }
    }
    
    public void Initialize()
    {
        SetTitle( -1 );
    }
    
    /// <summary>
    /// An index of -1 selects the "none" text; otherwise the key is built from the index, e.g. 3
    /// gives "characters.char_3". PlayerIndex + 1 makes the shown player number 1-based.
    /// </summary>
    private void SetTitle( int CharacterIndex ) 
	{
        string CharacterName;
        if (CharacterIndex == -1)
        {
            CharacterName = CLocalization.GetText( "character_selection.char_none" );
        }
        else
        {
            CharacterName = CLocalization.GetText( "characters.char_" + CharacterIndex.ToString() );
        }
        
        TextTitle.text = string.Format( CLocalization.GetText( "character_selection.selected_character" ), PlayerIndex + 1, CharacterName );
    }
	
    public void SetLocked(bool Locked)
    {
       if (Locked)
        {
            ImageCharacter.color = DisabledColor;
            TextBlocked.color = EnabledLockedTextColor;
        }
        else
        {

            ImageCharacter.color = EnabledColor;
            TextBlocked.color = DisabledLockedTextColor;
        }
    }
	
    /// <summary>
    /// Only the frame with PlayerIndex 0 responds. The index wraps at both ends: with 4 sprites, 3
    /// + 1 = 4 resets to 0 and 0 − 1 = −1 becomes 3. A larger step past the end also lands on 0,
    /// e.g. 3 + 2 = 5 → 0.
    /// </summary>
    public void ChangeCharacter( int Value )
    {
		if( PlayerIndex == 0 )
		{
			SelectedCharacter += Value;
			
			if (SelectedCharacter >= CharacterScreen.SpriteHeroes.Length)
			{
				SelectedCharacter = 0;
			}
			
			if (SelectedCharacter < 0 )
			{
				SelectedCharacter = CharacterScreen.SpriteHeroes.Length - 1;
			}
			
			SetTitle( SelectedCharacter );
			ImageCharacter.sprite = CharacterScreen.SpriteHeroes[ SelectedCharacter ];
			if (ScreenManager.Match.GameMode == CGameManager.MODES.MODE_ARCADE)
			{	
				CharacterLevel.text = CLocalization.GetText("generic.level") + " " + CProfile.Instance.getLevelHero(SelectedCharacter, true);
			}
		}
    }
    
    /// <summary>
    /// Any locked index other than 2 takes the second shop branch. The shop screen is told to
    /// return to screen 1 before it is shown.
    /// </summary>
    public void EnablePlayer()
    {
		// Si el personaje está desbloqueado crea un jugador, si no, muestra la pantalla de tienda para desbloquearlo
		if (ImageCharacter.color == EnabledColor) {
			ScreenManager.Match.Players [0] = CharacterScreen.GetHero (SelectedCharacter, 0, 0, true);
			CharacterScreen.CreatePlayers ();
		}
		
		else {
            laShopDescScreen.setPreviousScreen(1);
            if (SelectedCharacter == 2)//Adora
            {
                laShopDescScreen.Titulo.text = CLocalization.GetText("item_adora.titulo");
                laShopDescScreen.Descripcion.text = CLocalization.GetText("item_adora.descripcion");
                laShopDescScreen.Precio.text = "10€";
                // The shop object is fetched by searching the scene for an object named
                // "ShopScreen" at the moment of the call.
                laShopDescScreen.SetObj(GameObject.Find("ShopScreen").GetComponent<MenuShopScreen>().ObjTienda[4]);
            }
            else//Dryad
            {
                laShopDescScreen.Titulo.text = CLocalization.GetText("item_dryad.titulo");
                laShopDescScreen.Descripcion.text = CLocalization.GetText("item_dryad.descripcion");
                laShopDescScreen.Precio.text = "10€";
                laShopDescScreen.SetObj(GameObject.Find("ShopScreen").GetComponent<MenuShopScreen>().ObjTienda[5]);
            }

            ScreenManager.ShowMenu(laShopDescScreen);

        }
	}
    
    /// <summary>
    /// Does nothing when the selection screen has no previous screen.
    /// </summary>
    public void GoToPreviousMenu()
    {
        if( CharacterScreen.PreviousScreen != null )
        {
            ScreenManager.ShowMenu( CharacterScreen.PreviousScreen );
        }
    }
}
