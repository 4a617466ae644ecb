/*
 * Counts player progress events, keeps most counters in PlayerPrefs and asks UM_GameServiceManager
 * to unlock achievements when a count threshold or a full set of bits is reached. A lazily created
 * singleton lives on its own persistent GameObject. Its Awake finds the service manager by object
 * name and then loads saved counters through GetStats, so that object must exist before Instance
 * is first read. Counter methods cap the value, save it, then check tiers. Set-style progress
 * (bosses, difficulties, modes, weapons) is kept as bit masks built with OR.
 */
using UnityEngine;

public class AchievementsManager : BaseAchievements
{

	UM_GameServiceManager gsm_current;
		
	private AchievementsManager() {}
	
	private static AchievementsManager _Instance;
	/// <summary>
	/// The first access creates the "Achievements" GameObject, and AddComponent runs Awake at once,
	/// so the service lookup and stat loading finish before Instance returns.
	/// </summary>
	public static AchievementsManager Instance
	{
		get
		{
			if(_Instance == null)
			{
				GameObject go = new GameObject("Achievements");
				_Instance = go.AddComponent<AchievementsManager>();
				DontDestroyOnLoad(go);	
			}	
			return _Instance;
		}
	}
	
	void Awake () 
	{
		DontDestroyOnLoad(gameObject);	
		// GameObject.Find returns null when no active object has this name, and GetComponent on
		// that null then throws.
		gsm_current = GameObject.Find ("UM_GameServiceManager").GetComponent<UM_GameServiceManager>();

		GetStats();
	}

	void Update ()
	{
				
		// These are debug-build shortcuts: E resets achievements, while R opens the achievements
		// UI, unlocks the 500-enemy tier and logs its progress.
		if(Debug.isDebugBuild && Input.GetKeyDown(KeyCode.E))
		{
			// reset all achievemnts
			gsm_current.ResetAchievements();
		}
		
		if(Debug.isDebugBuild && Input.GetKeyDown(KeyCode.R))
		{
			gsm_current.ShowAchievementsUI();
			gsm_current.UnlockAchievement("achievement_defeat_500_enemies");
			Debug.Log("achievement state: " + gsm_current.GetAchievementProgress("achievement_defeat_500_enemies"));
		}
	}
		


	private int EnemiesKilled;
	private int CrystalsPicked;
	private int BossesKilled;
	private int GameModesPlayed;
	private int CompletedDifficulties;
	private int MatchesPlayed;
	private int GhostsKilled;
	private int SkeletonsKilled;
	private int SpidersKilled;
	private int ArmorsKilled;
	private int TrollsKilled;
	private int WeaponsUsed;
	private int PartnersRevived;

	public override void AddEnemiesKilled(int Quantity)
	{
		// Adding stops once the count reaches 100000, but one Quantity can pass the cap; for
		// example, 99990 + 50 stores 100040.
		if(EnemiesKilled < 100000)
		{
			EnemiesKilled += Quantity;
			PlayerPrefs.SetInt("EnemiesKilled", EnemiesKilled);
		}

		// These checks run on every call, even at the cap, and the else-if chain requests only the
		// highest tier reached; at 6000, only the 5000 tier is requested.
		if(EnemiesKilled >= 100000)
		{
			gsm_current.UnlockAchievement("achievement_defeat_100000_enemies");
		}
		else if(EnemiesKilled >= 30000)
		{
			gsm_current.UnlockAchievement("achievement_defeat_30000_enemies");
		}
		else if(EnemiesKilled >= 5000)
		{
			gsm_current.UnlockAchievement("achievement_defeat_5000_enemies");
		}
		else if(EnemiesKilled >= 500)
		{
			gsm_current.UnlockAchievement("achievement_defeat_500_enemies");
		}

		Debug.Log("enemies killed: " + EnemiesKilled);
	}




	public override void AddCrystalsPicked(int Quantity)
	{
		// Unlike for enemies, both the increment and the tier checks sit inside the cap, so once
		// 150000 is reached, further calls only log.
		if(CrystalsPicked < 150000)
		{
			CrystalsPicked += Quantity;
			PlayerPrefs.SetInt("CrystalsPicked", CrystalsPicked);

			if(CrystalsPicked >= 150000)
			{
				gsm_current.UnlockAchievement("achievement_collect_150000_crystals");
			}
			else if(CrystalsPicked >= 50000)
			{
				gsm_current.UnlockAchievement("achievement_collect_50000_crystals");
			}
			else if(CrystalsPicked >= 10000)
			{
				gsm_current.UnlockAchievement("achievement_collect_10000_crystals");
			}
			else if(CrystalsPicked >= 1000)
			{
				gsm_current.UnlockAchievement("achievement_collect_1000_crystals");
			}
		}

		Debug.Log("crystals picked: " + CrystalsPicked);
	}



	public override void UnlockKillSarkonAchievement()
	{
		// Each boss owns one bit (1, 2 or 4) in BossesKilled, so a repeated kill leaves the mask
		// unchanged.
		int BossCode = 1;
		BossesKilled |= BossCode;
		gsm_current.UnlockAchievement("achievement_kill_sarkon");
	}
	
	public override void UnlockKillGhorosAchievement()
	{
		int BossCode = 2;
		BossesKilled |= BossCode;
		gsm_current.UnlockAchievement("achievement_kill_ghoros");
	}
	
	public override void UnlockKillOrnakAchievement()
	{
		int BossCode = 4;
		BossesKilled |= BossCode;
		gsm_current.UnlockAchievement("achievement_kill_ornak");
	}



