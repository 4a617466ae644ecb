/*
 * Quit confirmation screen. After the base input, Submit from player 0 quits the application.
 * Cancel loads the named title scene when flagTitle is set, or otherwise returns to the previous
 * screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuExitScreen : MenuScreen {

	public bool flagTitle;

	protected override void CheckInput()
	{
		base.CheckInput();
		if( ScreenManager.GetButtonDown(0,BaseScreenManager.ButtonActions.Submit)) 
		{	
			ExitGame();
		}
		else if(ScreenManager.GetButtonDown(0,BaseScreenManager.ButtonActions.Cancel))
		{
			PushNo();
		}
	}

	public void ExitGame()
	{
		Application.Quit ();
	}

	public void PushNo()
	{
		if (flagTitle) 
		{
			SceneManager.LoadScene ("MenuUI4Android");
		}
		else
		{
			ScreenManager.ShowMenu(PreviousScreen);
		}
	}
}
