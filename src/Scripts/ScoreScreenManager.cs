/*
 * Opens the score screen once a background texture is ready. EnableScoreScreen asks the pause
 * manager's provider for a render texture. Its callback then stops the pause cameras, uses that
 * texture as the backdrop, sets the localized header and shows the mobile score screen through the
 * pause manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreScreenManager : MonoBehaviour 
{
	public Canvas scoreCanvas;
	public GameObject pauseBackImage;
	public ScoreScreen scoreScreen;
	public ScoreScreenMobile scoreScreenMobile;
	public PauseScreenManager pauseScreenManager;

	[Space(10.0f)]
	public Text headerTitle;
	public string strHeaderText;

	void Start ()
	{
		// Kept hidden until the render-texture callback activates and sets it up.
		scoreScreenMobile.gameObject.SetActive(false);
	}

	public void EnableScoreScreen()
	{
		// Nothing is shown here; the screen opens only when the provider calls back.
		pauseScreenManager.RTProvider.AskForRenderTexture( RTProvider_FinishedGettingRenderTexture );
	}
	
	void RTProvider_FinishedGettingRenderTexture()
	{
		pauseScreenManager.EnableCameras(false);
		pauseScreenManager.BGImage.texture = pauseScreenManager.RTProvider.BGRenderTexture;
		
		scoreCanvas.enabled = true;
		headerTitle.text = CLocalization.GetText( strHeaderText );
		pauseBackImage.SetActive(true);
		scoreScreenMobile.gameObject.SetActive(true);
		scoreScreenMobile.SetScoreSetup ();
		pauseScreenManager.ShowMenu( scoreScreenMobile );
	}
}
