/*
 * Spawns a short-lived area blast that damages whatever enters its sphere trigger. spawn activates
 * the object, stores the damage settings, sizes the trigger to the damage radius, moves it into
 * place and starts the explosion coroutine. While the trigger is enabled, each damageable collider
 * that enters is hit once per entry: heroes only when they are on a different team from the owning
 * hero or there is no owning hero, enemies always. Every hit can roll a critical bonus and posts a
 * reusable damage event. Level pause and resume events pause and resume the blast particles.
 */
using UnityEngine;
using System.Collections;
using System;

public class CBlast : MonoBehaviour
{
    public BLAST_TYPE type;
	public static bool		bPause;
	public enum BLAST_STATE
    {
        ST_NULL,
        ST_PLAY,
        ST_EXPLODE
    }

    public enum BLAST_TYPE
    {
        TYPE_BOMB_EXPLOSION,
        TYPE_MAX
    }

    GameObject      _goOwner;
    CHero           _CHeroOwner;
	int				_iDamage;
	float			_fDamageRadio;
	float			_fDuration;
	float           _fCriticalDamageMin;
    float           _fCriticalDamageMax;
    float           _fCriticalChance;
	BLAST_STATE		_state;

    SphereCollider BlastCollider;
    CEventHeroReceiveDamage _hEventHeroReceiveDamage;
    CEventEnemyReceiveDamage _hEventEnemyReceiveDamage;
    CEventManager _eventManager;
    CLevelManager LevelManager;

    public ParticleSystem BlastPS;


	void Awake()
    {
        // The two event objects are created once and reused for every hit, so each hit overwrites
        // the fields set by the previous one.
        _eventManager = CGameManager.instanceEventManager();
        _hEventHeroReceiveDamage = new CEventHeroReceiveDamage();
        _hEventEnemyReceiveDamage = new CEventEnemyReceiveDamage();
        LevelManager = CGameManager.instanceLevelManager();
        LevelManager.LevelStateChanged += LevelStateChanged;
        BlastCollider = GetComponent<SphereCollider>();
    }

	public void spawn(BLAST_TYPE blastType, GameObject goOwner, Vector3 vPos, Vector3 vDir, int iDamage, float fDamageRadio, float fDuration, float fCriticalDamageMin, float fCriticalDamageMax, float fCriticalChance, bool bCauseDamage)
    {
        // The object is activated before the explode state is set, because Unity cannot start a
        // coroutine on an inactive GameObject.
        setState(BLAST_STATE.ST_PLAY);
        type = blastType;
        setOwner(goOwner);
        setConfig(iDamage, fDamageRadio, fDuration, fCriticalDamageMin, fCriticalDamageMax, fCriticalChance, bCauseDamage);
        // This reads the radius that setConfig has just stored, so configuration must come before
        // sizing the trigger.
        BlastCollider.radius = _fDamageRadio;
        BlastCollider.enabled = true;
        this.transform.position = vPos;
        setState(BLAST_STATE.ST_EXPLODE);
	}

    public void setOwner(GameObject goOwner)
    {
        _goOwner = goOwner;
        // goOwner must not be null. If the owner has no CHero, _CHeroOwner is null and the blast
        // damages heroes of every team.
        _CHeroOwner = goOwner.GetComponent<CHero>();
    }
    
    void OnTriggerEnter(Collider collider1)
    {
        _testCollision(collider1);
    }

