/*
 * Damages each CHero inside the trigger by the setDamage amount, at most once per
 * fBetweenDamageTime seconds for each hero, timed by Time.time.
 */
using UnityEngine;

public class FlameTriggerDamage : MonoBehaviour
{
	public float fBetweenDamageTime = 0.5f;

	private int _iDamage;
	/// <summary>
	/// Indexed by hero.identifier, which must be 0 to 3.
	/// </summary>
	private float[] _fNextDamageTime = new float[4];		// per hero identifier

	public void setDamage(int iDamage)
	{
		_iDamage = iDamage;
	}

	void OnTriggerStay(Collider c)
	{
		CHero hero = c.GetComponent<CHero>();
		if (hero == null || Time.time < _fNextDamageTime[hero.identifier])
		{
			return;
		}

		hero.CauseDamage(_iDamage, this);
		_fNextDamageTime[hero.identifier] = Time.time + fBetweenDamageTime;
	}
}
