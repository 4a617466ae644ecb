/*
 * Plays a one-off camera fly-in at level start. Each frame it waits until the hero manager reports
 * a non-zero spawn position; unless the level is the boss level, it then starts one of six
 * randomly chosen intros and switches itself off. Each intro places the camera at an offset from
 * the follow position of the first CSinglePlayerCamera target, then tweens it back to that
 * position over three seconds. FinishIntro disables the Animator, eases rotation and field of
 * view, and afterwards sets UpdateBounds on the follow camera. GameOverSurvival and camfinish are
 * separate camera moves that the intro flow itself does not start.
 */
using UnityEngine;
using System.Collections;

public class CCameraIntro : MonoBehaviour {
	private bool bNormalLevel;
	private CHeroManager 	_hHeroManager;
	private Camera 			PlayerCamera;
	private CSinglePlayerCamera hCamera;
	private float fDistance;
	private Vector3 vFollowDir;
	private GameObject _goTarget;
	/// <summary>
	/// Set in Start from the current profile level; level 9 suppresses the intro entirely.
	/// </summary>
	private bool IsBossLevel;

	void Awake(){
		_hHeroManager = CGameManager.instanceHeroManager();
		PlayerCamera = GetComponent<Camera>();
		hCamera = gameObject.GetComponent<CSinglePlayerCamera>();
		// vFollowDir and fDistance are value copies taken once, so later changes on the follow
		// camera do not affect the intro positions; a missing CSinglePlayerCamera on this
		// GameObject makes this line throw.
		vFollowDir = hCamera.vFollowDir;
		fDistance = hCamera.SinglePlayerDistance;
		_goTarget = null;
	}
	void Start () {
		IsBossLevel = CProfile.Instance.getCurrentLevel() == 9;
	}
	
	// Update is called once per frame
	void Update () {
		// A zero spawn position counts as not spawned yet, so this check repeats every frame; on
		// the boss level it never passes and the component stays enabled.
		if(_hHeroManager.getHeroSpawnPos()!=Vector3.zero && !IsBossLevel){
			// The integer overload excludes the upper bound, so iIntro is 1 to 6 and the default
			// case handles exactly 6.
			int iIntro = Random.Range(1, 7);
			switch (iIntro){
			case 1: StartCoroutine(introLevel());
			break;
			case 2: StartCoroutine(introLevel2());
			break;
			case 3: StartCoroutine(introLevel3());
			break;
			case 4: StartCoroutine(introLevel4());
			break;
			case 5: StartCoroutine(introLevel5());
			break;
			default: StartCoroutine(introLevel6());
			break;
			}
			// Disabling the component stops Update, so only one intro is started; the coroutine
			// keeps running because disabling a MonoBehaviour does not stop its coroutines.
			enabled = false;
		}
	}
	/// <summary>
	/// Both tweens take 0.2 s; the camera ends pitched 23 degrees with a 45 degree field of view.
	/// </summary>
	void FinishIntro() {
		GetComponent<Animator>().enabled = false;
		// iTween calls the oncomplete and onupdate callbacks by method name on this GameObject, so
		// renaming IntroTweenFinished or animateFieldOfView silently breaks them.
		iTween.RotateTo (gameObject, iTween.Hash ("rotation", new Vector3(23, 0, 0), "time", .2f, "easetype", iTween.EaseType.easeOutCubic, "oncomplete", "IntroTweenFinished"));
		iTween.ValueTo (gameObject, iTween.Hash ("from", PlayerCamera.fieldOfView, "to", 45, "time", .2f, "onupdate", "animateFieldOfView", "easetype", iTween.EaseType.easeOutCubic));
	}
	void animateFieldOfView(float newFieldOfView)
	{
		PlayerCamera.fieldOfView = newFieldOfView;
	}
	/// <summary>
	/// Runs only once the rotation tween completes, so the follow camera resumes bounds updates
	/// with the camera already level.
	/// </summary>
	void IntroTweenFinished() {
		hCamera.UpdateBounds = true;
	}

