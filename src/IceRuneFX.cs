using UnityEngine;

// Ice rune of the freeze item effect: ItemEffect enables it when the effect plays;
// the rune grows from nothing to its size over fDuration, then the component switches itself off.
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
