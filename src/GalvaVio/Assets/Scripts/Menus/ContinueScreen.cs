/*
 * Runs the continue countdown after a loss. While the animator's IsOpen is set and input is still
 * allowed, Submit or Cancel from any active player calls the hud's continueYes or continueNo and
 * stops the countdown. When the clock reaches zero, input is locked, the hero dies for good, the
 * game-over texts fade in, and the profile is saved before the menu scene loads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class ContinueScreen : MonoBehaviour {

	[System.NonSerialized]
	public Player[] InputPlayers;

	[System.NonSerialized]
	public bool timeOn;

	private Animator contAnimator;
	private GameObject _goHero;

	[Header("Continue Panel")]
	public GameObject ContinueGameobject;
	[Space(10)]
	public Text timeSpriteColor;
	public Text timeSpriteGray;
	public Text goTitleSpriteContinue;
	public Text goTitleSpriteGameover;

	[Header("Winner Panel")]
	public GameObject WinnerGameobject;
	[Space(10)]
	public Text LabelWinner;

	/// <summary>
	/// The cast in backTime truncates, so the display runs from 9 down to 1, and the countdown ends
	/// once the clock drops below 1, about 9 seconds after it starts.
	/// </summary>
	private float clock = 9.99f;
	private CHud _hHud;
	private MatchConfiguration matchConfiguration;
	private bool bOnce = true;
	private bool _bNavEnabled = true;

	void Awake () {
		RectTransform rt = GetComponent<RectTransform>();
		Vector2 offsetMin = rt.offsetMin;
		Vector2 offsetMax = rt.offsetMax;
		
		offsetMin.x = 0;
		offsetMin.y = 0;
		
		offsetMax.x = 0;
		offsetMax.y = 0;
		
		rt.offsetMin = offsetMin;
		rt.offsetMax = offsetMax;

		contAnimator = GetComponent<Animator> ();

		timeSpriteColor.gameObject.SetActive(true);
		timeSpriteGray.gameObject.SetActive(true);

		goTitleSpriteContinue.gameObject.SetActive(true);
		goTitleSpriteGameover.gameObject.SetActive(true);
	}

	void Start(){

		// Four Rewired players are always fetched, but Update reads only the first getNumPlayers
		// of them, so that count must not be above 4.
		InputPlayers = new Player[4];
		for (int i = 0; i < 4; i++) {
			InputPlayers[i] = ReInput.players.GetPlayer(i);
		}

		matchConfiguration = CoreSingleton.instance.matchConfiguration;
		_hHud = GameObject.Find("Hud").GetComponent<CHud>();
	}

	void Update () {
		if(_bNavEnabled && contAnimator.GetBool("IsOpen"))
		{
			for(int i=0; i<matchConfiguration.getNumPlayers(); i++)
			{
				if(InputPlayers[i].GetButtonDown("Submit"))
				{
					 ContinueYes();
				}

				if(InputPlayers[i].GetButtonDown("Cancel"))
				{
						ContinueNo();
				}
			}
		}
		
		if(timeOn)
		{
			clock -= Time.deltaTime;
			backTime();
		}

		// Until the hero's final death, the gray time and game-over texts keep fading out, so only
		// the colored continue look is shown.
		if(bOnce && timeSpriteGray.canvasRenderer.GetAlpha() > 0) {
			timeSpriteGray.CrossFadeAlpha(0, 0.1f, false);
			goTitleSpriteGameover.CrossFadeAlpha(0, 0.1f, false);
		}
	}

	public void ContinueYes(){
		_hHud.continueYes ();
		ButtonPressed ();
	}

	public void ContinueNo(){
		_hHud.continueNo ();
		ButtonPressed ();
	}

	/// <summary>
	/// Stops input and the countdown, so a second press or a timeout cannot follow the choice.
	/// </summary>
	private void ButtonPressed(){
		_bNavEnabled = false;
		timeOn = false;
	}

	private void backTime(){

		if((int)clock == 0 ){

			// The countdown is cleared before the coroutine starts, so backToMenu is started only
			// once.
			timeOn = false;
			StartCoroutine(backToMenu());

		}else{

			timeSpriteColor.text = ((int)clock).ToString();

		}
	}

	private IEnumerator backToMenu(){

		_bNavEnabled = false;
		timeSpriteColor.text = "0";
		yield return new WaitForSeconds (0.5f);
		_goHero = GameObject.FindGameObjectWithTag("hero");

		CHero hero = _goHero.GetComponent<CHero>();

		// Clearing bOnce sets the permanent death only once, and also stops Update from fading out
		// the gray texts that fade in below.
		if(bOnce)
		{
			hero.setState(CHeroManager.HERO_STATE.ST_DEATH_FOREVER);
			bOnce = false;
		}

		Animation anim = hero.getHeroAnimation();
		
		timeSpriteColor.CrossFadeAlpha (0.0f, 1.0f, false);
		goTitleSpriteContinue.CrossFadeAlpha (0.0f, 1.0f, false);

		timeSpriteGray.CrossFadeAlpha (1.0f, 1.0f, false);
		goTitleSpriteGameover.CrossFadeAlpha (1.0f, 1.0f, false);

		// The hero's animation must contain a "ContinueNo" clip; the wait is that clip's length
		// plus 2 seconds.
		yield return new WaitForSeconds (anim["ContinueNo"].length + 2.0f);
		CProfileManager.profileManager.SaveProfile();
		Loading.LoadLevel("MenuUI4Android");
	}
}
