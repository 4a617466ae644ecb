/*
 * Tracks up to four input players and raises events when the game language or the active input
 * device changes. It also lets one player own the keyboard while the joysticks are shared out
 * among the others. Start fills InputPlayers, which every query and reassignment method indexes,
 * so those methods are only valid after Start has run. Update polls the last active controller and
 * fires InputMethodChanged only on a change of device type. ShowMenu keeps exactly one BaseScreen
 * open at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class BaseScreenManager : MonoBehaviour
{
    public BaseScreen CurrentMenuScreen;

    public event System.Action LanguageChanged;

    public event global::System.Action<InputMethod> InputMethodChanged;

    /// <summary>
    /// Starts as Joystick, so the first keyboard or mouse activity fires
    /// InputMethodChanged(Keyboard), while joystick use at startup fires nothing.
    /// </summary>
    protected ControllerType PreviousActiveInputMethod = ControllerType.Joystick;

    public enum InputMethod
    {
        None,
        Keyboard,
        Joystick
    }

    /// <summary>
    /// These values are cast to int and passed as action ids to Rewired's Player queries, so each
    /// must match the action id set up in the Rewired input configuration.
    /// </summary>
    public enum ButtonActions
    {
        PauseResume = 6, //Hay que ponerlo porque en
        Submit = 9,      //el Start todavía no se han
        Cancel = 10,     //cambiado los métodos de 
        OpenOptions = 13,//consulta de botones por los
        EnterNewPlayer = 14,//de Rewired
        OpenCredits = 15,
        ExitToMenu = 16
    }

    public enum AxisActions
    {
        Horizontal = 7,
        Vertical = 8
    }

    [System.Serializable]
    public struct InputSprites
    {
        public Sprite Button;
        public Sprite Key;
    }

    public InputSprites[] InputIconSprites;

    public BaseTextsManager TextsManager;

    [System.NonSerialized] public Player[] InputPlayers;

    protected CSoundManager SoundManager;

    protected virtual void Awake()
    {
        SoundManager = CGameManager.instanceSoundManager();
    }

    protected virtual void Start ()
    {
        // The count is fixed at four players, and every method here assumes indices 0 to 3.
        InputPlayers = new Player[4];

        for (int i = 0; i < 4; i++)
        {
            InputPlayers[i] = ReInput.players.GetPlayer(i);
        }
	}
	
	protected virtual void Update ()
    {
        Controller ActiveController = ReInput.controllers.GetLastActiveController();

        if (ActiveController == null)
        {
            return;
        }

        ControllerType ActiveInputMethod = ActiveController.type;

        if (ActiveInputMethod != PreviousActiveInputMethod)
        {
            // Any controller type other than Joystick, such as a mouse or a custom controller, is
            // reported as Keyboard.
            OnInputMethodChanged(ActiveInputMethod == ControllerType.Joystick ?
                InputMethod.Joystick : InputMethod.Keyboard);

            PreviousActiveInputMethod = ActiveInputMethod;
        }
	}

    /// <summary>
    /// The previous screen is closed before the new one is opened. Screen must be non-null, because
    /// it is dereferenced without a check.
    /// </summary>
    public virtual void ShowMenu(BaseScreen Screen)
    {
        if (CurrentMenuScreen != null)
        {
            CurrentMenuScreen.IsOpen = false;
        }

        CurrentMenuScreen = Screen;
        CurrentMenuScreen.IsOpen = true;
    }

    public void OnLanguageChanged()
    {
        if (LanguageChanged != null)
        {
            LanguageChanged();
        }
    }

    void OnInputMethodChanged(InputMethod Method)
    {
        if (InputMethodChanged != null)
        {
            InputMethodChanged(Method);
        }
    }

    /// <summary>
    /// Unlike GetButtonDown, a negative PlayerIndex is not handled here and would throw an index
    /// error.
    /// </summary>
    public float GetAxis(int PlayerIndex, AxisActions Action)
	{
            return InputPlayers[PlayerIndex].GetAxis((int)Action);
    }

    public bool GetButtonDown(int PlayerIndex, ButtonActions Action)
    {
        // A negative index means any player. For example, -1 returns true if any of the four
        // players pressed Action this frame.
        if (PlayerIndex < 0)
        {
            for (int i = 0; i < 4; i++)
            {
                if (InputPlayers[i].GetButtonDown((int)Action))
                {
                    return true;
                }
            }

            return false;
        }
        else
        {
            return InputPlayers[PlayerIndex].GetButtonDown((int)Action);
        }
    }

    public void ReassignJoysticks(int KeyboardPlayerIndex)
    {
        // A negative index returns to shared mode. All controllers are cleared, each joystick goes
        // to the first player in list order who has none, and all four players keep their keyboard
        // maps. With two joysticks, players 0 and 1 receive them.
        if (KeyboardPlayerIndex < 0)
        {
            foreach (Player player in ReInput.players.Players)
            {
                player.controllers.ClearAllControllers();
            }

            foreach(Joystick joystick in ReInput.controllers.Joysticks)
            {
                foreach (Player player in ReInput.players.Players)
                {
                    if (player.controllers.joystickCount > 0)
                    {
                        continue;
                    }
                    else
                    {
                        player.controllers.AddController(joystick, true);

                        break;
                    }
                }
            }

            for (int i = 0; i < 4; i++)
            {
                EnableKeyboardMaps(i, true);
            }
        }
        else
        {
            AssignNewKeyboardPlayer(KeyboardPlayerIndex);
        }
    }

    /// <summary>
    /// Gives the keyboard exclusively to Index. If that player held a joystick, its first joystick
    /// moves to the first other player without one. If no such player exists, the joystick stays
    /// with Index.
    /// </summary>
    public void AssignNewKeyboardPlayer(int Index)
    {
        Joystick j = null;

        if (InputPlayers[Index].controllers.joystickCount > 0)
        {
            j = InputPlayers[Index].controllers.Joysticks[0];
        }

        // This uses player.id as an index into InputPlayers, which relies on the Rewired player
        // ids being 0 to 3.
        foreach (Player player in ReInput.players.Players)
        {
            EnableKeyboardMaps(player.id, player.id == Index);
        }

        if (j == null)
        {
            return;
        }

        foreach (Player player in ReInput.players.Players)
        {
            if (player.id == Index)
            {
                continue;
            }
            else
            {
                if (player.controllers.joystickCount > 0)
                {
                    continue;
                }
                else
                {
                    // The second argument removes the joystick from the player that held it, so
                    // each joystick stays with a single owner.
                    player.controllers.AddController(j, true);

                    return;
                }
            }
        }
    }

    public void EnableKeyboardMaps(int Index, bool Enabled)
    {
        // Both keyboard map categories, 0 and 1, are toggled together so the player's keyboard
        // input is switched on or off as a whole.
        InputPlayers[Index].controllers.maps.SetMapsEnabled(Enabled, ControllerType.Keyboard, 0);
        InputPlayers[Index].controllers.maps.SetMapsEnabled(Enabled, ControllerType.Keyboard, 1);
    }
}
