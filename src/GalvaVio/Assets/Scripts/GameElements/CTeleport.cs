/*
 * Links two pads. When the hero enters an enabled pad, the target pad is disabled and the hero is
 * placed on it. The target becomes enabled again only after the hero leaves its trigger, so the
 * hero is not sent straight back. The enabled state also starts or stops the pad's particles.
 */
using UnityEngine;

public class CTeleport : MonoBehaviour 
{
	public CTeleport hGoal;

	private bool _bEnabled;

	void Awake() 
	{
	
	}

	void Start ()
	{
		_bEnabled = true;
	}

	void Update() 
	{
	
	}

	void OnTriggerEnter(Collider collider1)
	{
		CHero hero = collider1.GetComponent<CHero>();

		if (_bEnabled && hero)
		{
			// The target is disabled before the move, so the hero's arrival in its trigger does
			// nothing.
			hGoal.setEnabled(false);
			hero.transform.position = hGoal.transform.position;
		}
	}

	void OnTriggerExit(Collider collider1)
	{
		CHero hero = collider1.GetComponent<CHero>();

		if (!_bEnabled && hero)
		{
			setEnabled(true);
		}
	}

	public void setEnabled(bool bEnabled)
	{
		_bEnabled = bEnabled;

		if (_bEnabled)
		{
			CUtil.playParticles(this.gameObject, this.transform.position);
		}
		else
		{
			CUtil.stopParticles(this.gameObject, true);
		}
	}

	public void pause()
	{
		CUtil.pauseParticles(this.gameObject);
	}

	public void resume()
	{
		CUtil.resumeParticles(this.gameObject);
	}
}
