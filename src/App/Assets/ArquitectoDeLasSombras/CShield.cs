/*
 * Keeps an active shield over its owner and kills any enemy it touches, crediting the kill to the
 * owning hero. reset starts a countdown from fDuration and activates the shield. Update counts
 * that time down each frame and deactivates the shield once it drops below zero. A global static
 * pause flag is compared each frame with a per-instance copy, so a change is applied only once
 * through _pause or _resume.
 */
using UnityEngine;

public class CShield : MonoBehaviour
{
	public static bool bPause;

	bool _bPause;

	public enum SHIELD_STATE
	{
		ST_ACTIVE,
		ST_DESACTIVE
	}

	public enum SHIELD_TYPE
	{
		TYPE_SHIELD1,
		TYPE_SHIELD2,
		TYPE_SHIELD3,
		TYPE_MAX
	}
	public  SHIELD_TYPE type;
	public	float				fDuration;
	float				_fCurrentTime;

	SHIELD_STATE		_state;
	GameObject			_goOwner;
    CEventEnemyReceiveDamage _hEventEnemyReceiveDamage;
    CEventManager _eventManager;
    bool _pauseTimer;
    bool firstTime;

    public GameObject shieldGO;
	bool _isActive;

	void Awake()
    {
        _eventManager = CGameManager.instanceEventManager();
        _hEventEnemyReceiveDamage = new CEventEnemyReceiveDamage();
        _hEventEnemyReceiveDamage.bCriticalDamage = false;
        // The shield starts hidden and inactive until reset is called.
        gameObject.SetActive(false);
		_state = SHIELD_STATE.ST_DESACTIVE;
        _pauseTimer = false;
        firstTime = true;
	}

	void start()
	{
		_fCurrentTime = fDuration;
	}

	public void reset()
	{
        _fCurrentTime = fDuration;
        // The first reset always uses the base duration. On later resets, when the profile flag is
        // set, fDuration 5 becomes a countdown of 10.
        if (!firstTime && CProfile.Instance.getItemTimex2())
        {
            Debug.Log("Duracion antes " + fDuration);
            _fCurrentTime = fDuration * 2;
            Debug.Log("Duracion despues " + _fCurrentTime);
        }
		// setState reads the owner's position, so setOwner must be called before reset.
		setState(SHIELD_STATE.ST_ACTIVE);
		_bPause = false;
        firstTime = false;
	}

	public void setOwner(GameObject goOwner)
	{
		_goOwner = goOwner;
	}

	void Update()
	{
		if (bPause != _bPause)
		{
			if (bPause)
			{
				_pause ();
			}
			else
			{
				_resume ();
			}
		}

		if (_bPause)
		{
			return;
		}

        // setPauseTimer freezes only the countdown. The shield still follows its owner and still
        // kills enemies.
        if (!_pauseTimer)
        {
            _fCurrentTime -= Time.deltaTime;
        }
       
		// Deactivating the GameObject stops Update, so the countdown ends here until the next
		// reset.
		if (_fCurrentTime < 0)
		{		
			setState(SHIELD_STATE.ST_DESACTIVE);
		}
		
		// This Unity null check also returns early when the owner has been destroyed.
		if (!_goOwner)
        {
            return;
        }

		transform.position = new Vector3(_goOwner.transform.position.x, _goOwner.transform.position.y+1, _goOwner.transform.position.z);
	}

    public void setPauseTimer(bool paused)
    {
        _pauseTimer = paused;
    }

	void OnTriggerEnter(Collider collider1)
	{
		// _isActive is also switched by setActiveShield, independently of _state and the timer.
		if (_isActive)
		{
			CEnemy cEnemy = collider1.GetComponent<CEnemy>();
			if (cEnemy != null)
			{
				// The owner must carry a CHero, because its identifier is read for the kill
				// credit.
				CHero cHeroOwner = _goOwner.GetComponent<CHero>();
                // int.MaxValue damage is meant as a guaranteed kill. The kill is credited without
                // checking CauseDamage's result.
                cEnemy.CauseDamage(int.MaxValue, cHeroOwner);
				CGameManager.instanceHeroManager().addEnemyKilled(cHeroOwner.identifier, 1, cEnemy.transform, cEnemy.iMaxLife, cEnemy.getType());
                _hEventEnemyReceiveDamage.goEnemy = collider1.gameObject;
                _hEventEnemyReceiveDamage.iDamage = int.MaxValue;
                _eventManager.newEvent(_hEventEnemyReceiveDamage, true);
			}
		}
	}

	public void setState(SHIELD_STATE state)
	{
		_state = state;
		switch(state)
		{
		case SHIELD_STATE.ST_ACTIVE:
            transform.position = _goOwner.transform.position;
            gameObject.SetActive(true);
			_isActive = true;
			break;
		
		case SHIELD_STATE.ST_DESACTIVE:
            gameObject.SetActive(false);
			_isActive = false;
			break;
		}
	}

	public SHIELD_STATE getState()
	{
		return _state;
	}

	void _pause()
	{
		CUtil.pauseParticles(gameObject);
		CRotateShield.bPause = true;
		_bPause = true;
	}
	
	void _resume()
	{
		CUtil.resumeParticles(gameObject);
		CRotateShield.bPause = false;
		_bPause = false;
	}

	public float getCurrentTime()
	{
		return _fCurrentTime;
	}

	/// <summary>
	/// Both branches do the same thing. The timer and _state are left unchanged.
	/// </summary>
	public void setActiveShield(bool bActive)
	{
        if (bActive)
        {
            gameObject.SetActive(bActive);
        }
        else
        {
            gameObject.SetActive(bActive);
        }
        _isActive = bActive;
	}
}
