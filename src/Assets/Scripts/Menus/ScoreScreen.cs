/*
 * Shows the end-of-run score breakdown for a survival run. SetScoreSetup reads the hud's survival
 * time and player 0's kill and crystal counts, multiplies time and kills by 10, and adds crystals
 * to get a total. It then starts AnimationScore, which counts each row up in turn and finally
 * reconciles the shown record with the profile and the world's leaderboard. If the total beats the
 * profile's stored maximum for the current world and level, that maximum is replaced and a
 * blinking record label starts. The profile is saved at the end of setup, while the animation is
 * still running.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Rewired;

public class ScoreScreen : PauseScreen
{
    /// <summary>
    /// Points per whole second survived and per kill; crystals score one point each, as the crystal
    /// row's fixed "X 1" shows.
    /// </summary>
    private const int ScoreMultiplier = 10;
    /// <summary>
    /// Added to the count-up fraction on every tick and also used as the wait between ticks, so
    /// each row takes about 30 ticks, roughly one second.
    /// </summary>
    private const float AnimInterval = 1f / 30;

    public NavigationLegend Navigation;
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

	/// <summary>
	/// Raw counts from the finished run, shown on the left of each row.
	/// </summary>
	private int TimeValue;
	private int DeathsValue;
	private int CrystalsValue;
	private int TotalValue;

	/// <summary>
	/// Row totals after multiplying; Record is the best score shown in the personal score counter.
	/// </summary>
	private int TotalTimeValue;
	private int TotalDeathsValue;
	private int TotalCrystalsValue;
	private int Record;

	private CHud _hHud;

	/// <summary>
	/// Keeps the blink loop in ShowNewRecordLabel running; it is set true only when a new maximum
	/// is stored, and nothing in this class sets it back.
	/// </summary>
	private bool _bShowNewRecord;
	
	private int LocalRecord;
	private int OnlineRecord;
	private int GlobalRecord;

	protected override void Awake()
	{
		base.Awake();

		_bShowNewRecord = false;

		// Zeroing both offsets makes the panel fill its anchor rectangle exactly.
		RectTransform rt = GetComponent<RectTransform>();
		Vector2 offsetMin = rt.offsetMin;
		Vector2 offsetMax = rt.offsetMax;
		
		offsetMin.x = 0;
		offsetMin.y = 0;
		
		offsetMax.x = 0;
		offsetMax.y = 0;
		
		rt.offsetMin = offsetMin;
		rt.offsetMax = offsetMax;

		// GameObject.Find returns null when no object named "Profile" exists, and GetComponent on
		// that null then throws.
		_hProfile = GameObject.Find("Profile").GetComponent<CProfile>();

		// Rows stay blank until the first RefreshScores call in AnimationScore fills them.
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
		_iCurrentWorld = _hProfile.getCurrentWorld();
            // Worlds 1 and 2 get their own titles; any other number, including 0, falls through to
            // the world 3 title.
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
    /// Empty override, so a call to CheckInput on this screen does nothing; the screen acts only
    /// through Exit and Retry.
    /// </summary>
    protected override void CheckInput()
    {
    }

		public void Exit()
		{
			// The exit screen is prepared through its PauseExitScreen component before
			// ScreenManager shows it.
			ExitScreen.GetComponent<PauseExitScreen>().SetExitScreen();
			ScreenManager.ShowMenu(ExitScreen);
		}

		public void Retry()
		{
			// Uses the hud found in SetScoreSetup, so Retry must not be called before setup has
			// run.
			_hHud.continueYes();
		}

	public void SetScoreSetup()
	{	
		globalScoreCounter.text = GlobalRecord.ToString();
		yourScoreCounter.text = Record.ToString();
		
		_hHud = GameObject.Find("Hud").GetComponent<CHud>();

		MatchResult matchResult = CoreSingleton.instance.matchResult;

		yourScoreCounter.text = Record.ToString();
		globalScoreCounter.text = "0";
		
		// The cast truncates, so 47.9 seconds counts as 47 and scores 470.
		TimeValue = (int)_hHud.fSurvivalSPTime;
		DeathsValue = matchResult.getPlayer(0).getKilledEnemies();
		CrystalsValue = matchResult.getPlayer(0).getPickedCrystals();

		// The stored maximum is read before setMaxPoints below can overwrite it, so the comparison
		// is against the previous best.
		Record = _hProfile.getMaxPoints(_hProfile.getCurrentWorld(), _hProfile.getCurrentLevel());
		
		TotalTimeValue = TimeValue * ScoreMultiplier;
		TotalDeathsValue = DeathsValue * ScoreMultiplier;
		TotalCrystalsValue = CrystalsValue;
		// Example: 47 seconds, 12 kills and 35 crystals give 470 + 120 + 35 = 625.
		TotalValue = TotalTimeValue + TotalDeathsValue + TotalCrystalsValue;

		// The coroutine runs up to its first wait right away, so it hides the buttons before the
		// branch below runs; in the no-record branch ShowNavigation then shows them again while
		// the rows are still counting.
		StartCoroutine(AnimationScore());

		// Strictly greater: a total equal to the stored maximum is not a record and leaves the
		// profile unchanged.
		if(TotalValue > Record)
		{
			StartCoroutine(ShowNewRecordLabel());
			_bShowNewRecord = true;

			_hProfile.setMaxPoints(TotalValue, _hProfile.getCurrentWorld(), _hProfile.getCurrentLevel());
		}
		else
		{
            ShowNavigation();
		}

		// Saves the maximum written above; changes that UpdateLocal makes after the animation are
		// not part of this save.
		CProfileManager.profileManager.SaveProfile();
	}

    private void ShowNavigation()
    {
        restartButton.SetActive(true);
        exitButton.SetActive(true);
    }

	/// <summary>
	/// Each multiplier from 0 to 1 scales its own row's total, and the result is truncated, so a
	/// time total of 470 at 0.5 shows 235.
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
	/// Counts up the time, kills, crystals and total rows in that order, with a 0.2 second pause
	/// before each row; rows that are already finished are passed 1 so they stay full.
	/// </summary>
	public IEnumerator AnimationScore()
	{
        restartButton.SetActive(false);
        exitButton.SetActive(false);

		yield return new WaitForSeconds(.2f);
		
		float AnimMultiplier = 0f;
		while(true)
		{
			// The step is added before the refresh and the test comes after it, so the last
			// refresh of each row gets a value of at least 1 and shows the full total.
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
		
		// Runs only after the total row has finished counting.
		UpdateGlobal();

		UpdateLocal();
	}

	/// <summary>
	/// Sets both record labels to the localized text and starts their "Show" animations, then shows
	/// the buttons one second later.
	/// </summary>
	private IEnumerator ShowNewRecordLabel()
	{
		newRecordLeftGO.GetComponent<Text>().text = CLocalization.GetText("score.new_record");
		newRecordRightGO.GetComponent<Text>().text = CLocalization.GetText("score.new_record");

		newRecordLeftGO.GetComponent<Animator>().SetBool("Show", true);
		newRecordRightGO.GetComponent<Animator>().SetBool("Show", true);
		
		yield return new WaitForSeconds(1f);
		
        ShowNavigation();
		
		// Blinks the record label: hidden for 0.25 seconds, then visible for 0.75 seconds, for as
		// long as the flag stays true.
		while(_bShowNewRecord)
		{
			newRecordCanvasGroup.alpha = 0f;
			yield return new WaitForSeconds(0.25f);
			
			newRecordCanvasGroup.alpha = 1f;
			yield return new WaitForSeconds(0.75f);
		}
	}

	//////////////////////////////////////////////////////////////////////////
	/* LEADERBOARDS */
	//////////////////////////////////////////////////////////////////////////

	private void UpdateGlobal()
	{
		// Shows whichever is larger: this run's total or GlobalRecord.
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
		// For an unknown world the switch only logs an error, and this single-space id is still
		// passed to the leaderboard calls below.
		string WorldLevel = " ";
		
		switch(_hProfile.getCurrentWorld())
		{
		case 1:
			WorldLevel = "leaderboard_survival_graveyard";
			break;
		case 2:
			WorldLevel = "leaderboard_survival_castle";
			break;
		case 3:
			WorldLevel = "leaderboard_survival_forest";
			break;
		default:
			Debug.LogError("Incorrect world.");
			break;
		}

		// Read again here because SetScoreSetup may have raised the stored maximum since the
		// animation started.
		LocalRecord = _hProfile.getMaxPoints(_hProfile.getCurrentWorld(), _hProfile.getCurrentLevel());
		OnlineRecord = Leaderboards_UM.Instance.GetScore(WorldLevel);
		
		// A higher local maximum is passed to the leaderboard through CompareScores; otherwise,
		// including a tie, the online score is shown and written into the profile.
		if(LocalRecord > OnlineRecord)
		{
			Record = LocalRecord;
			
			Leaderboards_UM.Instance.CompareScores(WorldLevel, Record);
		}
		else
		{
			Record = OnlineRecord;
			_hProfile.setMaxPoints(Record, _hProfile.getCurrentWorld(), _hProfile.getCurrentLevel());
		}
		
		yourScoreCounter.text = Record.ToString();
	}
}