    void _testCollision(Collider collider1)
    {
        IDamageable Receiver = collider1.GetComponent<IDamageable>();
        if (Receiver is CHero)
        {
            CHero Target = (CHero)Receiver;
            // For example, an owner on team 1 damages a team-2 hero but never a team-1 hero.
            if (_CHeroOwner == null || Target.getTeam() != _CHeroOwner.getTeam())
            {
                int iDamage = _iDamage;
                // Critical roll: with _iDamage 100, chance 0.25 and a multiplier range of 0.5 to
                // 1.0, a roll of 0.1 crits and a multiplier of 0.8 gives 100 + 80 = 180. A chance
                // of 0 never crits.
                if (UnityEngine.Random.value < _fCriticalChance)
                {
                    // The cast truncates toward zero, so a bonus of 7.9 adds 7.
                    iDamage += (int)(_iDamage * UnityEngine.Random.Range(_fCriticalDamageMin, _fCriticalDamageMax));
                    _hEventHeroReceiveDamage.bCriticalDamage = true;
                }
                else
                {
                    _hEventHeroReceiveDamage.bCriticalDamage = false;
                }
                _hEventHeroReceiveDamage.fTime = Time.time;
                _hEventHeroReceiveDamage.goOwner = _goOwner;
                _hEventHeroReceiveDamage.iDamage = iDamage;
                _hEventHeroReceiveDamage.goHero = collider1.gameObject;
                // The event is posted before the damage is applied, with the damage already
                // including any critical bonus.
                _eventManager.newEvent(_hEventHeroReceiveDamage, true);
                Receiver.CauseDamage(iDamage, _CHeroOwner);
            }
        }
        else if (Receiver is CEnemy )
        {
            int iDamage = _iDamage;
            if (UnityEngine.Random.value < _fCriticalChance)
            {
                iDamage += (int)(_iDamage * UnityEngine.Random.Range(_fCriticalDamageMin, _fCriticalDamageMax));
                _hEventEnemyReceiveDamage.bCriticalDamage = true;
            }
            else
            {
                _hEventEnemyReceiveDamage.bCriticalDamage = false;
            }
            CEnemy cEnemy = (CEnemy)(Receiver);
            // CauseDamage always runs first, so the enemy takes damage even without a hero owner.
            // The kill is credited only when the call returns true and an owning hero exists.
            if (Receiver.CauseDamage(iDamage, _CHeroOwner) && _CHeroOwner)
            {
                CGameManager.instanceHeroManager().addEnemyKilled(_CHeroOwner.identifier, 1, cEnemy.EnemyTransform, cEnemy.iMaxLife, cEnemy.getType());
            }
            _hEventEnemyReceiveDamage.iDamage = iDamage;
            _hEventEnemyReceiveDamage.goEnemy = cEnemy.gameObject;
            _eventManager.newEvent(_hEventEnemyReceiveDamage, true);
            if (type != BLAST_TYPE.TYPE_BOMB_EXPLOSION)
            {
                _hEventEnemyReceiveDamage.goHero = _goOwner;
            }
        }
    }

    IEnumerator explodeBomb()
    {
        BlastPS.Play();
        // The trigger stays enabled for _fDuration seconds, and hits can land only during that
        // window.
        yield return new WaitForSeconds(_fDuration);
        BlastCollider.enabled = false;
        // After the trigger is disabled, the coroutine waits out the particle duration plus its
        // start delay before deactivating the object.
        yield return new WaitForSeconds(BlastPS.duration + BlastPS.startDelay);
        setState(BLAST_STATE.ST_NULL);
    }

	void setState(BLAST_STATE state)
	{
		_state = state;
		switch(state)
		{
		case BLAST_STATE.ST_EXPLODE:
            StartCoroutine(explodeBomb());
			break;

		case BLAST_STATE.ST_NULL:
			gameObject.SetActive(false);
			break;
		
		case BLAST_STATE.ST_PLAY:
			gameObject.SetActive(true);
			break;
		}
	}

	public BLAST_STATE getState()
	{
		return _state;
	}

	/// <summary>
	/// Stores the values only. The collider radius is applied by spawn, not here.
	/// </summary>
	public void setConfig(int iDamage, float fDamageRadio, float fDuration, float fCriticalDamageMin, float fCriticalDamageMax, float fCriticalChance, bool bCauseDamage)
	{
		_iDamage = iDamage;	
		_fDamageRadio = fDamageRadio;
        _fDuration = fDuration;
		_fCriticalDamageMin = fCriticalDamageMin;
		_fCriticalDamageMax = fCriticalDamageMax;
        _fCriticalChance = fCriticalChance;
	}
    /// <summary>
    /// Only pause and resume are handled. The isPlaying and isPaused checks keep a finished or
    /// stopped effect from being restarted on resume.
    /// </summary>
    void LevelStateChanged(CLevelManager.STATES State)
    {
        switch (State)
        {
            case CLevelManager.STATES.STATE_PAUSE:
                if (BlastPS.isPlaying )
                {
                    BlastPS.Pause();
                }
                break;

            case CLevelManager.STATES.STATE_RESUME:
                if (BlastPS.isPaused )
                {
                    BlastPS.Play();
                }
                break;
        }
    }
}
