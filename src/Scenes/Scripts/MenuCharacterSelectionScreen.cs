/*
 * Character selection screen. On open it enables one CharacterFrame per player slot in multiplayer
 * matches, initializes every frame, and takes the screen manager's previous screen when that
 * screen is one of MultiplePreviousScreen. CreatePlayers refreshes locked levels, then goes to the
 * level screen, or to the world screen for single-player survival. GetHero maps a hero index to a
 * PlayerConfiguration with a fixed colour.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MenuCharacterSelectionScreen : MenuScreen
{
    [Header("Character Selection Screen")]
    public MenuScreen LevelScreen;
    public MenuScreen WorldScreen;
    public MenuLevelIslandScrollManager LevelScrollManager;
    [Space(10.0f)]
    public MenuScreen[] MultiplePreviousScreen;
    [Space(10.0f)]
    public Sprite[] SpriteHeroes;
    public CharacterFrame[] CharacterFrames;
    [Space(10.0f)]
    public GameObject NavBackButton;
    public Image NavBackButtonImage;

    private MenuScreenManager MenuScrManager;

    protected override void Awake(){
        base.Awake();
        // The cast uses as, so a ScreenManager of another type leaves MenuScrManager null;
        // SetScreenState and CreatePlayers need it set.
        MenuScrManager = ScreenManager as MenuScreenManager;
    }
	protected override void SetScreenState(bool IsOpen)
	{
		base.SetScreenState(IsOpen);

		for (int i = 0; i < CharacterFrames.Length; i++)
			CharacterFrames[i].enabled = IsOpen && i < MenuScrManager.Match.MaxPlayers && MenuScrManager.Match.MaxPlayers > 1;

		if (IsOpen) {

            // The current UI selection is cleared before the frames are initialized.
            EventSystem.current.SetSelectedGameObject(null);
            for (int i = 0; i < CharacterFrames.Length; i++)
                CharacterFrames[i].Initialize();

            MenuScreenManager screenManager = ScreenManager as MenuScreenManager;

            // PreviousScreen is overwritten only when the manager's previous screen is listed in
            // MultiplePreviousScreen; otherwise it keeps its current value.
            for (int i = 0; i < MultiplePreviousScreen.Length; i++) {
                if (MultiplePreviousScreen[i] == screenManager.GetPreviousScreen()) {
                    PreviousScreen = screenManager.GetPreviousScreen();
                }
            }

		} else {
		}
	}

	/// <summary>
	/// Overridden with an empty body, so the base CheckInput logic does not run for this screen.
	/// </summary>
	protected override void CheckInput()
	{

	}

	public void CreatePlayers() {


        CGameManager.MODES _gameModeSelected = MenuScrManager.Match.GameMode;

        // Every mode except single-player survival goes to the level screen with refreshed locks;
        // survival refreshes the survival locks on the world screen's MenuLevelSelectionScreen
        // component before showing it.
        if (_gameModeSelected != CGameManager.MODES.MODE_SURVIVAL_SP) {
            //Time Guerra, volvemos a la pantalla del escenario
            LevelScrollManager.SetLockedLevels();
            ScreenManager.ShowMenu(LevelScreen);
        }
        else {
            //Time guerra, carga la pantalla de los mundos
            WorldScreen.GetComponent<MenuLevelSelectionScreen>().SetSurvivalLockedLevels();
            ScreenManager.ShowMenu(WorldScreen);
        }

	}

	public PlayerConfiguration GetHero(int Hero, int Team, int ControllerIndex, bool UseMouse) {
	    // Heroes 0 to 3 get blue, green, red and yellow; any other index is still cast to
	    // HERO_TYPES and gets blue.
	    switch (Hero)
	    {
	        case (0):
	            return new PlayerConfiguration((CHeroManager.HERO_TYPES) Hero, CHeroManager.HERO_COLORS.COLOR_BLUE, Team, ControllerIndex, UseMouse);
	        case (1):
	            return new PlayerConfiguration((CHeroManager.HERO_TYPES) Hero, CHeroManager.HERO_COLORS.COLOR_GREEN, Team, ControllerIndex, UseMouse);
	        case (2):
	            return new PlayerConfiguration((CHeroManager.HERO_TYPES) Hero, CHeroManager.HERO_COLORS.COLOR_RED, Team, ControllerIndex, UseMouse);
	        case (3):
	            return new PlayerConfiguration((CHeroManager.HERO_TYPES) Hero, CHeroManager.HERO_COLORS.COLOR_YELLOW, Team, ControllerIndex, UseMouse);

	    }
        return new PlayerConfiguration((CHeroManager.HERO_TYPES)Hero, CHeroManager.HERO_COLORS.COLOR_BLUE, Team, ControllerIndex, UseMouse);
    }
}
