/*
 * Runs one player's slot on the character selection screen as a three-state machine: Inactive,
 * Active and Ready. Each assignment to State rebuilds which widgets show, and Update polls that
 * slot's input each frame and calls the transition methods for the current state. Frames
 * coordinate through CharacterScreen.CharacterFrames: a character held by a Ready frame is locked
 * for the others. ScreenManager.KeyboardPlayerIndex marks the frame owned by keyboard and mouse,
 * and the public mouse methods act only on that frame. When slot 0 submits while Ready,
 * GoNextScreen fills Match.Players and calls CharacterScreen.CreatePlayers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class CharacterFrame : MonoBehaviour
{
    #region Public Enums

    /// <summary>
    /// Inactive waits for a player to join, Active lets the player browse characters, and Ready
    /// means the choice is confirmed.
    /// </summary>
    public enum CharacterFrameStates
    {
        Inactive,
        Active,
        Ready
    }

    #endregion

    #region Public Structs

    /// <summary>
    /// One hint entry in the navigation bar. The State setter uses entry 0 for confirm or play and
    /// entry 1 for cancel or back.
    /// </summary>
    [Serializable]
    public struct NavItem
    {
        public GameObject ItemGameobject;
        public Image ItemImage;
        public Text ItemText;
    }

    #endregion

    #region Public Attributes

    [Header("External References")]
    public MenuScreenManager ScreenManager;
    public MenuCharacterSelectionScreen CharacterScreen;

    [Header("Internal References")]
    public Text TextTitle;
    public Image ImageBackground;
    public Image ImageCharacter;
    public Text TextSelected;
    public Text TextBlocked;
    public Text TextPressStartToPlay;
    public Image ImageArrowLeft;
    public Image ImageArrowRight;
    public Text CharacterLevel;
    [Space(10)]
    public GameObject Navigation;
    public NavItem[] NavItems;

    [Header("Properties")]
    public int PlayerIndex;

    #endregion

    #region Public Properties

    /// <summary>
    /// The setter applies the whole layout on every assignment, even when the state is unchanged.
    /// Awake assigns it, so CharacterScreen and ScreenManager must already be set in the inspector.
    /// </summary>
    public CharacterFrameStates State
    {
        get { return _State; }
        set
        {
            _State = value;
            switch (_State)
            {
                case CharacterFrameStates.Inactive:
                    SetTitle(-1);
                    // Only slot 0 shows the back button while inactive, because only slot 0 can
                    // return to the previous menu.
                    if(PlayerIndex == 0 && CharacterScreen.NavBackButton != null)
                        CharacterScreen.NavBackButton.SetActive(true);
                    ImageCharacter.enabled = false;
                    CharacterLevel.enabled = false;
                    TextSelected.enabled = false;
                    TextBlocked.enabled = false;
                    TextPressStartToPlay.enabled = true;
                    ImageArrowLeft.enabled = false;
                    ImageArrowRight.enabled = false;
                    Navigation.SetActive(false);
                    break;
                case CharacterFrameStates.Active:
                    ImageArrowLeft.enabled = true;
                    ImageArrowRight.enabled = true;
                    ImageCharacter.enabled = true;
                    if (PlayerIndex == 0 && CharacterScreen.NavBackButton != null)
                        CharacterScreen.NavBackButton.SetActive(false);
                    SetTitle(SelectedCharacter);
                    TextBlocked.enabled = true;
                    // The level label is shown only in arcade mode. In other modes it stays hidden
                    // from the Inactive layout.
                    if (ScreenManager.Match.GameMode == CGameManager.MODES.MODE_ARCADE)
                        CharacterLevel.enabled = true;
                    TextSelected.enabled = false;
                    TextPressStartToPlay.enabled = false;
                    Navigation.SetActive(true);
                    // A Ready frame other than slot 0 hides this entry, so it has to be shown
                    // again on the way back to Active.
                    NavItems[0].ItemGameobject.SetActive(true);

                    NavItems[0].ItemText.text = CLocalization.GetText("menu_input.select");
                    NavItems[1].ItemText.text = CLocalization.GetText("menu_input.disable_player");

                    // The frame that owns the keyboard gets key sprites, and every other frame
                    // gets controller button sprites.
                    if(ScreenManager.KeyboardPlayerIndex == PlayerIndex)
                    {
                        NavItems[0].ItemImage.sprite = ScreenManager.InputIconSprites[(int)BaseScreenManager.ButtonActions.Submit].Key;
                        NavItems[1].ItemImage.sprite = ScreenManager.InputIconSprites[(int)BaseScreenManager.ButtonActions.Cancel].Key;
                    }
                    else
                    {
                        NavItems[0].ItemImage.sprite = ScreenManager.InputIconSprites[(int)BaseScreenManager.ButtonActions.Submit].Button;
                        NavItems[1].ItemImage.sprite = ScreenManager.InputIconSprites[(int)BaseScreenManager.ButtonActions.Cancel].Button;
                    }

                    break;
                case CharacterFrameStates.Ready:
                    ImageCharacter.enabled = true;
                    if (ScreenManager.Match.GameMode == CGameManager.MODES.MODE_ARCADE)
                        CharacterLevel.enabled = true;
                    TextSelected.enabled = true;
                    TextPressStartToPlay.enabled = false;
                    ImageArrowLeft.enabled = false;
                    ImageArrowRight.enabled = false;
                    Navigation.SetActive(true);
                    // Only slot 0 can start the match, so the other slots hide the play hint.
                    if (PlayerIndex == 0)
                    {
                        NavItems[0].ItemText.text = CLocalization.GetText("menu_input.play");
                    }
                    else
                    {
                        NavItems[0].ItemGameobject.SetActive(false);
                    }
                    NavItems[1].ItemText.text = CLocalization.GetText("menu_input.change_character");

                    break;
            }
        }
    }

    #endregion

    #region Private and Protected Attributes

    /// <summary>
    /// Index into CharacterScreen.SpriteHeroes. It is public so other frames can read it for lock
    /// checks, and it starts at 0.
    /// </summary>
    [NonSerialized]
    public int SelectedCharacter;

    private RectTransform RectArrowLeft;
    private RectTransform RectArrowRight;
    private float ArrowLeftInitialX;
    private float ArrowRightInitialX;
    /// <summary>
    /// Latch that makes a held stick step only one character. It resets when the axis returns
    /// strictly inside (-0.5, 0.5).
    /// </summary>
    private bool IsJoystickEnabled;

    private CharacterFrameStates _State;

    private readonly Color32 EnabledColor = new Color32(255, 255, 255, 255);
    private readonly Color32 DisabledColor = new Color32(180, 180, 180, 127);
    /// <summary>
    /// A transparent color hides the locked text while leaving TextBlocked enabled. State controls
    /// whether that text is enabled at all.
    /// </summary>
    private readonly Color32 EnabledLockedTextColor = new Color32(255, 255, 255, 255);
    private readonly Color32 DisabledLockedTextColor = new Color32(255, 255, 255, 0);

    #endregion

    #region Unity Methods

    // Use this for initialization
    void Awake()
    {
        // Stores the arrows' layout x positions so the oscillation in Update is an offset from
        // them and does not drift.
        RectArrowLeft = ImageArrowLeft.GetComponent<RectTransform>();
        RectArrowRight = ImageArrowRight.GetComponent<RectTransform>();
        ArrowLeftInitialX = RectArrowLeft.anchoredPosition.x;
        ArrowRightInitialX = RectArrowRight.anchoredPosition.x;

        SetLocked(false);
        State = CharacterFrameStates.Inactive;
        // Disabling the component stops Update until something enables it again.
        enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        switch (State)
        {
            case CharacterFrameStates.Inactive:
                // The alpha (sin(3t)+1)*0.5 pulses between 0 and 1, with a period of about 2.09
                // seconds.
                TextPressStartToPlay.color = new Color(1f, 1f, 1f, (Mathf.Sin(Time.time * 3f) + 1f) * 0.5f);
                if (ScreenManager.GetButtonDown(PlayerIndex, BaseScreenManager.ButtonActions.EnterNewPlayer))
                {
                    EnablePlayer();
                }
                else if (PlayerIndex == 0 && ScreenManager.GetButtonDown(PlayerIndex, BaseScreenManager.ButtonActions.Cancel))
                {
                    GoToPreviousMenu();
                }
                break;
            case CharacterFrameStates.Active:
                // The two arrows swing ±10 units in opposite directions, and y is forced to 0.
                RectArrowLeft.anchoredPosition = new Vector2((Mathf.Sin(Time.time * 3f) * 10f) + ArrowLeftInitialX, 0f);
                RectArrowRight.anchoredPosition = new Vector2((Mathf.Sin(Time.time * 3f) * -10f) + ArrowRightInitialX, 0f);
                if (ScreenManager.GetButtonDown(PlayerIndex, BaseScreenManager.ButtonActions.Submit))
                {
                    ConfirmCharacterSelection();
                }
                else if (ScreenManager.GetButtonDown(PlayerIndex, BaseScreenManager.ButtonActions.Cancel))
                {
                    BackToInactiveState();
                }
                else
                {
                    // Example: an axis value of 0.8 steps to the next character once and then
                    // latches. Values of exactly ±0.5 neither trigger a step nor release the
                    // latch.
                    float AxisX = ScreenManager.GetAxis(PlayerIndex, BaseScreenManager.AxisActions.Horizontal);
                    if (!IsJoystickEnabled && AxisX > 0.5f)
                    {
                        IsJoystickEnabled = true;
                        ChangeCharacter(1);
                    }
                    if (!IsJoystickEnabled && AxisX < -0.5f)
                    {
                        IsJoystickEnabled = true;
                        ChangeCharacter(-1);
                    }
                    if (IsJoystickEnabled && AxisX > -0.5f && AxisX < 0.5f)
                    {
                        IsJoystickEnabled = false;
                    }
                }
                break;
            case CharacterFrameStates.Ready:
                // These two checks are independent rather than if/else, so both can run in the
                // same frame.
                if (PlayerIndex == 0 && ScreenManager.GetButtonDown(PlayerIndex, BaseScreenManager.ButtonActions.Submit))
                {
                    GoNextScreen();
                }
                if (ScreenManager.GetButtonDown(PlayerIndex, BaseScreenManager.ButtonActions.Cancel))
                {
                    BackToActiveState();
                }
                break;
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Joins this slot as the keyboard and mouse player, but only when no frame owns the keyboard
    /// yet and this frame is inactive.
    /// </summary>
    public void EnablePlayerWithMouse()
    {
        if (ScreenManager.KeyboardPlayerIndex < 0 && State == CharacterFrameStates.Inactive)
        {
            ScreenManager.KeyboardPlayerIndex = PlayerIndex;
            ScreenManager.ReassignJoysticks(PlayerIndex);
            ScreenManager.Match.NumberOfPlayers++;
            State = CharacterFrameStates.Active;

            if (PlayerIndex == 0)
                CharacterScreen.NavBackButtonImage.sprite = ScreenManager.InputIconSprites[(int)BaseScreenManager.ButtonActions.Cancel].Key;
            // The label is the localized "level" word, a space, then the profile's level for the
            // current character.
            CharacterLevel.text = CLocalization.GetText("generic.level") + " " + CProfile.Instance.getLevelHero(SelectedCharacter);
        }
    }

    /// <summary>
    /// Looks at the last controller used on this slot's Rewired player. A keyboard press joins the
    /// lowest-index Inactive frame, which need not be this one, and only when no frame owns the
    /// keyboard. Any other controller joins this frame directly.
    /// </summary>
    private void EnablePlayer()
    {
        Controller controller = ScreenManager.InputPlayers[PlayerIndex].controllers.GetLastActiveController();

        if(controller.type == ControllerType.Keyboard)
        {
            if(ScreenManager.KeyboardPlayerIndex < 0)
            {
                for (int i = 0; i < CharacterScreen.CharacterFrames.Length; i++)
                {
                    if (CharacterScreen.CharacterFrames[i].State == CharacterFrameStates.Inactive)
                    {
                        ScreenManager.KeyboardPlayerIndex = i;
                        ScreenManager.ReassignJoysticks(i);
                        ScreenManager.Match.NumberOfPlayers++;
                        CharacterScreen.CharacterFrames[i].State = CharacterFrameStates.Active;

                        if (i == 0)
                            CharacterScreen.NavBackButtonImage.sprite = ScreenManager.InputIconSprites[(int)BaseScreenManager.ButtonActions.Cancel].Key;
                        CharacterScreen.CharacterFrames[i].CharacterLevel.text = CLocalization.GetText("generic.level") + " " + CProfile.Instance.getLevelHero(SelectedCharacter);

                        break;
                    }
                }
            }
        }
        else
        {
            ScreenManager.Match.NumberOfPlayers++;
            State = CharacterFrameStates.Active;

            if (PlayerIndex == 0)
                CharacterScreen.NavBackButtonImage.sprite = ScreenManager.InputIconSprites[(int)BaseScreenManager.ButtonActions.Cancel].Button;

            // Turns off keyboard maps on this slot once a controller has taken it.
            ScreenManager.EnableKeyboardMaps(PlayerIndex, false);
            CharacterLevel.text = CLocalization.GetText("generic.level") + " " + CProfile.Instance.getLevelHero(SelectedCharacter);
        }
    }

    /// <summary>
    /// Works only while this frame is inactive. It resets frames 1 to 3, so CharacterFrames needs
    /// at least four entries. It then clears the keyboard owner and opens PreviousScreen if one is
    /// set.
    /// </summary>
    public void GoToPreviousMenu()
    {
        if (State == CharacterFrameStates.Inactive)
        {
            for (int i = 1; i < 4; i++)
            {
                CharacterScreen.CharacterFrames[i].State = CharacterFrameStates.Inactive;
            }
            ScreenManager.KeyboardPlayerIndex = -1;
            ScreenManager.ReassignJoysticks(-1);
            if(CharacterScreen.PreviousScreen != null)
                ScreenManager.ShowMenu(CharacterScreen.PreviousScreen);
        }
    }

    /// <summary>
    /// Confirming is refused while a Ready frame holds the same character. On success, the other
    /// non-ready frames showing that character are greyed out before this frame becomes Ready.
    /// </summary>
    private void ConfirmCharacterSelection()
    {
        bool IsLockedByOtherPlayer = IsCharacterAlreadySelectedByAnotherPlayer();
        if (!IsLockedByOtherPlayer)
        {
            SetOtherCharactersVisibility(true);
            State = CharacterFrameStates.Ready;
        }
    }

    /// <summary>
    /// Gives up keyboard ownership if this frame held it. If no frame owns the keyboard afterwards,
    /// keyboard maps come back on for this slot, and the player count drops by one.
    /// </summary>
    private void BackToInactiveState()
    {
        if (PlayerIndex == ScreenManager.KeyboardPlayerIndex)
        {
            ScreenManager.KeyboardPlayerIndex = -1;
        }
        if (ScreenManager.KeyboardPlayerIndex < 0)
        {
            ScreenManager.EnableKeyboardMaps(PlayerIndex, true);
        }

        ScreenManager.Match.NumberOfPlayers--;
        State = CharacterFrameStates.Inactive;
    }

    /// <summary>
    /// The mouse arrows move the selection only on the frame that owns the keyboard.
    /// </summary>
    public void ChangeCharacterWithMouse(int Value)
    {
        if (PlayerIndex == ScreenManager.KeyboardPlayerIndex)
            ChangeCharacter(Value);
    }

    /// <summary>
    /// Wraps to the opposite end rather than taking a modulo. With 5 sprites, 4+1 gives 0 and 0-1
    /// gives 4. A step of +2 from 4 also lands on 0. The lock display is then recomputed for the
    /// new character.
    /// </summary>
    private void ChangeCharacter(int Value)
    {
        SelectedCharacter += Value;
        if (SelectedCharacter >= CharacterScreen.SpriteHeroes.Length)
        {
            SelectedCharacter = 0;
        }
        if (SelectedCharacter < 0)
        {
            SelectedCharacter = CharacterScreen.SpriteHeroes.Length - 1;
        }
        SetTitle(SelectedCharacter);
        ImageCharacter.sprite = CharacterScreen.SpriteHeroes[SelectedCharacter];
        SetLocked(IsCharacterAlreadySelectedByAnotherPlayer());
        CharacterLevel.text = CLocalization.GetText("generic.level") + " " + CProfile.Instance.getLevelHero(SelectedCharacter);
    }

    /// <summary>
    /// Needs no frame left Active and at least MinPlayers Ready frames. Example: with MaxPlayers 4,
    /// frames Ready, Inactive, Ready, Inactive and MinPlayers 2, Players gets 2 entries filled from
    /// frames 0 and 2 in slot order.
    /// </summary>
    private void GoNextScreen()
    {
        bool NoMoreActiveFrames = true;
        int ReadyFrames = 0;
        for (int i = 0; i < ScreenManager.Match.MaxPlayers; i++)
        {
            if (CharacterScreen.CharacterFrames[i].State == CharacterFrameStates.Active)
                NoMoreActiveFrames = false;

            if (CharacterScreen.CharacterFrames[i].State == CharacterFrameStates.Ready)
                ReadyFrames++;
        }

        if (NoMoreActiveFrames && ReadyFrames >= ScreenManager.Match.MinPlayers)
        {
            ScreenManager.Match.Players = new PlayerConfiguration[ReadyFrames];
            for (int i = 0, p = 0; i < ScreenManager.Match.MaxPlayers; i++)
                if (CharacterScreen.CharacterFrames[i].State == CharacterFrameStates.Ready)
                    ScreenManager.Match.Players[p++] = CharacterScreen.GetHero(CharacterScreen.CharacterFrames[i].SelectedCharacter, ScreenManager.Match.GameMode == CGameManager.MODES.MODE_VERSUS ? i / 2 : i, i, i == ScreenManager.KeyboardPlayerIndex);
			CharacterScreen.CreatePlayers();
        }
        
    }

    /// <summary>
    /// Unlocks this character on the other non-ready frames before this frame leaves Ready.
    /// </summary>
    private void BackToActiveState()
    {
        SetOtherCharactersVisibility(false);
        State = CharacterFrameStates.Active;
    }

    /// <summary>
    /// On-screen counterpart of Submit, limited to the keyboard frame. An Inactive frame ignores
    /// it.
    /// </summary>
    public void CharacterButtonA()
    {
        if (PlayerIndex == ScreenManager.KeyboardPlayerIndex)
        {
            switch (State)
            {
                case CharacterFrameStates.Active:
                    ConfirmCharacterSelection();
                    break;
                case CharacterFrameStates.Ready:
                    GoNextScreen();
                    break;
            }
        }
    }

    /// <summary>
    /// On-screen counterpart of Cancel, limited to the keyboard frame. From Active it leaves the
    /// slot, and from Ready it returns to Active.
    /// </summary>
    public void CharacterButtonB()
    {
        if (PlayerIndex == ScreenManager.KeyboardPlayerIndex)
        {
            switch (State)
            {
                case CharacterFrameStates.Active:
                    BackToInactiveState();
                    break;
                case CharacterFrameStates.Ready:
                    BackToActiveState();
                    break;
            }
        }
    }

    /// <summary>
    /// An index of -1 means no character. Otherwise the key is built from the index, so index 3
    /// becomes "characters.char_3". The format receives the 1-based player number and the name.
    /// </summary>
    private void SetTitle(int CharacterIndex)
    {
        string CharacterName = CharacterIndex == -1 ? CLocalization.GetText("character_selection.char_none") : CLocalization.GetText("characters.char_" + CharacterIndex);
        TextTitle.text = string.Format(CLocalization.GetText("character_selection.selected_character"), PlayerIndex + 1, CharacterName);
    }

    /// <summary>
    /// Reads Match.GameMode, so the mode must be set first. In versus mode slots 0–1 get a blue
    /// tint and slots 2–3 a red one, and every other mode gets translucent black.
    /// </summary>
    public void Initialize()
    {
        SetTitle(-1);
        TextPressStartToPlay.text = CLocalization.GetText("character_selection.press_to_join");
        TextSelected.text = CLocalization.GetText("generic.selected");
        TextBlocked.text = CLocalization.GetText("generic.locked");

        if (ScreenManager.Match.GameMode == CGameManager.MODES.MODE_VERSUS)
        {
            if (PlayerIndex < 2)
                ImageBackground.color = new Color32((byte)30, (byte)30, (byte)118, (byte)200);
            else
                ImageBackground.color = new Color32((byte)118, (byte)30, (byte)30, (byte)200);
        }
        else
        {
            ImageBackground.color = new Color32((byte)0, (byte)0, (byte)0, (byte)200);
        }
    }

    #endregion

    #region Private and Protected Methods

    /// <summary>
    /// Only Ready frames count as holders, so two Active frames can browse the same character at
    /// once.
    /// </summary>
    private bool IsCharacterAlreadySelectedByAnotherPlayer()
    {
        for (int i = 0; i < ScreenManager.Match.MaxPlayers; i++)
        {
            if (i == PlayerIndex)
                continue;

            if (CharacterScreen.CharacterFrames[i].State == CharacterFrameStates.Ready && CharacterScreen.CharacterFrames[i].SelectedCharacter == SelectedCharacter)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Passing true locks and passing false unlocks this character on every other non-ready frame
    /// currently showing it.
    /// </summary>
    private void SetOtherCharactersVisibility(bool Selected)
    {
        for (int i = 0; i < ScreenManager.Match.MaxPlayers; i++)
        {
            if (i == PlayerIndex)
                continue;

            if (CharacterScreen.CharacterFrames[i].State != CharacterFrameStates.Ready && CharacterScreen.CharacterFrames[i].SelectedCharacter == SelectedCharacter)
            {
                CharacterScreen.CharacterFrames[i].SetLocked(Selected);
            }
        }
    }

    /// <summary>
    /// Greys the portrait and reveals the locked text through its alpha.
    /// </summary>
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

    #endregion
}
