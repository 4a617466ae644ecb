/*
 * Mobile score screen with the same flow as the desktop one. SetScoreSetup builds the total from
 * the hud's time and player 0's kills and crystals, starts the count-up, and stores a new maximum
 * in the profile when the total beats it. It also reads a global maximum from the profile, which
 * UpdateGlobal compares with the total. After the count-up, UpdateLocal settles the personal
 * record against OnlineRecord without calling a leaderboard service. Exit calls the exit screen's
 * Exit directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class ScoreScreenMobile : PauseScreen
{

	public GameObject navigationGO;
	public GameObject restartButton;
	public GameObject exitButton;
	public Text worldText;
	public PauseScreen ExitScreen;

	[Header("Counters")]
	public Text timeCounter;
	public Text deathsCounter;
	public Text crystalsCounter;
	public Text totalCounter;
	public Text yourScoreCounter;
	public Text globalScoreCounter;

	[Header("New Record Label")]
	public GameObject newRecordLeftGO;
	public GameObject newRecordRightGO;
	public CanvasGroup newRecordCanvasGroup;

	[System.NonSerialized]
	private CProfile _hProfile;

	private int _iCurrentWorld;

	private int TimeValue;
	private int DeathsValue;
	private int CrystalsValue;
	private int TotalValue;

	private int TotalTimeValue;
	private int TotalDeathsValue;
	private int TotalCrystalsValue;
	private int Record;

	private CHud _hHud;

	private bool _bShowNewRecord;

	private int LocalRecord;
	private int OnlineRecord;
	private int GlobalRecord;

	/// <summary>
	/// Time and kills earn 10 points each; the tick length is about one thirtieth of a second, so
	/// each animated row counts for about one second.
	/// </summary>
	private const int ScoreMultiplier = 10;
	private const float AnimInterval = 1f / 30;

	protected override void Awake()
	{
		base.Awake();

		_bShowNewRecord = false;

		// Zero offsets stretch the panel to fill its anchors.
		RectTransform rectTransform = GetComponent<RectTransform>();
		Vector2 zeroOffset = new Vector2(0f, 0f);
		rectTransform.offsetMin = zeroOffset;
		rectTransform.offsetMax = zeroOffset;

		// The scene must contain an object named "Profile", or GetComponent is called on null and
		// throws.
		_hProfile = GameObject.Find("Profile").GetComponent<CProfile>();

		timeCounter.text = string.Empty;
		deathsCounter.text = string.Empty;
		crystalsCounter.text = string.Empty;
		totalCounter.text = string.Empty;
	}

	void Start()
	{
		SetWorldText();
	}

	private void SetWorldText()
	{
		// Any world number other than 1 or 2 shows the world 3 title.
		_iCurrentWorld = _hProfile.getCurrentWorld();

		if (_iCurrentWorld == 1)
		{
			worldText.text = CLocalization.GetText("worlds.world01");
		}
		else if (_iCurrentWorld == 2)
		{
			worldText.text = CLocalization.GetText("worlds.world02");
		}
		else
		{
			worldText.text = CLocalization.GetText("worlds.world03");
		}
	}

	/// <summary>
	/// Empty override, so calls to CheckInput on this screen do nothing.
	/// </summary>
	protected override void CheckInput()
	{
	}

	/// <summary>
	/// Each row shows "count X multiplier = partial", where the partial is the row total scaled by
	/// its fraction and truncated, so 120 at 0.25 shows 30.
	/// </summary>
	private void RefreshScores(float TimeAnimMultiplier, float DeathsAnimMultiplier, float CrystalsAnimMultiplier,
	                           float TotalAnimMultiplier)
	{
		timeCounter.text = string.Format("{0}  X  {1}  =  {2}",
		                                 TimeValue, ScoreMultiplier, 
		                                 (int)(TotalTimeValue * TimeAnimMultiplier));
		deathsCounter.text = string.Format("{0}  X  {1}  =  {2}",
		                                   DeathsValue, ScoreMultiplier, 
		                                   (int)(TotalDeathsValue * DeathsAnimMultiplier));
		crystalsCounter.text = string.Format("{0}  X  1  =  {1}",
		                                     CrystalsValue,
		                                     (int)(TotalCrystalsValue * CrystalsAnimMultiplier));
		totalCounter.text =  ((int)(TotalValue * TotalAnimMultiplier)).ToString();

		globalScoreCounter.text = GlobalRecord.ToString();
		yourScoreCounter.text = Record.ToString();
	}

	/// <summary>
	/// Hides the buttons first, then counts up the four rows one after another with 0.2 second
	/// gaps, and finally settles the global and personal labels.
	/// </summary>
	public IEnumerator AnimationScore()
	{
		restartButton.SetActive(false);
		exitButton.SetActive(false);

		yield return new WaitForSeconds(.2f);
		
		float AnimMultiplier = 0f;
		while(true)
		{
			// The refresh comes before the test, so each row's last refresh uses a fraction of at
			// least 1 and shows its full total.
			AnimMultiplier += AnimInterval;
			RefreshScores(AnimMultiplier, 0f, 0f, 0f);
			
			if(AnimMultiplier >= 1.0f)
			{
				AnimMultiplier = 1.0f;
				break;
			}
			
			yield return new WaitForSeconds(AnimInterval);
		}
		
		yield return new WaitForSeconds(.2f);
		
		AnimMultiplier = 0f;
		while(true)
		{
			AnimMultiplier += AnimInterval;
			RefreshScores(1f, AnimMultiplier, 0f, 0f);
			
			if(AnimMultiplier >= 1.0f)
			{
				AnimMultiplier = 1.0f;
				break;
			}
			
			yield return new WaitForSeconds(AnimInterval);
		}
		
		yield return new WaitForSeconds(.2f);
		
		AnimMultiplier = 0f;
		while(true)
		{
			AnimMultiplier += AnimInterval;
			RefreshScores(1f, 1f, AnimMultiplier, 0f);
			
			if(AnimMultiplier >= 1.0f)
			{
				AnimMultiplier = 1.0f;
				break;
			}
			
			yield return new WaitForSeconds(AnimInterval);
		}
		
		yield return new WaitForSeconds(.2f);
		
		AnimMultiplier = 0f;
		while(true)
		{
			AnimMultiplier += AnimInterval;
			RefreshScores(1f, 1f, 1f, AnimMultiplier);
			
			if(AnimMultiplier >= 1.0f)
			{
				AnimMultiplier = 1.0f;
				break;
			}
			
			yield return new WaitForSeconds(AnimInterval);
		}
		
		UpdateGlobal();

		UpdateLocal();
	}

	//////////////////////////////////////////////////////////////////////////
	/* CONTROLS                                                             */
	//////////////////////////////////////////////////////////////////////////

	public void Exit()
	{
		// Unlike the desktop screen, this calls the exit screen's own Exit instead of showing it
		// through ScreenManager.
		ExitScreen.GetComponent<PauseExitScreen>().Exit();
	}

	public void Retry()
	{
		// Needs the hud that SetScoreSetup looks up, so setup must run first.
		_hHud.continueYes();
	}

	public void SetScoreSetup()
	{	
		#region __STATIC_VARS__
		globalScoreCounter.text = GlobalRecord.ToString();
		yourScoreCounter.text = Record.ToString();
		#endregion __STATIC_VARS__
		
		_hHud = GameObject.Find("Hud").GetComponent<CHud>();
		MatchResult matchResult = CoreSingleton.instance.matchResult;
		
		#region _OLD_SCORING
		yourScoreCounter.text = Record.ToString();
		globalScoreCounter.text = "0";
		
		// Truncated to whole seconds before scoring.
		TimeValue = (int)_hHud.fSurvivalSPTime;
		DeathsValue = matchResult.getPlayer(0).getKilledEnemies();
		CrystalsValue = matchResult.getPlayer(0).getPickedCrystals();
		
		// Both maximums are read before this run can change them.
		Record = _hProfile.getMaxPoints(_hProfile.getCurrentWorld(), _hProfile.getCurrentLevel());
		GlobalRecord = _hProfile.getMaxGlobalPoints(_hProfile.getCurrentWorld(), _hProfile.getCurrentLevel());
		
		TotalTimeValue = TimeValue * ScoreMultiplier;
		TotalDeathsValue = DeathsValue * ScoreMultiplier;
		TotalCrystalsValue = CrystalsValue;
		// Example: 30 seconds, 5 kills and 12 crystals give 300 + 50 + 12 = 362.
		TotalValue = TotalTimeValue + TotalDeathsValue + TotalCrystalsValue;
		
		// The animation hides the buttons at once; in the no-record branch below they are shown
		// again right away.
		StartCoroutine(AnimationScore());
		
		// Only a strictly higher total counts as a record and is stored.
		if(TotalValue > Record)
		{		
			StartCoroutine(ShowNewRecordLabel());
			_bShowNewRecord = true;
			
			_hProfile.setMaxPoints(TotalValue, _hProfile.getCurrentWorld(), _hProfile.getCurrentLevel());
		}
		else
		{
			restartButton.SetActive(true);
			exitButton.SetActive(true);
		}
		#endregion _OLD_SCORING
		
		// Saves before the count-up ends, so only the maximum written above is included in this
		// save.
		CProfileManager.profileManager.SaveProfile();
	}

	private IEnumerator ShowNewRecordLabel()
	{
		newRecordLeftGO.GetComponent<Text>().text = CLocalization.GetText("score.new_record");
		newRecordRightGO.GetComponent<Text>().text = CLocalization.GetText("score.new_record");

		newRecordLeftGO.GetComponent<Animator>().SetBool("Show", true);
		newRecordRightGO.GetComponent<Animator>().SetBool("Show", true);

		yield return new WaitForSeconds(1f);

		restartButton.SetActive(true);
		exitButton.SetActive(true);

		// Repeats 0.25 seconds hidden, 0.75 seconds shown, while the record flag stays set.
		while(_bShowNewRecord)
		{
			newRecordCanvasGroup.alpha = 0f;
			yield return new WaitForSeconds(0.25f);

			newRecordCanvasGroup.alpha = 1f;
			yield return new WaitForSeconds(0.75f);
		}
	}

	private void LeaderBoards_DownloadedBestLeaderboardInfo(SteamLeaderboards.UserLeaderboardInfo UserInfo)
	{
	}

	private void LeaderBoards_DownloadedUserLeaderboardInfo(SteamLeaderboards.UserLeaderboardInfo UserInfo)
	{
	}

	private void UpdateGlobal()
	{
		// The global label shows the larger of this run's total and the global maximum from the
		// profile.
		if(TotalValue > GlobalRecord)
		{
			globalScoreCounter.text = TotalValue.ToString();
		}
		else
		{
			globalScoreCounter.text = GlobalRecord.ToString();
		}
	}

	private void UpdateLocal()
	{
		// Read again because SetScoreSetup may have just raised it.
		LocalRecord = _hProfile.getMaxPoints(_hProfile.getCurrentWorld(), _hProfile.getCurrentLevel());

		// A strictly higher profile maximum is kept; otherwise OnlineRecord is shown and written
		// into the profile.
		if(LocalRecord > OnlineRecord)
		{
			Record = LocalRecord;
		}
		else
		{
			Record = OnlineRecord;
			_hProfile.setMaxPoints(Record, _hProfile.getCurrentWorld(), _hProfile.getCurrentLevel());
		}

		yourScoreCounter.text = Record.ToString();
	}
}
