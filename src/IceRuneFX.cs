/*
 * Each time it is enabled, the object grows from zero to its Awake scale over fDuration seconds,
 * then disables the component so Update stops.
 */
using UnityEngine;

public class IceRuneFX : MonoBehaviour
{
	public float fDuration = 0.5f;

	private Vector3 _vScale;
	private float _fTime;

	void Awake()
	{
		_vScale = transform.localScale;
	}

	void OnEnable()
	{
		_fTime = 0.0f;
		transform.localScale = Vector3.zero;
	}

	void Update()
	{
		_fTime += Time.deltaTime;
		transform.localScale = Vector3.Lerp(Vector3.zero, _vScale, _fTime / fDuration);

		if (_fTime >= fDuration)
		{
			enabled = false;
		}
	}
}
