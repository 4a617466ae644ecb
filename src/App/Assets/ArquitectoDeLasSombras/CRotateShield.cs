/*
 * Spins the object around its Y axis every frame; the static bPause stops every shield at once.
 */
using UnityEngine;

public class CRotateShield : MonoBehaviour
{
	public static bool bPause;

	public float fRotationSpeed = 180.0f;		// degrees per second around Y

	void Update()
	{
		if (bPause)
		{
			return;
		}

		transform.Rotate(0, fRotationSpeed * Time.deltaTime, 0);
	}
}
