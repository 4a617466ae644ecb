/*
 * Fills the main menu's static labels with localized text after the base text loading. These are
 * the press-start prompt, the arcade and survival labels in light and dark variants, level names
 * per world, the locked labels and the exit text.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class MainMenuTextsManager : BaseTextsManager {

	[Header("Game Modes Screen")]
	public Text ArcadeButton;
	public Text ArcadeButtonDark;
	public Text SurvivalButton;
	public Text SurvivalButtonDark;
	public Text MultiButton;
	public Text multiButtonDark;

	[Header("Arcade Level Selection Screen")]
	public Text[] world1Levels;
	public Text[] world2Levels;
	public Text[] world3Levels;
	public Text[] blockedText;

	[Header("Survival Level Selection Screen")]
	public Text[] survivalBlockedText;

	[Header ("Character Selection Screen")]
	public Text CharacterBackText;

	[Header("NAVIGATION TEXTS")]
	public Text TitleNavText;

	[Header("Exit Screen")]
	public Text ExitText;

	public override void LoadMenuTexts()
	{

		base.LoadMenuTexts();
		TitleNavText.text = CLocalization.GetText("menu_input.Press") + " " + CLocalization.GetText("menu_input.Start");
	
		// The chained assignment gives the light and dark copies the same string.
		ArcadeButton.text = ArcadeButtonDark.text = CLocalization.GetText ("game_modes.mode01");
		SurvivalButton.text = SurvivalButtonDark.text = CLocalization.GetText ("game_modes.mode02");

		CharacterBackText.text = "";
	
		// Every entry but the last gets a 1-based level label. For a world with 5 entries, indices
		// 0 to 3 read level 1 to level 4 and index 4 gets the boss label followed by a fixed name.
		// Each world array therefore needs at least one entry.
		for (int i = 0; i < world1Levels.Length-1; i++) 
		{
			world1Levels [i].text = CLocalization.GetText ("level_selection.level") + " " + (i+1);
		}
		world1Levels [world1Levels.Length -1].text = CLocalization.GetText ("generic.boss") + ": 撒肯";

		for (int i = 0; i < world2Levels.Length-1; i++) 
		{
			world2Levels [i].text = CLocalization.GetText ("level_selection.level") + " " + (i+1);
		}
		world2Levels [world2Levels.Length -1].text = CLocalization.GetText ("generic.boss") + ": 乔瑞思";

		for (int i = 0; i < world3Levels.Length-1; i++) 
		{
			world3Levels [i].text = CLocalization.GetText ("level_selection.level") + " " + (i+1);
		}
		world3Levels [world3Levels.Length -1].text = CLocalization.GetText ("generic.boss") + " : 欧纳克";

		for (int i = 0; i < blockedText.Length; i++) 
		{
			blockedText [i].text = CLocalization.GetText ("generic.locked");
		}

		// The survival and arcade locked labels share the same generic.locked key.
		for (int i = 0; i < survivalBlockedText.Length; i++) 
		{
			survivalBlockedText [i].text = CLocalization.GetText ("generic.locked");
		}

		ExitText.text = CLocalization.GetText ("generic.exit_game");
	}
}
