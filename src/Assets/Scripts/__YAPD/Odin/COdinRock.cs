/*
 * A breakable rock with a hit-point count. It registers with the level manager in Start, and loses
 * life through onDamage or addLife. When life reaches zero it plays its explosion (collapse), and
 * on the next unpaused Update it deactivates itself (destroyed). reset restores full life and
 * activity. The static bPause pauses every rock at once, and each rock copies it into its own flag
 * during Update.
 */
using UnityEngine;

public class COdinRock : MonoBehaviour
{
	// static
	public static bool	bPause = false;

	// enum
	public enum STATE
	{
		STATE_NORMAL = 0,
		STATE_COLLAPSE,
		STATE_DESTROYED,
		STATE_MAX,
	}	

	public int 			iMaxLife = 1;
	private int			_iCurrentLife = 0;

	private bool _bPause = false;


	#region Particles
	public GameObject goParticleExplosion;
	#endregion

	private STATE		_state = STATE.STATE_NORMAL;

	// components
	private CLevelManager _hLevelManager;

	void Awake()
	{
		_hLevelManager = CGameManager.instanceLevelManager();
		if (goParticleExplosion)
		{
			// The field is replaced by a new inactive scene copy of the prefab, so later play and
			// stop calls act on this rock's own explosion object.
			goParticleExplosion = Object.Instantiate<GameObject>(goParticleExplosion);
			goParticleExplosion.SetActive(false);
		}
	}
	
		
	void Start ()
	{
		// register on level manager
		_hLevelManager.registerOdinRock( this.gameObject );

		// Life is filled in Start, so damage dealt before the first Start finds zero life and is
		// ignored.
		_iCurrentLife = iMaxLife;
	}

	public void reset()
	{
		_state = STATE.STATE_NORMAL;
		_iCurrentLife = iMaxLife;

		this.gameObject.SetActive(true);

		if (goParticleExplosion)
		{
			CUtil.stopParticles(goParticleExplosion, false);
		}


	}


	// Update is called once per frame
	void Update ()
	{
		// Each rock copies the shared static flag into its own flag when the two differ, and skips
		// its state update while paused.
		if (bPause != _bPause)
		{
			if (bPause == true)
			{
				_pause();
			}
			else
			{
				_resume();
			}
		}
		
		if (_bPause == true)
		{
			return;
		}

		switch(_state)
		{
			case STATE.STATE_NORMAL:
				break;

			// Collapse lasts exactly one unpaused frame before the rock moves to the destroyed
			// state.
			case STATE.STATE_COLLAPSE:
				setState(STATE.STATE_DESTROYED);
				break;

			case STATE.STATE_DESTROYED:
				break;

		}

	}

	/// on damage
	public bool onDamage( int iDamage, GameObject goOther = null)
	{
		// The amount is added as given, so damage must be negative: -1 on a rock with 1 life drops
		// it to 0 and starts the collapse.
		return addLife( iDamage );
	}

	public bool addLife(int iLife)
	{
		// A rock with zero or less life ignores all changes, so only the hit that empties it
		// returns true.
		if (_iCurrentLife <= 0)
		{
			return false;
		}
	
		_iCurrentLife += iLife;
	
		if (_iCurrentLife <= 0f )
		{
			setState( STATE.STATE_COLLAPSE);
			return true;
		}
		
		return false;
	}

	public void setState(STATE state)
	{
		_state = state;

		switch(state)
	  	{
			case STATE.STATE_NORMAL:
				break;

			case STATE.STATE_COLLAPSE:
				if (goParticleExplosion)
				{
					CUtil.playParticles(goParticleExplosion, this.transform.position);
				}
				break;

			case STATE.STATE_DESTROYED:
				// Deactivation also stops Update from running; reset turns the object on again.
				this.gameObject.SetActive(false);
				break;

		}
	}

	public bool isDestroyed()
	{
		return (_state == STATE.STATE_DESTROYED);
	}



	// pause
	private void _pause()
	{
		_bPause = true;
	}

	// resume
	private void _resume()
	{
		_bPause = false;
	}
}
