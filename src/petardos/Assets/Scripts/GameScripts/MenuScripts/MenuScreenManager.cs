/*
 * Screen manager for the menus, holding the match setup that the menu screens edit through Match
 * and the keyboard-owning slot in KeyboardPlayerIndex (-1 means none). Start clears the keyboard
 * owner, starts menu music, loads menu texts, shows the current screen and loads the profile.
 * ShowMenu also remembers the screen being left, for GetPreviousScreen.
 */
using UnityEngine;

public class MenuScreenManager : BaseScreenManager
{
    /// <summary>
    /// Match is a struct field, so writes like ScreenManager.Match.NumberOfPlayers++ change this
    /// instance in place.
    /// </summary>
    [System.NonSerialized]
    public MatchInfo Match;

    [System.NonSerialized]
    public int KeyboardPlayerIndex;

    public MenuScreen[] CharacterScreenPreviousScreens;
    public MenuScreen MenuFrame;
    public GameObject publi;

    private BaseScreen PreviousMenuScreen;

    private int bannerId;

    protected override void Start()
    {

        base.Start();

        KeyboardPlayerIndex = -1;
        ReassignJoysticks(-1);
        Cursor.visible = true;




        // Starts with a single entry. GoNextScreen in CharacterFrame replaces it with one entry
        // per Ready slot.
        Match.Players = new PlayerConfiguration[1];

        StartCoroutine(SoundManager.playSoundMusic(CSoundManager.SOUND.SND_MENU, transform.position, CProfile.Instance.getMusicVol(), true));
        Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Antialiasing>().enabled = false;

        TextsManager.LoadMenuTexts();
        ShowMenu(CurrentMenuScreen);
        CProfileManager.profileManager.LoadProfile();
    }

    public override void ShowMenu(BaseScreen Screen)
    {
        // The outgoing screen is recorded before the base class switches screens.
        if (CurrentMenuScreen != null)
        {
            PreviousMenuScreen = CurrentMenuScreen;
        }

        base.ShowMenu(Screen);

    }

    public void EnableMenuFrame()
    {
        MenuFrame.IsOpen = true;
    }

    public BaseScreen GetPreviousScreen()
    {
        return PreviousMenuScreen;
    }

    #region Public Structs

    /// <summary>
    /// A value type: copying it into a local detaches the copy from the manager's Match.
    /// </summary>
    public struct MatchInfo
    {
        public CGameManager.MODES GameMode;
        public PlayerConfiguration[] Players;
        public int NumberOfPlayers;
        public int MinPlayers;
        public int MaxPlayers;
    }

    #endregion
}
