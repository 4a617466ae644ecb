/*
 * Shows one animated overlay in two modes: a continue prompt or a winner announcement. Awake
 * caches the Animator and ContinueScreen from continueScreenGO, and Start hides that object. Each
 * Enable method reactivates it, switches child objects and sets the animator's "IsOpen" flag,
 * while DisableContinueScreen only clears that flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinueScreenManager : MonoBehaviour 
{
	public Canvas contCanvas;
	public GameObject continueScreenGO;
	public GameObject pauseBackImage;
	public GameObject Frame;
	public GameObject frameHeader;
	
	public NavigationLegend Nav;

	Animator contAnimator;
	
	ContinueScreen ContinueScr;

	void Awake ()
	{
		contAnimator = continueScreenGO.GetComponent<Animator>();
		ContinueScr = continueScreenGO.GetComponent<ContinueScreen>();
	}
	// Use this for initialization
	void Start () 
	{
		continueScreenGO.SetActive(false);
	}

	public void EnableContinueScreen()
	{
		pauseBackImage.SetActive(false);
		Frame.SetActive(true);
		frameHeader.SetActive(false);
		
		contCanvas.enabled = true;
		continueScreenGO.SetActive(true);
		ContinueScr.ContinueGameobject.SetActive(true);
		ContinueScr.WinnerGameobject.SetActive(false);
		// The timer runs only in continue mode; the winner screen turns it off.
		ContinueScr.timeOn = true;
		contAnimator.SetBool("IsOpen", true);


	}

	public void DisableContinueScreen()
	{
		contAnimator.SetBool("IsOpen", false);
	}

	public void EnableWinnerScreen( int PlayerIndex, int TeamIndex )
	{
		pauseBackImage.SetActive(false);
		Frame.SetActive(false);
		frameHeader.SetActive(false);
		
		contCanvas.enabled = true;
		continueScreenGO.SetActive(true);

		// A TeamIndex of -1 means a single player won; the displayed number is the controller
		// index plus one, so controller 0 shows as 1.
		if ( TeamIndex == -1 )
		{
			ContinueScr.LabelWinner.text = string.Format( CLocalization.GetText("winner.player_wins"), 
			                                              CoreSingleton.instance.matchConfiguration.getPlayerConfiguration(PlayerIndex).getControllerIndex() + 1 );
		}
		else
		{
			// Team 0 is labelled blue and any other team index red.
			ContinueScr.LabelWinner.text = string.Format( CLocalization.GetText("winner.team_wins"), ( TeamIndex == 0 ) ?
			                                              CLocalization.GetText("winner.team_blue") : CLocalization.GetText("winner.team_red") );
		}

		ContinueScr.ContinueGameobject.SetActive( false );
		ContinueScr.WinnerGameobject.SetActive( true );
		ContinueScr.timeOn = false;
		contAnimator.SetBool("IsOpen", true);
	}
}
