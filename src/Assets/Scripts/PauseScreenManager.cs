/*
 * Runs the in-game pause menu. During play, the first player to press PauseResume starts a pause.
 * The pause first waits for BackgroundRTProvider to capture a background render texture, and only
 * then switches the level into the pause state, blanks both cameras, shows the captured frame and
 * opens MainScreen. DisablePause reverses these steps in order. Only while paused does the base
 * Update run, so input-method events are raised only inside the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseScreenManager : BaseScreenManager
{
    public Canvas PauseCanvas;

    public PauseScreen MainScreen;

    CLevelManager LevelManager;

    public RawImage BGImage;
    public Shader BGShader;


    [System.NonSerialized] public BackgroundRTProvider RTProvider;
    [System.NonSerialized] public int PlayerThatPausedTheGame;

    Camera MainCamera;
    Camera HudCamera;
    int MainCameraCullingMasks;
    int HUDCameraCullingMasks;

    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();

        LevelManager = CGameManager.instanceLevelManager();
        
        // The canvas stays hidden until a pause has fully started.
        PauseCanvas.enabled = false;
    }

    protected override void Start()
    {
        base.Start();

        LevelManager.PauseHudHasBeenInitialized(this);

        MainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        HudCamera = UICamera.mainCamera;

        RTProvider = MainCamera.GetComponent<BackgroundRTProvider>();

        BGImage.material = new Material(BGShader);
	}

    void OnDestroy()
    {
        // Releases the background render texture when this object is destroyed.
        RTProvider.DestroyRenderTexture();
    }
	
	// Update is called once per frame
	protected override void Update () 
    {
        switch (LevelManager.getState())
        {
            #region Game

            case CLevelManager.STATES.STATE_GAME:
                for (int Index = 0; Index < InputPlayers.Length; Index++)
                {
                    // Only the first player found pressing the button is recorded as the one who
                    // paused, and the loop stops there.
                    if (InputPlayers[Index].GetButtonDown((int)ButtonActions.PauseResume))
                    {
                        EnablePause(Index);

                        break;
                    }
                }
                break;

            #endregion

            #region Pause

            case CLevelManager.STATES.STATE_PAUSE:
                
                base.Update();

                break;

            #endregion
        }
	}

    public override void ShowMenu(BaseScreen Screen)
    {
        if (CurrentMenuScreen != null)
        {
            // Whenever a screen is already open, Screen is expected to be a PauseScreen. It is
            // handed the current screen before the base class switches to it.
            PauseScreen PScreen = Screen as PauseScreen;

            PScreen.SetPreviousScreen(CurrentMenuScreen);
        }

        base.ShowMenu(Screen);
    }

    public void Exit()
    {
        LevelManager.setState(CLevelManager.STATES.STATE_EXITING);

        // In single-player survival mode the profile is loaded before returning to the menu scene.
        if (CoreSingleton.instance.matchConfiguration.getMode() == CGameManager.MODES.MODE_SURVIVAL_SP)
        {
            CProfileManager.profileManager.LoadProfile();
        }

        Loading.LoadLevel ("MenuUI4Android");
    }

    public void Restart()
    {
        LevelManager.setState(CLevelManager.STATES.STATE_EXITING);

        Loading.LoadLevel (CProfile.Instance.getCurrentWorld() - 1, CProfile.Instance.getCurrentLevel() );
    }

    public void EnablePause(int PlayerIndex)
    {
        if (LevelManager.getState() != CLevelManager.STATES.STATE_GAME)
        {
            return;
        }

        PlayerThatPausedTheGame = PlayerIndex;

        // The pause is asynchronous: the level state changes only when the render texture callback
        // runs.
        RTProvider.AskForRenderTexture(RTProvider_FinishedGettingRenderTexture);
    }

    void RTProvider_FinishedGettingRenderTexture()
    {
        LevelManager.setState(CLevelManager.STATES.STATE_PAUSE);

        EnableCameras(false);

        BGImage.texture = RTProvider.BGRenderTexture;

        PauseCanvas.enabled = true;

        ShowMenu(MainScreen);
    }

    public void DisablePause()
    {
        CurrentMenuScreen.IsOpen = false;

        EnableCameras(true);

        PauseCanvas.enabled = false;

        RTProvider.DestroyRenderTexture();

        LevelManager.setState(CLevelManager.STATES.STATE_RESUME);
    }

    public void EnableCameras(bool Enable)
    {
        if (Enable)
        {
            MainCamera.cullingMask = MainCameraCullingMasks;
            HudCamera.cullingMask = HUDCameraCullingMasks;
        }
        else
        {
            // The current masks are saved before being zeroed, so Enable(true) must follow a
            // matching Enable(false). Disabling twice in a row would overwrite the saved masks
            // with 0.
            MainCameraCullingMasks = MainCamera.cullingMask;
            HUDCameraCullingMasks = HudCamera.cullingMask;

            MainCamera.cullingMask = 0;
            HudCamera.cullingMask = 0;
        }
    }
}
