/*
 * Game mode selection screen. Each GameModeButton calls CreateGameMode with its mode, which writes
 * the mode and allowed player counts into the MenuScreenManager's match and then opens the
 * character screen. Input is queried with player index -1: the options button opens options when
 * an OptionsScreen is set. Cancel opens the exit confirmation, or the previous screen when there
 * is none.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuGameModeSelectionScreen : MenuScreen {

	[Header("Game Mode Selection Screen")]
	public MenuScreen CharacterScreen;
	public MenuScreen OptionsScreen;
	public Text DescriptionText;
	public Text SurvivalTitleText;

	public MenuScreen ExitScreen;

	private MenuScreenManager MenuScrManager;
	
	protected override void Awake()
	{
		base.Awake();
		// The cast gives access to Match, which CreateGameMode writes; as yields null if the
		// screen manager is not a MenuScreenManager.
		MenuScrManager = ScreenManager as MenuScreenManager;
	}

	protected override void CheckInput()
	{
		// base.CheckInput is not called, so this screen handles only these two buttons.
		if(ScreenManager.GetButtonDown(-1,BaseScreenManager.ButtonActions.OpenOptions)
		   && OptionsScreen != null)
		{
			ShowOptions();
		}

		if(ScreenManager.GetButtonDown(-1,BaseScreenManager.ButtonActions.Cancel))
		{
			ShowExitScreenMessage();
		}
	}

	public void ShowOptions()
	{
		ScreenManager.ShowMenu(OptionsScreen);
	}

	public void CreateGameMode(GameModeButton.MenuGameModes GameMode)
	{
		// Survival_MP reuses MODE_SURVIVAL_SP and differs from Survival_SP only in allowing 2 to 4
		// players; Versus_MP needs at least 3. A mode with no case leaves Match unchanged but
		// still opens the character screen.
		switch (GameMode) 
		{
			case GameModeButton.MenuGameModes.Arcade_SP:
			MenuScrManager.Match.GameMode = CGameManager.MODES.MODE_ARCADE;
			MenuScrManager.Match.MinPlayers = 1;
			MenuScrManager.Match.MaxPlayers = 1;
		break;
		case GameModeButton.MenuGameModes.Survival_SP:
			MenuScrManager.Match.GameMode = CGameManager.MODES.MODE_SURVIVAL_SP;
			MenuScrManager.Match.MinPlayers = 1;
			MenuScrManager.Match.MaxPlayers = 1;
		break;
		case GameModeButton.MenuGameModes.Survival_MP:
			MenuScrManager.Match.GameMode = CGameManager.MODES.MODE_SURVIVAL_SP;
			MenuScrManager.Match.MinPlayers = 2;
			MenuScrManager.Match.MaxPlayers = 4;
		break;

		case GameModeButton.MenuGameModes.Deathmatch_MP:
			MenuScrManager.Match.GameMode = CGameManager.MODES.MODE_DEATHMATCH;
			MenuScrManager.Match.MinPlayers = 2;
			MenuScrManager.Match.MaxPlayers = 4;
		break;

		case GameModeButton.MenuGameModes.Versus_MP:
			MenuScrManager.Match.GameMode = CGameManager.MODES.MODE_VERSUS;
			MenuScrManager.Match.MinPlayers = 3;
			MenuScrManager.Match.MaxPlayers = 4;
			break;
		case GameModeButton.MenuGameModes.CrystalAttack_MP:
			MenuScrManager.Match.GameMode = CGameManager.MODES.MODE_CRYSTAL_ATTACK;
			MenuScrManager.Match.MinPlayers = 2;
			MenuScrManager.Match.MaxPlayers = 4;
			break;
		case GameModeButton.MenuGameModes.CaptureTheFlag_MP:
			MenuScrManager.Match.GameMode = CGameManager.MODES.MODE_FLAG_CAPTURE;
			MenuScrManager.Match.MinPlayers = 2;
			MenuScrManager.Match.MaxPlayers = 4;
			break;
		case GameModeButton.MenuGameModes.KillEnemies_MP:
			MenuScrManager.Match.GameMode = CGameManager.MODES.MODE_KILL_ENEMIES;
			MenuScrManager.Match.MinPlayers = 2;
			MenuScrManager.Match.MaxPlayers = 4;
			break;
		}
			
		ScreenManager.ShowMenu(CharacterScreen);
	}

	public void ShowExitScreenMessage()
	{
		if (ExitScreen != null) 
		{
			ScreenManager.ShowMenu (ExitScreen);
		} 
		else 
		{
			ScreenManager.ShowMenu (PreviousScreen);
		}
	}
}
