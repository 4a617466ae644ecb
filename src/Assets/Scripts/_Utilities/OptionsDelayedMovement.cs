using UnityEngine;

public class OptionsDelayedMovement : MonoBehaviour {

	public float speed = 5f;
	Transform target;
	Transform tr;

	void Start () 
	{
		tr = transform;
		target = transform.parent;
		// Detached from the parent so it trails the former parent's pose instead of moving with it
		// rigidly.
		tr.parent = null;
	}

	void LateUpdate () 
	{
		// I'm assuming the target could move so I included this, if it is stagnant it should be removed
		Vector3 targetPos = target.transform.position;
		Quaternion targetRot = target.transform.rotation;

		// Closes speed * deltaTime of the gap each frame. At speed 5 and 60 fps that is about 8%
		// per frame.
		tr.position = Vector3.Lerp(tr.position, targetPos, speed * Time.deltaTime);
		tr.rotation = Quaternion.Lerp(tr.rotation, targetRot, Time.deltaTime * speed);
	}
}