	/// <summary>
	/// With the target at (0,0,0), vFollowDir (0,1,-1) and fDistance 10, vPos is (0,10,-10); the
	/// camera jumps to (0,5,-5) and eases to vPos. If getTarget(0) returns nothing, the coroutine
	/// ends at once and the camera does not move.
	/// </summary>
	IEnumerator introLevel (){
		_goTarget = hCamera.getTarget(0);
		if(_goTarget){
			Vector3 vLook = _goTarget.transform.position;
			Vector3 vPos = new Vector3(vLook.x + vFollowDir.x * fDistance, vLook.y + vFollowDir.y * fDistance, vLook.z + vFollowDir.z * fDistance);
			transform.position = new Vector3(vPos.x, vPos.y - 5, vPos.z + 5);
			// The 3 s wait matches the tween time, so the coroutine ends as the camera arrives.
			iTween.MoveTo (this.gameObject, iTween.Hash ("position", vPos, "time", 3, "easetype", iTween.EaseType.easeInOutQuad));
			yield return new WaitForSeconds (3);
		}
	}
	
	/// <summary>
	/// Same as introLevel, starting from vPos offset by (-5, +5, 0).
	/// </summary>
	IEnumerator introLevel2 (){
		_goTarget = hCamera.getTarget(0);
		if(_goTarget){
			Vector3 vLook = _goTarget.transform.position;
			Vector3 vPos = new Vector3(vLook.x + vFollowDir.x * fDistance, vLook.y + vFollowDir.y * fDistance, vLook.z + vFollowDir.z * fDistance);
			transform.position = new Vector3(vPos.x - 5, vPos.y + 5, vPos.z);
			iTween.MoveTo (this.gameObject, iTween.Hash ("position", vPos, "time", 3, "easetype", iTween.EaseType.easeInOutQuad));
			yield return new WaitForSeconds (3);
		}
	}
	/// <summary>
	/// Starts from vPos offset by (+5, +5, 0).
	/// </summary>
	IEnumerator introLevel3 (){
		_goTarget = hCamera.getTarget(0);
		if(_goTarget){
			Vector3 vLook = _goTarget.transform.position;
			Vector3 vPos = new Vector3(vLook.x + vFollowDir.x * fDistance, vLook.y + vFollowDir.y * fDistance, vLook.z + vFollowDir.z * fDistance);
			transform.position = new Vector3(vPos.x + 5, vPos.y + 5, vPos.z);
			iTween.MoveTo (this.gameObject, iTween.Hash ("position", vPos, "time", 3, "easetype", iTween.EaseType.easeInOutQuad));
			yield return new WaitForSeconds (3);
		}
	}
	
	/// <summary>
	/// Starts from vPos offset by (-5, -2.5, 0).
	/// </summary>
	IEnumerator introLevel4 (){
		_goTarget = hCamera.getTarget(0);
		if(_goTarget){
			Vector3 vLook = _goTarget.transform.position;
			Vector3 vPos = new Vector3(vLook.x + vFollowDir.x * fDistance, vLook.y + vFollowDir.y * fDistance, vLook.z + vFollowDir.z * fDistance);
			transform.position = new Vector3(vPos.x - 5, vPos.y - 2.5f, vPos.z);
			iTween.MoveTo (this.gameObject, iTween.Hash ("position", vPos, "time", 3, "easetype", iTween.EaseType.easeInOutQuad));
			yield return new WaitForSeconds (3);
		}
	}
	
	/// <summary>
	/// Starts from vPos offset by (+5, -2.5, 0).
	/// </summary>
	IEnumerator introLevel5 (){
		_goTarget = hCamera.getTarget(0);
		if(_goTarget){
			Vector3 vLook = _goTarget.transform.position;
			Vector3 vPos = new Vector3(vLook.x + vFollowDir.x * fDistance, vLook.y + vFollowDir.y * fDistance, vLook.z + vFollowDir.z * fDistance);
			transform.position = new Vector3(vPos.x + 5, vPos.y - 2.5f, vPos.z);
			iTween.MoveTo (this.gameObject, iTween.Hash ("position", vPos, "time", 3, "easetype", iTween.EaseType.easeInOutQuad));
			yield return new WaitForSeconds (3);
		}
	}
	/// <summary>
	/// Starts from vPos offset by (0, +2.5, -7.5).
	/// </summary>
	IEnumerator introLevel6 (){
		_goTarget = hCamera.getTarget(0);
		if(_goTarget){
			Vector3 vLook = _goTarget.transform.position;
			Vector3 vPos = new Vector3(vLook.x + vFollowDir.x * fDistance, vLook.y + vFollowDir.y * fDistance, vLook.z + vFollowDir.z * fDistance);
			transform.position = new Vector3(vPos.x, vPos.y + 2.5f, vPos.z - 7.5f);
			iTween.MoveTo (this.gameObject, iTween.Hash ("position", vPos, "time", 3, "easetype", iTween.EaseType.easeInOutQuad));
			yield return new WaitForSeconds (3);
		}
	}