	public override void UnlockCompleteDifficultyAchievement(CProfile.DIFFICULTY Difficulty)
	{
		// Each difficulty sets the bit at its enum value; a value of 1 gives code 2, which the
		// checks below read as hard. Every call requests again all achievements whose bits are
		// set, and mask 7 needs bits 1, 2 and 4 together.
		int CompletedCode = 1 << (int)Difficulty;
	
		CompletedDifficulties |= CompletedCode;
		PlayerPrefs.SetInt("CompletedDifficulties", CompletedDifficulties);
	
		if((CompletedDifficulties & 1) == 1)
		{
			gsm_current.UnlockAchievement("achievement_complete_normal_difficulty");
		}
		if((CompletedDifficulties & 2) == 2)
		{
			gsm_current.UnlockAchievement("achievement_complete_hard_difficulty");
		}
		if((CompletedDifficulties & 4) == 4)
		{
			gsm_current.UnlockAchievement("achievement_complete_extreme_difficulty");
		}
		if((CompletedDifficulties & 7) == 7)
		{
			gsm_current.UnlockAchievement("achievement_all_difficulties_completed");
		}
	}

	public override void AddPlayedGameMode(CGameManager.MODES GameMode)
	{
		// Each mode is recorded as one bit, and this mask is not saved and triggers no unlock.
		int GameModeCode = 1 << (int)GameMode;
		GameModesPlayed |= GameModeCode;
	}

	
	public override void AddMatchesPlayed()
	{
		// The count stops at 50. The tenth call unlocks the 10-match tier, calls 11 to 49 request
		// it again, and the fiftieth unlocks the 50-match tier.
		if(MatchesPlayed < 50)
		{
			MatchesPlayed++;
			PlayerPrefs.SetInt("MatchesPlayed", MatchesPlayed);

			if(MatchesPlayed >= 50)
			{
				gsm_current.UnlockAchievement("achievement_play_50_matches");
			}
			else if(MatchesPlayed >= 10)
			{
				gsm_current.UnlockAchievement("achievement_play_10_matches");
			}
		}
	}



	public override void AddGhostsKilled()
	{
		// Each monster counter follows this pattern: count up to the target, save, and unlock when
		// the target is reached.
		if(GhostsKilled < 30)
		{
			GhostsKilled++;
			PlayerPrefs.SetInt("GhostsKilled", GhostsKilled);

			if(GhostsKilled >= 30)
			{
				gsm_current.UnlockAchievement("achievement_defeat_30_ghosts");
			}
		}
	}


	public override void AddSkeletonsKilled()
	{
		if(SkeletonsKilled < 80)
		{
			SkeletonsKilled++;
			PlayerPrefs.SetInt("SkeletonsKilled", SkeletonsKilled);

			if(SkeletonsKilled >= 80)
			{
				gsm_current.UnlockAchievement("achievement_defeat_80_skeletons");
			}
		}
		
		Debug.Log("SkeletonsKilled: " + SkeletonsKilled);
	}

	public override void AddSpidersKilled()
	{
		if(SpidersKilled < 60)
		{
			SpidersKilled++;
			PlayerPrefs.SetInt("SpidersKilled", SpidersKilled);

			if(SpidersKilled >= 60)
			{
				gsm_current.UnlockAchievement("achievement_defeat_60_spiders");
			}
		}
	}

	public override void AddArmorsKilled()
	{
		if(ArmorsKilled < 30)
		{
			ArmorsKilled++;
			PlayerPrefs.SetInt("ArmorsKilled", ArmorsKilled);

			if(ArmorsKilled >= 30)
			{
				gsm_current.UnlockAchievement("achievement_defeat_30_armors");
			}
		}
	}

	public override void AddTrollsKilled()
	{
		if(TrollsKilled < 70)
		{
			TrollsKilled++;
			PlayerPrefs.SetInt("TrollsKilled", TrollsKilled);

			if(TrollsKilled >= 70)
			{
				gsm_current.UnlockAchievement("achievement_defeat_70_trolls");
			}
		}
	}


	public override void AddWeaponsUsed(int Weapon)
	{
		// Weapon is a bit index, so weapon 3 sets 8. Because 2097151 is 2^21 - 1, the achievement
		// needs all of bits 0 to 20, that is, 21 distinct weapon indices.
		int WeaponCode = 1 << Weapon;
		WeaponsUsed |= WeaponCode;
		PlayerPrefs.SetInt("WeaponsUsed", WeaponsUsed);

		if((WeaponsUsed & 2097151) == 2097151)
		{
			gsm_current.UnlockAchievement("achievement_use_all_the_weapons");
		}
	}




	public override void AddPartnerRevived()
	{
		PartnersRevived++;
	}

	
	
	public override void ResetStats()
	{

	}



	private void GetStats()
	{
		// GetInt returns 0 for keys never saved, so a fresh install starts these counters at zero;
		// BossesKilled, GameModesPlayed and PartnersRevived are not read here.
		EnemiesKilled = PlayerPrefs.GetInt("EnemiesKilled");
		CrystalsPicked = PlayerPrefs.GetInt("CrystalsPicked");
		CompletedDifficulties = PlayerPrefs.GetInt("CompletedDifficulties");
		MatchesPlayed = PlayerPrefs.GetInt("MatchesPlayed");
		GhostsKilled = PlayerPrefs.GetInt("GhostsKilled");
		SkeletonsKilled = PlayerPrefs.GetInt("SkeletonsKilled");
		SpidersKilled = PlayerPrefs.GetInt("SpidersKilled");
		ArmorsKilled = PlayerPrefs.GetInt("ArmorsKilled");
		TrollsKilled = PlayerPrefs.GetInt("TrollsKilled");
		WeaponsUsed = PlayerPrefs.GetInt("WeaponsUsed");
	}



}
