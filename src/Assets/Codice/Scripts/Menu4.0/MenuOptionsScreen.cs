/*
 * Options screen. Opening it enables every options frame, resets each one and reloads its value.
 * Cancel saves the profile and PlayerPrefs before going back; other buttons open the credits scene
 * or the reset confirmation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using SmartLocalization;

public class MenuOptionsScreen : MenuScreen {

	[Header("Options Screen")]
	public OptionsFrameBase[] OptionsFrames;
	public MenuScreen GameResetScreen;

	protected override void SetScreenState(bool IsOpen)
	{
		base.SetScreenState(IsOpen);

		for(int i = 0 ; i < OptionsFrames.Length ; i++)
		{
			OptionsFrames[i].enabled = IsOpen;
		}

		if(IsOpen)
		{
			for (int i = 0; i < OptionsFrames.Length; i++) 
			{
				// The second argument is true only for the frame at index 0.
				OptionsFrames[i].EnableFrame(false,i==0);
				OptionsFrames[i].InitializeValue();
			}
		}
	}

	protected override void CheckInput()
	{
		if(ScreenManager.GetButtonDown(0,BaseScreenManager.ButtonActions.Cancel)) 
		{	
			ExitOptionsMenu();
		}

		if(ScreenManager.GetButtonDown(0,BaseScreenManager.ButtonActions.OpenCredits))
		{
			ShowCredits();
		}

		if(ScreenManager.GetButtonDown(0,BaseScreenManager.ButtonActions.OpenOptions))
		{
			ShowResetSettingsScreen();
		}
	}

	public void ExitOptionsMenu()
	{
		// Both saves run before GoBack, so values changed on this screen are stored by the time it
		// closes.
		CProfileManager.profileManager.SaveProfile ();
		PlayerPrefs.Save();

		GoBack();
	}

	public void ShowCredits()
	{
		SceneManager.LoadScene("GameCredits");
	}

	public void ShowResetSettingsScreen()
	{
		// The reset screen is prepared through its ResetGameScreen component before it is shown.
		GameResetScreen.GetComponent<ResetGameScreen>().ResetScreen();
		ScreenManager.ShowMenu(GameResetScreen);
	}

}
