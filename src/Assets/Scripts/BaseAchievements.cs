/*
 * Abstract component that lists the achievement and statistics calls a concrete backend must
 * implement: counters that add quantities or single events, unlocks for boss kills and completed
 * difficulties, the game mode played, and a reset of the stats. It has no state or logic of its
 * own.
 */
using UnityEngine;

public abstract class BaseAchievements : MonoBehaviour
{
	public abstract void AddEnemiesKilled(int Quantity);

	public abstract void AddCrystalsPicked(int Quantity);

	public abstract void UnlockKillSarkonAchievement();

	public abstract void UnlockKillGhorosAchievement();

	public abstract void UnlockKillOrnakAchievement();

	public abstract void UnlockCompleteDifficultyAchievement(CProfile.DIFFICULTY Difficulty);

	public abstract void AddPlayedGameMode(CGameManager.MODES GameMode);

	public abstract void AddMatchesPlayed();

	public abstract void AddGhostsKilled();

	public abstract void AddSkeletonsKilled();

	public abstract void AddSpidersKilled();

	public abstract void AddArmorsKilled();

	public abstract void AddTrollsKilled();

	public abstract void AddWeaponsUsed(int Weapon);

	public abstract void AddPartnerRevived();

	public abstract void ResetStats();
}
