/*
 * Builds and updates the in-game heads-up display for up to four players. Awake hides the
 * HUDPlayer panels beyond the configured player count and subscribes to pause/resume and
 * hero-level events. Start builds pools of 20 enemy and 20 crystal icons, cloned from player 0's
 * icons. The show* methods launch a pooled icon from a world spot toward a player's counter and
 * refresh that counter. Update returns icons to the pool once they arrive near player 0's icons
 * and pulses the counter icon.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HUD : MonoBehaviour
{
	/// <summary>
	/// Size of each icon pool; at most this many flying icons of each kind can be on screen at
	/// once.
	/// </summary>
	private const int ICONS_INSTANCES = 20;

	public HUDPlayer[] HUDPlayers;

	private CHero[]							heroes;
	private CLevelManager					LevelManager;
	private CHeroManager					heroManager;
	private CProfile						goProfile;
	private MatchConfiguration				matchConfiguration;
	private GameObject[]					goEnemiesDead = new GameObject[ICONS_INSTANCES];
	private GameObject[]					goCrystals = new GameObject[ICONS_INSTANCES];
	private bool							bEnemiesIcon = true;
	private bool							bCrystalsIcon = true;
	/// <summary>
	/// Shared by enemy and crystal calls: whichever show* call comes first skips its flying icon
	/// and only refreshes labels.
	/// </summary>
	private bool							bFirst = true;

	void Awake ()
	{
		LevelManager = CGameManager.instanceLevelManager ();
		heroManager = CGameManager.instanceHeroManager ();
		goProfile = CProfile.Instance;
        matchConfiguration = CoreSingleton.instance.matchConfiguration;
        LevelManager.LevelStateChanged += LevelStateChanged;
		goProfile.OnHeroLevelChanged += UpdateLevelLabel;
		// Indexes HUDPlayers 0–3 directly, so the array needs at least four slots; null slots are
		// skipped.
		for (int i = 0; i < 4; ++i) {
			if (HUDPlayers[i] != null) {
				if(i < matchConfiguration.getNumPlayers())
					continue;
				HUDPlayers[i].gameObject.SetActive(false);
			}
		}
	}

	// Use this for initialization
	void Start ()
	{
		// heroes is sized to the player count, so heroes[i] is only valid for i below
		// getNumPlayers().
		heroes = new CHero[matchConfiguration.getNumPlayers ()];

		for (int i = 0; i < heroes.Length; ++i) {
			if (HUDPlayers[i] != null)
			{
				// The damaged and dead faces start fully transparent, leaving only the alive face
				// visible.
				HUDPlayers[i].SpriteFaceDamaged.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
				HUDPlayers[i].SpriteFaceDead.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);

				heroes [i] = heroManager.getHero(i);
			}
		}

		Transform parentIcons = new GameObject ("HUD Icons Instances").transform;

		for(int i = 0; i < ICONS_INSTANCES; ++i)
		{
			goEnemiesDead [i] = Instantiate (HUDPlayers [0].SpriteEnemyIcon.gameObject) as GameObject;
			goEnemiesDead [i].transform.SetParent (parentIcons,false);
			goEnemiesDead [i].SetActive (false);

			goCrystals [i] = Instantiate (HUDPlayers [0].SpriteCrystalIcon.gameObject) as GameObject;
			goCrystals [i].transform.SetParent (parentIcons,false);
			goCrystals [i].SetActive (false);
		}

		for (int i = 0; i < HUDPlayers.Length; ++i) 
		{
			UpdateLevelLabel (i);
		}
	}

	/// <summary>
	/// Unsubscribing stops the level manager and profile from calling into this HUD after it is
	/// destroyed.
	/// </summary>
	private void OnDestroy ()
	{
		LevelManager.LevelStateChanged -= LevelStateChanged;
		goProfile.OnHeroLevelChanged -= UpdateLevelLabel;
	}

	// Update is called once per frame
	void Update () 
	{
		for (int i = 0; i < goEnemiesDead.Length; ++i) 
		{
			// Arrival is checked against player 0's icons only, using a world-space radius of 0.5.
			if(goEnemiesDead[i].activeInHierarchy && Vector3.Distance (goEnemiesDead [i].transform.position, HUDPlayers[0].SpriteEnemyIcon.transform.position) < 0.5f)
			{
				StartCoroutine (ScaleIconEnemies ());
				goEnemiesDead [i].SetActive (false);
			}
		}

		for (int i = 0; i < goCrystals.Length; ++i) 
		{
			if(goCrystals[i].activeInHierarchy && Vector3.Distance (goCrystals [i].transform.position, HUDPlayers[0].SpriteCrystalIcon.transform.position) < 0.5f)
			{
				StartCoroutine (ScaleIconCrystals ());
				goCrystals [i].SetActive (false);
			}
		}
	}

	private void LevelStateChanged (CLevelManager.STATES State)
	{
		switch (State) 
		{
			case CLevelManager.STATES.STATE_PAUSE:
				// Disabling the component stops Update, so icons are not collected or pulsed while
				// paused.
				this.enabled = false;
				break;
			case CLevelManager.STATES.STATE_RESUME:
				this.enabled = true;
				break;
		}
	}

	private void UpdateCrystalLabel (int PlayerIndex)
	{
		if (HUDPlayers[PlayerIndex] != null)
		{
			HUDPlayers[PlayerIndex].LabelCrystalCount.text = "0";
		}
	}

	private void UpdateEnemyLabel (int PlayerIndex)
	{
		if (HUDPlayers[PlayerIndex] != null)
		{
			HUDPlayers[PlayerIndex].LabelEnemyCount.text = "0";
		}
	}

	/// <summary>
	/// Also the OnHeroLevelChanged handler. The player's configured hero type, cast to int, is the
	/// hero index passed to the profile.
	/// </summary>
	private void UpdateLevelLabel (int PlayerIndex)
	{
		if (HUDPlayers[PlayerIndex] != null)
		{
			HUDPlayers[PlayerIndex].LabelLevel.text = CLocalization.GetText("generic.lvl") + " " + goProfile.getLevelHero((int)matchConfiguration.getPlayerConfiguration(PlayerIndex).getType(), false);
   		}
	}

	IEnumerator ScaleIconCrystals ()
	{
		// The flag makes overlapping arrivals skip the pulse instead of stacking scale changes.
		// The icon grows to 1.5× over 0.1 s, then the scale read at that moment is divided by 1.5,
		// e.g. 1 → 1.5 → 1.
		if (bCrystalsIcon) 
		{
			bCrystalsIcon = false;

			TweenScale.Begin (HUDPlayers [0].SpriteCrystalIcon.gameObject, 0.1f, HUDPlayers[0].SpriteCrystalIcon.transform.localScale * 1.5f);
			yield return new WaitForSeconds (0.1f);
			TweenScale.Begin (HUDPlayers [0].SpriteCrystalIcon.gameObject, 0.1f, HUDPlayers[0].SpriteCrystalIcon.transform.localScale / 1.5f);
			yield return new WaitForSeconds (0.1f);
			bCrystalsIcon = true;
		}

		yield return null;
	}

	IEnumerator ScaleIconEnemies ()
	{
		if (bEnemiesIcon) 
		{
			bEnemiesIcon = false;

			TweenScale.Begin (HUDPlayers [0].SpriteEnemyIcon.gameObject, 0.1f, HUDPlayers[0].SpriteEnemyIcon.transform.localScale * 1.5f);
			yield return new WaitForSeconds (0.1f);
			TweenScale.Begin (HUDPlayers [0].SpriteEnemyIcon.gameObject, 0.1f, HUDPlayers[0].SpriteEnemyIcon.transform.localScale / 1.5f);
			yield return new WaitForSeconds (0.1f);
			bEnemiesIcon = true;
		}

		yield return null;
	}

	/// <summary>
	/// In survival the counters show total kills rather than remaining, and setRemainingEnemies
	/// receives the kill count.
	/// </summary>
	public void showEnemiesKilledSurvival(Transform vPos)
	{
		if (!bFirst) 
		{
			for (int i = 0; i < goEnemiesDead.Length; ++i) 
			{
				// Takes the first free icon; setting i to the array length ends the loop after one
				// launch. If all 20 are in flight, no icon is shown.
				if (!goEnemiesDead[i].activeInHierarchy) 
				{
					TweenPosition.Begin (goEnemiesDead [i], 0, vPos.localPosition);
					goEnemiesDead [i].SetActive (true);
					// The icon travels over 0.8 s toward player 0's enemy icon.
					TweenTransform.Begin (goEnemiesDead [i], 0.8f, goEnemiesDead [i].transform, HUDPlayers [0].SpriteEnemyIcon.gameObject.transform);
					i = goEnemiesDead.Length;
				}
			}
		}

		bFirst = false;

		for(int i = 0; i < matchConfiguration.getNumPlayers(); ++i)
		{
			if(HUDPlayers[i] == null)
				continue;

			HUDPlayers [i].setRemainingEnemies (heroes [i].getKilledEnemies());
			HUDPlayers [i].LabelEnemyCount.text = (heroes [i].getKilledEnemies()).ToString ();
		}
	}

	public void showEnemiesKilled(int playerIndex, Transform vPos) 
	{
		if (HUDPlayers[playerIndex] == null) 
		{
			return;
		}

		if (!bFirst) 
		{
			for (int i = 0; i < goEnemiesDead.Length; ++i) 
			{
				if (!goEnemiesDead[i].activeInHierarchy) 
				{
					TweenPosition.Begin (goEnemiesDead [i], 0, vPos.localPosition);
					goEnemiesDead [i].SetActive (true);
					TweenTransform.Begin (goEnemiesDead [i], 0.8f, goEnemiesDead [i].transform, HUDPlayers [playerIndex].SpriteEnemyIcon.gameObject.transform);
					i = goEnemiesDead.Length;
				}
			}
		}

		bFirst = false;

		// Remaining = target − kills, e.g. target 10 with 7 kills shows "3"; at 10 kills, or when
		// the target is 0, the label reads "DONE".
		HUDPlayers [playerIndex].setRemainingEnemies ((HUDPlayers [playerIndex].iTargetEnemies - heroes [playerIndex].getKilledEnemies()));

		if(HUDPlayers[playerIndex].iTargetEnemies > 0 && HUDPlayers [playerIndex].iRemainingEnemies > 0)
		{
			HUDPlayers[playerIndex].LabelEnemyCount.text = HUDPlayers [playerIndex].iRemainingEnemies.ToString ();
		}
		else
		{
			HUDPlayers[playerIndex].LabelEnemyCount.text = "DONE";
		}

		// The icon turns gray at once (duration 0) when no enemies remain, including when the
		// target was 0.
		if (HUDPlayers [playerIndex].iRemainingEnemies <= 0) 
		{
			TweenColor.Begin(HUDPlayers[playerIndex].SpriteEnemyIcon.gameObject, 0.0f, Color.gray);
		}
	}

	public void showPickedCrystals(int playerIndex, Transform vPos) 
	{
		if (HUDPlayers[playerIndex] == null) 
		{
			return;
		}

		if (!bFirst) 
		{
			for (int i = 0; i < goCrystals.Length; ++i)
			{
				if (!goCrystals[i].activeInHierarchy) 
				{
					TweenPosition.Begin (goCrystals [i], 0, vPos.localPosition);
					goCrystals [i].SetActive (true);
					TweenTransform.Begin (goCrystals [i], 0.8f, goCrystals [i].transform, HUDPlayers [playerIndex].SpriteCrystalIcon.gameObject.transform);
					i = goCrystals.Length;
				} 
			}
		}

		bFirst = false;

		HUDPlayers [playerIndex].iRemainingCrystals = (HUDPlayers [playerIndex].iTargetCrystals - heroes [playerIndex].getPickedCrystals ());

		if (HUDPlayers [playerIndex].iTargetCrystals > 0 && HUDPlayers [playerIndex].iRemainingCrystals > 0) 
		{
			HUDPlayers[playerIndex].LabelCrystalCount.text = HUDPlayers [playerIndex].iRemainingCrystals.ToString ();
		}
		else if(HUDPlayers[playerIndex].iTargetCrystals == 0 && matchConfiguration.getMode() == CGameManager.MODES.MODE_SURVIVAL_SP)
		{
			HUDPlayers[playerIndex].iRemainingCrystals = heroes[playerIndex].getPickedCrystals();
			HUDPlayers[playerIndex].LabelCrystalCount.text = HUDPlayers [playerIndex].iRemainingCrystals.ToString ();
		}
		else
		{
			HUDPlayers[playerIndex].LabelCrystalCount.text = "DONE";
		}

		// The crystal icon only turns gray in arcade mode.
		if (HUDPlayers [playerIndex].iRemainingCrystals <= 0 && matchConfiguration.getMode () == CGameManager.MODES.MODE_ARCADE) 
		{
			TweenColor.Begin(HUDPlayers[playerIndex].SpriteCrystalIcon.gameObject, 0.0f, Color.gray);
		}
	}

	/// <summary>
	/// Returns every pooled icon, including ones still in flight.
	/// </summary>
	public void DisableAllIconInstances()
	{
		for (int i = 0; i < ICONS_INSTANCES; ++i) {
			goEnemiesDead [i].SetActive (false);
			goCrystals [i].SetActive (false);
		}
	}
}
