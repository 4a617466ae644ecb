/// <summary>
/// Static front for achievements: each method passes its arguments unchanged to the method of the
/// same name on AchievementsManager.Instance, so gameplay code can report kills, pickups, boss
/// unlocks, completed difficulties, matches and weapon use without holding a reference to the
/// manager. It keeps no state of its own.
/// </summary>
public static class Achievements
{
	public static void AddEnemiesKilled(int Quantity)
	{
		AchievementsManager.Instance.AddEnemiesKilled(Quantity);
	}

	public static void AddCrystalsPicked(int Quantity)
	{
		AchievementsManager.Instance.AddCrystalsPicked(Quantity);
	}

	public static void UnlockKillSarkonAchievement()
	{
		AchievementsManager.Instance.UnlockKillSarkonAchievement();
	}

	public static void UnlockKillGhorosAchievement()
	{
		AchievementsManager.Instance.UnlockKillGhorosAchievement();
	}

	public static void UnlockKillOrnakAchievement()
	{
		AchievementsManager.Instance.UnlockKillOrnakAchievement();
	}

	public static void UnlockCompleteDifficultyAchievement(CProfile.DIFFICULTY Difficulty)
	{
		AchievementsManager.Instance.UnlockCompleteDifficultyAchievement(Difficulty);
	}

	public static void AddMatchesPlayed()
	{
		AchievementsManager.Instance.AddMatchesPlayed();
	}

	public static void AddGhostsKilled()
	{
		AchievementsManager.Instance.AddGhostsKilled();
	}

	public static void AddSkeletonsKilled()
	{
		AchievementsManager.Instance.AddSkeletonsKilled();
	}

	public static void AddSpidersKilled()
	{
		AchievementsManager.Instance.AddSpidersKilled();
	}

	public static void AddArmorsKilled()
	{
		AchievementsManager.Instance.AddArmorsKilled();
	}

	public static void AddTrollsKilled()
	{
		AchievementsManager.Instance.AddTrollsKilled();
	}

	public static void AddWeaponsUsed(int Weapon)
	{
		AchievementsManager.Instance.AddWeaponsUsed(Weapon);
	}
}
