/*
 * A menu button for one game mode. It writes its localized title and description into the shared
 * selection screen, and when pressed it asks that screen to set up the match for its mode.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class GameModeButton : MonoBehaviour
{
	public enum MenuGameModes
	{
		Arcade_SP,
		Survival_SP,
		Survival_MP,
		Deathmatch_MP,
		Versus_MP,
		CrystalAttack_MP,
		CaptureTheFlag_MP,
		KillEnemies_MP,

	}

	public MenuGameModeSelectionScreen GameModeScreen;
	public MenuGameModes _gameModeType;
	public string GameModeTitleTextID;
	public string DescriptionTextID;

	public void setdescription()
	{
		if (GameModeScreen.SurvivalTitleText != null) {
			GameModeScreen.SurvivalTitleText.text = CLocalization.GetText (GameModeTitleTextID);
		}
		GameModeScreen.DescriptionText.text = CLocalization.GetText (DescriptionTextID);
	}

	/// <summary>
	/// Shows again the description of whichever GameModeButton the EventSystem has selected; it
	/// does nothing if nothing is selected or the selection is not a mode button.
	/// </summary>
	public void SetDescriptionOnPointerExit()
	{
		GameObject SelectedGO = EventSystem.current.currentSelectedGameObject;
		if (SelectedGO == null) 
		{
			return;
		}

		GameModeButton GMButton = SelectedGO.GetComponent<GameModeButton> ();
		if (GMButton != null) 
		{
			GMButton.setdescription ();
		}
	}

	public void SetGameMode()
	{
		GameModeScreen.CreateGameMode (_gameModeType);
	}

}
