/*
 * Pause menu screen that listens for Cancel from the player who paused, using the screen manager
 * cast to PauseScreenManager. It goes back only when bHasPreviousScreen is set, and
 * SetPreviousScreen lets callers change the back target.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PauseScreen : BaseScreen
{
    protected PauseScreenManager PauseScrManager;
    public bool bHasPreviousScreen = true;

    protected override void Awake()
    {
        base.Awake();
        PauseScrManager = ScreenManager as PauseScreenManager;
    }

    protected override void CheckInput()
    {
        if (ScreenManager.GetButtonDown(PauseScrManager.PlayerThatPausedTheGame, BaseScreenManager.ButtonActions.Cancel))
        {
            GoBack();
        }
    }

    public override void GoBack()
    {
        if (!bHasPreviousScreen)
            return;

        base.GoBack();
    }

    public void SetPreviousScreen(BaseScreen screen)
    {
        PreviousScreen = screen;
    }

}
