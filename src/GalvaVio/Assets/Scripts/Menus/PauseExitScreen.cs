/*
 * Marks the screen as having a previous screen, preselects NoButton when assigned, and passes Exit
 * on to PauseScrManager.
 */
using UnityEngine;

public class PauseExitScreen : PauseScreen
{
	public GameObject NoButton;

	public void SetExitScreen()
	{
		bHasPreviousScreen = true;

		if (NoButton != null)
		{
			SetDefaultSelection(NoButton);
		}
	}

	public void Exit()
	{
		PauseScrManager.Exit();
	}
}
