/*
 * Holds scene names and a settings key shared across the game. It also provides Unity's unscaled
 * delta time, read at most once per frame.
 */
using UnityEngine;

public static class Globals
{
	public const string MenuSceneName = "MenuUI4Android";
	public const string HudSceneName = "HUDMobile";

	public const string AASettingName = "Antialiasing";	//Advanced Setting key for antialiasing

	public const string CreditsScene = "GameCredits";
	public const string IntroStory = "StoryIntro";
	public const string FinalStory = "StoryFinal";

	/// <summary>
	/// Indexed as [zone][level]: three zones with ten scenes each. For example, [1][3] gives
	/// "Lvl_Castle_03".
	/// </summary>
	public static readonly string[][] GameSceneNames = {
		new string[] { "Lvl_Graveyard_00", "Lvl_Graveyard_01", "Lvl_Graveyard_02", "Lvl_Graveyard_03", "Lvl_Graveyard_04", "Lvl_Graveyard_05", "Lvl_Graveyard_06", "Lvl_Graveyard_07", "Lvl_Graveyard_08", "Lvl_Graveyard_09" },
		new string[] { "Lvl_Castle_00", "Lvl_Castle_01", "Lvl_Castle_02", "Lvl_Castle_03", "Lvl_Castle_04", "Lvl_Castle_05", "Lvl_Castle_06", "Lvl_Castle_07", "Lvl_Castle_08", "Lvl_Castle_09"},
		new string[] { "Lvl_Forest_00", "Lvl_Forest_01", "Lvl_Forest_02", "Lvl_Forest_03", "Lvl_Forest_04", "Lvl_Forest_05", "Lvl_Forest_06", "Lvl_Forest_07", "Lvl_Forest_08", "Lvl_Forest_09" }
	};

	public const string SteamGraveyardLeaderboardsURL = "http://steamcommunity.com/stats/STEAM_APP_ID/leaderboards/GRAVEYARD_LEADERBOARD_ID";
	public const string SteamCastleLeaderboardsURL = "http://steamcommunity.com/stats/STEAM_APP_ID/leaderboards/CASTLE_LEADERBOARD_ID";
	public const string SteamForestLeaderboardsURL = "http://steamcommunity.com/stats/STEAM_APP_ID/leaderboards/FOREST_LEADERBOARD_ID";

	/// <summary>
	/// Starts negative, and Time.frameCount never is, so the first read always fills the cache.
	/// </summary>
	private static int OldFrameCount = -1234;
	private static float CachedUnscaledDeltaTime = 0;

	public static float UnscaledDeltaTime
	{
		get
		{
			// The value is refreshed once per frame, so every read within the same frame returns
			// the same value.
			if (Time.frameCount != OldFrameCount)
			{
				CachedUnscaledDeltaTime = Time.unscaledDeltaTime;
				OldFrameCount = Time.frameCount;
			}

			return CachedUnscaledDeltaTime;
		}
	}
}
