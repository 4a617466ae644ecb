/*
 * Runs the menu camera: Start snaps it to the positionCam pose, and after half a second it tweens
 * to finalPositionCam. When the intro sets bFinished, Update starts an 18-second sway around the
 * position the camera had before Start moved it. The sway sets bFinished again at its end, so
 * Update restarts it on the next frame and the sway loops indefinitely.
 */
using UnityEngine;
using System.Collections;

public class CCameraMenu : MonoBehaviour {
	public Transform finalPositionCam;
	public Transform positionCam;
	/// <summary>
	/// Captured in Awake, before Start moves the camera, so the sway centres on the scene-placed
	/// position rather than on finalPositionCam.
	/// </summary>
	private Vector3 vInitialPos;
	/// <summary>
	/// Handshake between the coroutines and Update: set when a sequence ends, and cleared by Update
	/// before it starts the next sway, so each completion starts exactly one sway.
	/// </summary>
	private bool bFinished;

	void Awake(){
		vInitialPos = transform.position;
	}
	
	void Start () {
		// Only position is tweened afterwards, so the camera keeps positionCam's rotation
		// throughout.
		transform.position = positionCam.position;
		transform.rotation = positionCam.rotation;
		StartCoroutine(intro());
	}
	
	
	void Update () {
		if(bFinished){
			bFinished = false;
			StartCoroutine(moveCameraMenu());
		}
	}

	IEnumerator intro(){
		yield return new WaitForSeconds(0.5f);
		iTween.MoveTo (gameObject, iTween.Hash ("position", finalPositionCam.position, "time", 1.5f, "easetype", iTween.EaseType.linear));
		// 2.5 s is the 1.5 s tween plus one second of hold; the first sway step then moves from
		// finalPositionCam toward the offset around vInitialPos.
		yield return new WaitForSeconds(2.5f);
		bFinished = true;
	}

	IEnumerator moveCameraMenu (){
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
		bFinished = true;
	}
}
