/*
 * Fills the survival winner window with localized text, activates it and then enables the
 * component.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class SurvivalWinnerWindow : MonoBehaviour
{
    public Text LabelWinner;
	public Text LabelNavigationRetry;
	public Text LabelNavigationBackToMenu;

    // Update is called once per frame
    void Update()
    {
        
    }

    public void EnableWindow( int WinnerPlayerIndex )
    {
		// The index is zero-based, so WinnerPlayerIndex 0 is shown as player 1.
		LabelWinner.text = string.Format(CLocalization.GetText("winner.player_wins"), WinnerPlayerIndex + 1);
		LabelNavigationRetry.text = CLocalization.GetText("winner.retry");
		LabelNavigationBackToMenu.text = CLocalization.GetText("winner.back_menu");
		
        // The component is disabled before the object is activated and re-enabled by EnableInput,
        // so input handling comes on only after the window is active.
        enabled = false;
        gameObject.SetActive( true );
        EnableInput();
    }

    public void EnableInput()
    {
        enabled = true;
    }
}