	/// <summary>
	/// Raises the camera 5 units from wherever it is at call time, linearly over 1.5 s.
	/// </summary>
	public void camfinish (){
		iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3(transform.position.x, transform.position.y + 5, transform.position.z), "time", 1.5f, "easetype", iTween.EaseType.linear));
	}

	/// <summary>
	/// Must be started with StartCoroutine; it loops forever, so it only ends when stopped or when
	/// its GameObject is deactivated.
	/// </summary>
	public IEnumerator GameOverSurvival (){
		Vector3 vInitialPos = gameObject.transform.position;
		// One cycle is 12 linear 1.5 s steps (18 s), each starting as the last ends. x steps +0.1,
		// +0.2, +0.3, then back to 0, then mirrors on negative x, with y rising 0.05 per 0.1 of x
		// offset, tracing a shallow V around the start.
		while(true){
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3(vInitialPos.x + 0.1f,vInitialPos.y + 0.05f,vInitialPos.z), "time", 1.5f, "easetype", iTween.EaseType.linear));
			yield return new WaitForSeconds(1.5f);
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3(vInitialPos.x +0.2f,vInitialPos.y + 0.1f,vInitialPos.z), "time", 1.5f, "easetype", iTween.EaseType.linear));
			yield return new WaitForSeconds(1.5f);
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3(vInitialPos.x+ 0.3f,vInitialPos.y + 0.15f,vInitialPos.z), "time", 1.5f, "easetype", iTween.EaseType.linear));
			yield return new WaitForSeconds(1.5f);
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3(vInitialPos.x + 0.2f, vInitialPos.y + 0.1f,vInitialPos.z), "time", 1.5f, "easetype", iTween.EaseType.linear));
			yield return new WaitForSeconds(1.5f);
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3(vInitialPos.x + 0.1f, vInitialPos.y + 0.05f,vInitialPos.z), "time", 1.5f, "easetype", iTween.EaseType.linear));
			yield return new WaitForSeconds(1.5f);
			iTween.MoveTo (gameObject, iTween.Hash ("position", vInitialPos, "time", 1.5f, "easetype", iTween.EaseType.linear));
			yield return new WaitForSeconds(1.5f);
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3(vInitialPos.x - 0.1f,vInitialPos.y + 0.05f,vInitialPos.z), "time", 1.5f, "easetype", iTween.EaseType.linear));
			yield return new WaitForSeconds(1.5f);
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3(vInitialPos.x - 0.2f,vInitialPos.y + 0.1f,vInitialPos.z), "time", 1.5f, "easetype", iTween.EaseType.linear));
			yield return new WaitForSeconds(1.5f);
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3(vInitialPos.x - 0.3f,vInitialPos.y + 0.15f,vInitialPos.z), "time", 1.5f, "easetype", iTween.EaseType.linear));
			yield return new WaitForSeconds(1.5f);
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3(vInitialPos.x - 0.2f, vInitialPos.y + 0.1f,vInitialPos.z), "time", 1.5f, "easetype", iTween.EaseType.linear));
			yield return new WaitForSeconds(1.5f);
			iTween.MoveTo (gameObject, iTween.Hash ("position", new Vector3(vInitialPos.x - 0.1f, vInitialPos.y + 0.05f,vInitialPos.z), "time", 1.5f, "easetype", iTween.EaseType.linear));
			yield return new WaitForSeconds(1.5f);
			iTween.MoveTo (gameObject, iTween.Hash ("position", vInitialPos, "time", 1.5f, "easetype", iTween.EaseType.linear));
			yield return new WaitForSeconds(1.5f);
		}

	}
}
