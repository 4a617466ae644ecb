/*
 * Runs one spider enemy each frame: Update pauses, ticks status and burn timers, picks a target
 * from the level manager, and then, once the target is within fIADistance, hands control to the
 * behavior object for the current state. setConfig creates behavior and attack and sets health, so
 * it has to run before that state dispatch can work. An attack runs in steps: makeAttack stops
 * navigation and enters ST_ATTACK1, activeAttack sets bAttack after timeFirstStop, LogicCharge
 * moves the body along a sine hop with the nav agent off, and returnCharge brings back navigation
 * and walking. setState runs the entry actions for each state, and death goes through ST_EXPLODE,
 * ST_FADEOUT and ST_RELEASE, where a reward may drop and the object is deactivated.
 */
using UnityEngine;
using System.Collections;

public class CEnemyGenericSpider : CEnemy {

	//--------------------------------------------------
	private const float		_fRadiusShootAttack = 10.0f;
	/// <summary>
	/// Compared with the square of a difference of two Atan2 results in radians, not with an angle
	/// in degrees.
	/// </summary>
	private const float		_fAngleMax			= 180;

	[Header("Enemy Generic Spider")]
	public float		fIADistance			= 0;
	/// <summary>
	/// When set, the next Update asks levelManager.getTarget for a new target; changeTarget and
	/// reset set it.
	/// </summary>
	private bool        bFindTarget;

	[System.NonSerialized]
	public CBehavior	behavior				= null;
	[System.NonSerialized]
	public CAttack		attack					= null;
	[System.NonSerialized]
	public float		scaleIndex;
	[System.NonSerialized]
	public float		scaleIndexB;
	[System.NonSerialized]
	public float		fNextAttackTime			= 0.0f;

	private CEnemyManager.ENEMY_TYPE _type;
	[System.NonSerialized]
	public CEventManager eventManager           = null;
	[System.NonSerialized]
	public CLevelManager.STRENEMYCONFIG strEnemyConfig;
	
	[System.NonSerialized]
	public CEventHeroReceiveDamage 	hEventHeroReceiveDamage = null;

	[System.NonSerialized]
	public CSpawnZone				hZone = null;
	
	/// <summary>
	/// Shot cooldown: Update counts it down outside the dying, spawning and run-away states, and
	/// shoot reloads it from strEnemyConfig.fBetweenShots.
	/// </summary>
	private 	float 					_fTimeBetweenShots;
	private 	Vector3 				_vTarget;
	
	public 		GameObject 				_goBullet				= null;
    /// <summary>
    /// Pool of ten bullets made in Awake from _goBullet; shoot reuses the first inactive one
    /// instead of instantiating.
    /// </summary>
    private     GameObject[]            _goBullets              = new GameObject[10];

    /// <summary>
    /// Holds the localScale from Awake; reset restores it because each spawn adds random growth to
    /// the current scale.
    /// </summary>
    private     Vector3                 _initialTransform;
    private     CItemManager            _hItemManager;

    private     CGameManager            _gameManager;

    [SerializeField]
    private     bool                    _charging = false;
    /// <summary>
    /// When true, the next LogicCharge records the start and end points of a new leap; reset,
    /// makeAttack and makeStayAttack set it.
    /// </summary>
    private     bool                    _first;
    private     bool                    _canCharge = true;
    private float _startTime;

    private     Vector3                 _position;
    /// <summary>
    /// Leap end point, distanceJump units from the start along the line to the target.
    /// </summary>
    private     Vector3                 _targetpos;
    public      float radiusExplosion;
    public      float chargeTime;

    [SerializeField]
    private     GameObject              _targetAux;

    public      float distanceJump;

    /// <summary>
    /// Gates LogicCharge; makeAttack clears it and activeAttack sets it after timeFirstStop
    /// seconds.
    /// </summary>
    private     bool bAttack = false;
    public      float timeFirstStop;
    public      float hopHeight;
    public      float AttackRadius;
    private     NavMeshAgent _navAgent;

    public      CSpiderDecoTrigger decoTrigger;
    /// <summary>
    /// Returns the value Update copies from decoTrigger.canCharge() on each unpaused frame.
    /// </summary>
    public bool canCharge()
    {
        return _canCharge;
    }

    private int _iNavWaypoint;
    /// <summary>
    /// Random waypoint index, 1 to 4, picked on ST_BORN_TO_KILL.
    /// </summary>
    public int iNavWaypoint()
    {
        return _iNavWaypoint;
    }

    private bool _bHeroIsTarget;
    /// <summary>
    /// True when the last measured target distance was under 18, as Update decides each frame.
    /// </summary>
    public bool bHeroIsTarget()
    {
        return _bHeroIsTarget;
    }

    //--------------------------------------------------
    protected override void Awake ()
	{
		// Base initialisation comes first; the lines below read EnemyTransform, fireEffect and
		// other inherited members.
		base.Awake ();
		timeBurn = ratioSecsBurn;
		eventManager = CGameManager.instanceEventManager ();
        _hItemManager = CGameManager.instanceItemManager();
		hEventHeroReceiveDamage = new CEventHeroReceiveDamage();

        _navAgent = GetComponent<NavMeshAgent>();
        _gameManager = GameObject.Find("Managers").GetComponent<CGameManager>();

        // Each pooled bullet is created at the enemy's position and deactivated, so shoot sees it
        // as free.
        for (int i = 0; i < _goBullets.Length; ++i) {
			_goBullets[i] = (GameObject)Instantiate(_goBullet, EnemyTransform.position, Quaternion.Euler(Vector3.zero));
			_goBullets[i].SetActive(false);
		}
		// TYPE_MAX and ST_NULL mark an enemy that has not yet been typed or put in a state.
		_type = CEnemyManager.ENEMY_TYPE.TYPE_MAX;
		_state = CEnemyManager.ENEMY_STATE.ST_NULL;
		// One slot per STATUS_EFFECT value, indexed by casting the enum to int.
		this._statusEffect = new CStatusEfectManager.STRSTATUSEFFECT[(int) CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_MAX];
		// Default fire particle size and lifetime; ST_FADEOUT shrinks them and ST_RELEASE puts
		// them back to these values.
		this.fireEffect.GetComponent<ParticleSystem>().startSize = 7f;
		this.fireEffect.GetComponent<ParticleSystem>().startLifetime = LifeMultiplierByNumberOfPlayers;
        _initialTransform = EnemyTransform.localScale;
        bFindTarget = true;
        _bLightened = false;
	}
	//--------------------------------------------------
	public override void reset ()
	{
		base.reset ();
        // Undoes the random spawn growth so scale does not build up when a pooled enemy is reused.
        EnemyTransform.localScale = _initialTransform;
        _type = CEnemyManager.ENEMY_TYPE.TYPE_MAX;
		_state = CEnemyManager.ENEMY_STATE.ST_NULL;
        bFindTarget = true;
		EnableCollider(true);
        _first = true;
    }

    //--------------------------------------------------
    protected void _preUpdate ()
	{
		// Runs before the main Update logic: it moves dying states forward and handles status
		// effects for the others.
		switch(_state)
		{
		case CEnemyManager.ENEMY_STATE.ST_EXPLODE:
			// If a DeadB clip exists, it waits until neither DeadA nor DeadB is playing; otherwise
			// it waits only on DeadA.
			if ((AnimationComponent["DeadB"] &&
			    !AnimationComponent.IsPlaying ("DeadB") && !AnimationComponent.IsPlaying ("DeadA")) ||
			    (!AnimationComponent["DeadB"]  &&
			    !AnimationComponent.IsPlaying("DeadA")))	// check is finished
			{
				setState(CEnemyManager.ENEMY_STATE.ST_FADEOUT);
			}
			break;
		case CEnemyManager.ENEMY_STATE.ST_FADEOUT:
			if (this.fireEffect.activeSelf)
			{
				// Shrinks the fire along with the body while it fades.
				this.fireEffect.GetComponent<ParticleSystem>().startSize -= Time.deltaTime * 15f;
				this.fireEffect.GetComponent<ParticleSystem>().startLifetime -= Time.deltaTime * 25f;
			}
			EnemyRenderer.material.SetFloat(ShaderOpacityNameID, FadeOutShaderOpacity);
			if (ShadowRenderer != null)
			{
                ShadowRenderer.material.SetFloat(ShaderOpacityNameID, FadeOutShaderOpacity);
            }
			// Opacity starts at 1 in setState and drops 2 per second, so reaching -1 and
			// ST_RELEASE takes about one second.
			FadeOutShaderOpacity -= Time.deltaTime * 2f;
			if( FadeOutShaderOpacity <= -1)
			{
				setState(CEnemyManager.ENEMY_STATE.ST_RELEASE); 
			}
			break;
		default:

			// Every effect timer drops each frame, active or not, so unused ones go below zero,
			// which isStatusEffectActivate reads as inactive.
			for(int iStatusEffect = 0; iStatusEffect < (int) CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_MAX; iStatusEffect++) {
					_statusEffect[iStatusEffect].fCurrentTime -= Time.deltaTime;
			}
			
			// While freeze time remains, the break skips the flame check and ResumeAnimations, so
			// animations stay stopped.
			if(_bFrozen)
			{
				if(_statusEffect[(int) CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE].fCurrentTime <= 0 )
				{
					defreeze();
				}
				else
				{
					break;
				}
			}

			// Flames that are still burning also skip ResumeAnimations; an expired flame effect is
			// removed first.
			if(_binFlames)
			{
				if(_statusEffect[(int) CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER].fCurrentTime <= 0 )
				{
					deflame();
				}
				else
				{
					break;
				}
			}

			ResumeAnimations();
			break;
		}
	}
	//--------------------------------------------------
	protected override void Update ()
	{
		// A paused enemy skips everything, including the timers, so no cooldown or burn progresses
		// during pause.
		if(_bPause)
		{
			return;	
		}
			base.Update ();
			_preUpdate ();
        _canCharge = decoTrigger.canCharge();
        if (_binFlames)
		{
			// Burn damage comes once a second: timeBurn counts down, and after it goes below 0 it
			// is reset to 1 and damageBurn is applied; a true CauseDamage result credits the kill
			// to FlamesCausedByHeroIndex.
			if(timeBurn < 0.0f)
			{
				timeBurn = 1.0f;
	
				if(CauseDamage(this.damageBurn, this))
				{
					heroManager.addEnemyKilled(FlamesCausedByHeroIndex, 1, EnemyTransform, this._iMaxLife, _type);
				}
			}
			else
			{
				timeBurn -= Time.deltaTime;
			}
		}
		else
		{
			// Kept at 1 while not burning, so the first burn tick comes about one second after
			// ignition.
			timeBurn = 1.0f;	
		}

        // During a leap, the attack fires once within AttackRadius + 2 of _targetAux; for example,
        // an AttackRadius of 3 fires inside 5 units.
        if(_charging)
        {
            float dist = Vector3.Distance(_targetAux.transform.position, EnemyTransform.position);
            if(dist <= (AttackRadius + 2.0f))
            {
                attack.makeAttack(_targetAux, (AttackRadius + 2.0f));
                _charging = false;
            }
        }

        if (_state != CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL && _state != CEnemyManager.ENEMY_STATE.ST_RELEASE &&
			_state != CEnemyManager.ENEMY_STATE.ST_EXPLODE && _state != CEnemyManager.ENEMY_STATE.ST_FADEOUT &&
			_state != CEnemyManager.ENEMY_STATE.ST_RUNAWAY) {
			_fTimeBetweenShots -= Time.deltaTime;
		}

		// Gets a new target when there is none, when a retarget is flagged, or when the current
		// one is inactive in the hierarchy.
		if (goTarget == null || bFindTarget || (goTarget != null && !goTarget.activeInHierarchy))
		{
			goTarget = levelManager.getTarget(false, false, EnemyTransform.position);
			if(goTarget != null)
			{
				TargetTransform = goTarget.transform;
			}
			bFindTarget = false;
		}
		
		if(goTarget)
        {
			CheckDistanceTimer += Time.deltaTime;
			// Distances are measured every 0.15 seconds; changeTarget sets bFindTarget, so the
			// next frame asks for a target again at the same rate.
			if (CheckDistanceTimer > 0.15)
            {
				changeTarget();
				TargetDistance = Vector3.Distance(TargetTransform.position, EnemyTransform.position);
                // distanceToHeroes is filled by player index for each player from getNumPlayers.
                for (int i = 0; i < heroManager.getNumPlayers(); i++)
                {
                    distanceToHeroes[i] = Vector3.Distance(heroManager.getHero(i).gameObject.transform.position, EnemyTransform.position);
                }
                CheckDistanceTimer = 0;
			}
		}

        if (TargetDistance < 18) {
            _bHeroIsTarget = true;
        } else {
            _bHeroIsTarget = false;
        }

        // State logic runs only with a target inside fIADistance; further away, the enemy keeps
        // its state without behavior updates.
        if (goTarget && TargetDistance <= fIADistance) {
			behavior.initUpdate ();
			switch(_state)
			{
			case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:
				if(!_bPause)
				{
					behavior.updateBornToKill ();
				}
				break;
			case CEnemyManager.ENEMY_STATE.ST_CHASE:
				if(!_bFrozen && !_bPause)
				{
					behavior.updateChase(goTarget);
				}
				// Checked after the chase update, so death found here moves the enemy to
				// ST_EXPLODE on the same frame.
				if(Health <= 0)
				{
					setState(CEnemyManager.ENEMY_STATE.ST_EXPLODE);
				}
				break;
			case CEnemyManager.ENEMY_STATE.ST_WALK: // Walk is default behavior
				if(!_bFrozen && !_bPause)
				{
					behavior.updateWalk(goTarget);
				}
				break;
			case CEnemyManager.ENEMY_STATE.ST_LAUGH:
				if(!_bFrozen && !_bPause)
				{
					behavior.updateIdle(goTarget);
				}
				break;
            // ST_ATTACK1 is the leap started by makeAttack; LogicCharge does nothing until bAttack
            // is set.
            case CEnemyManager.ENEMY_STATE.ST_ATTACK1:
                if (Health <= 0)
                {
                    setState(CEnemyManager.ENEMY_STATE.ST_EXPLODE);
                }
                if (!_bFrozen && !_bPause)
                {
                    LogicCharge();
                }
                break;
            case CEnemyManager.ENEMY_STATE.ST_ATTACK2:
            case CEnemyManager.ENEMY_STATE.ST_ATTACK3:
                if (Health <= 0)
                {
                    setState(CEnemyManager.ENEMY_STATE.ST_EXPLODE);
                }
                if (!_bFrozen && !_bPause)
                {
                    // The stay attack calls attack.makeAttack on every unpaused, unfrozen frame
                    // with AttackRadius.
                    behavior.updateAttack2(goTarget);
                    attack.makeAttack(goTarget, AttackRadius);
                }
                break;
            }
		}
	}

    private void LogicCharge()
    {
        if (bAttack)
        {
            // Start point, end point and start time are captured once per attack, on the first
            // frame after bAttack is set.
            if (_first)
            {
                _charging = true;
                _position = EnemyTransform.position;
                Vector3 norm = TargetTransform.position - EnemyTransform.position;
                float leng = norm.magnitude;
                Vector3 unit = norm / leng;
                _targetpos = EnemyTransform.position + (unit * distanceJump);
                _startTime = Time.time;
                _first = false;

            }

            if (goTarget != null)
            {
                // distCover is elapsed seconds, so fracJourney goes from 0 to 1 over chargeTime
                // seconds; with a chargeTime of 0.5, at 0.25 s it is 0.5 and the hop is at
                // hopHeight, since sin(π/2) = 1.
                float distCover = (Time.time - _startTime);
                float fracJourney = distCover / chargeTime;
                float height = (Mathf.Sin(Mathf.PI * fracJourney) * hopHeight);
                // Past the end, the sine turns negative and the start point's y is used as the
                // vertical offset instead.
                if (height < 0)
                {
                    height = _position.y;
                }



                // The nav agent is disabled during the hop so it does not also drive the transform
                // while the Rigidbody is moved.
                _navAgent.enabled = false;



                // Vector3.Lerp clamps its factor to 0..1, so the horizontal position stays at
                // _targetpos once fracJourney passes 1.
                GetComponent<Rigidbody>().MovePosition(Vector3.Lerp(_position, _targetpos, fracJourney) + Vector3.up * height);

                // When the arc ends, returnCharge puts the enemy back on navigation.
                if (fracJourney >= 1)
                {
                    StartCoroutine(returnCharge(0f));
                }
            }
        }
    }

    /// <summary>
    /// Stays in place and loops Attack1 (ST_ATTACK2) instead of leaping; bAttack is cleared so no
    /// leap logic runs.
    /// </summary>
    public void makeStayAttack(GameObject target) {
        _targetAux = target;
        _first = true;
        bAttack = false;
        behavior.StopNavigation();
        setState(CEnemyManager.ENEMY_STATE.ST_ATTACK2);
    }

    private IEnumerator returnCharge(float waitTime)
    {
        // A wait of 0 seconds still yields, so the restore happens on a later frame.
        yield return new WaitForSeconds(waitTime);

        // Turns the agent back on after the hop and the collider that ST_ATTACK1 turned off.
        _navAgent.enabled = true;
        EnableCollider(true);

        // A dead enemy goes to ST_EXPLODE; a living one walks again only if it is not frozen or
        // paused.
        if (Health <= 0)
        {
            setState(CEnemyManager.ENEMY_STATE.ST_EXPLODE);
        }
        else if (!_bFrozen && !_bPause)
        {
            behavior.ResumeNavigation();
            setState(CEnemyManager.ENEMY_STATE.ST_WALK);
        }

        _charging = false;
    }

    /// <summary>
    /// Starts a leap: it stops navigation, enters ST_ATTACK1 with the collider off, and lets
    /// activeAttack set bAttack after timeFirstStop.
    /// </summary>
    public void makeAttack(GameObject target) {
        _targetAux = target;
        _first = true;
        bAttack = false;
        behavior.StopNavigation();
        setState(CEnemyManager.ENEMY_STATE.ST_ATTACK1);
        StartCoroutine(activeAttack(timeFirstStop));
    }

	private IEnumerator activeAttack(float timeFirstStop)
	{
        // Attack1 plays during the wind-up before the leap is allowed.
        playAnimation("Attack1", 0.0f, 1.0f);
        yield return new WaitForSeconds(timeFirstStop);
        bAttack = true;
    }

	//-----------------------------
	public override void setState (CEnemyManager.ENEMY_STATE state)
	{
		// The state is stored before the entry actions, so setState calls from inside them
		// overwrite it.
		_state = state;
		switch (_state)
		{
		case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:
                behavior.EnableNavAgent();
                // The int Random.Range excludes its maximum, giving 1 to 4.
                _iNavWaypoint = UnityEngine.Random.Range(1, 5);
                decoTrigger.decorationCount = 0;
              // The float range is inclusive and added to every axis: from scale 1 with a range of
              // 0.2 to 0.5, the result is uniform between 1.2 and 1.5.
              float _spawnScale = UnityEngine.Random.Range(scaleIndex, scaleIndexB);
				EnemyTransform.localScale = new Vector3(EnemyTransform.localScale.x + _spawnScale, EnemyTransform.localScale.y + _spawnScale, EnemyTransform.localScale.z + _spawnScale);
				OnBornToKill (true);
				playAnimation("Spawn", 0.0f, 1.0f);
			break;
					
		case CEnemyManager.ENEMY_STATE.ST_ATTACK1:
                // The collider stays off through the leap until returnCharge turns it back on.
                EnableCollider(false);			
                break;
			
		case CEnemyManager.ENEMY_STATE.ST_ATTACK2:
		case CEnemyManager.ENEMY_STATE.ST_ATTACK3:
			AnimationComponent["Attack1"].wrapMode = WrapMode.Loop;
			playAnimation("Attack1", 0.0f, 1.0f);
			break;

		case CEnemyManager.ENEMY_STATE.ST_EXPLODE:
			// Chooses one of three death clips with equal odds, using 0 to 2.
			int deathIndex = UnityEngine.Random.Range(0, 3);
			switch (deathIndex)
			{
			case 0:
				playAnimation("DeadA", 0.0f, 1.0f);
				break;
			case 1:
				playAnimation("DeadB", 0.0f, 1.0f);
				break;
			case 2:
				playAnimation("DeadC", 0.0f, 1.0f);
				break;
			}
			PlayEnemySound(EnemyDeathAC);
            EnableCollider(false);
            // Turned back on, as a leap may have left it disabled, before StopNavigation is
            // called.
            _navAgent.enabled = true;
			behavior.StopNavigation();
			CUtil.playParticles(this.goDeathParticlesInstance, EnemyTransform.position);
			break;

		case CEnemyManager.ENEMY_STATE.ST_CHASE:
			EnableCollider(true);
			break;
			
		case CEnemyManager.ENEMY_STATE.ST_WALK:
			EnableCollider(true);
			// Within 3 units the walk is always Walk; further away it is Walk alone if there is no
			// WalkB clip, otherwise Walk or WalkB at random.
			if(TargetDistance <= 3.0f)
			{
				AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
				playAnimation("Walk", 0.0f, 1.0f);
			}
			else if (!AnimationComponent["WalkB"]) // no walk B
			{
				AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
				playAnimation("Walk", 0.0f, 1.0f);
			}
			else	// choose random walk A or B
			{
				int walkIndex = UnityEngine.Random.Range(0, 2);
				if (walkIndex == 0)
				{
					AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
					playAnimation("Walk", 0.0f, 1.0f);
				}
				else
				{
					AnimationComponent["WalkB"].wrapMode = WrapMode.Loop;
					playAnimation("WalkB", 0.0f, 1.0f);
				}
			}
			break;
			
		case CEnemyManager.ENEMY_STATE.ST_LAUGH:
			EnableCollider(true);
			playAnimation("Idle", 0.0f, 1.0f);
			break;
			
		case CEnemyManager.ENEMY_STATE.ST_FADEOUT:
			// change material
			EnemyRenderer.material.shader = FadeOutShader;
			FadeOutShaderOpacity = 1.0f;
			break;
			
		case CEnemyManager.ENEMY_STATE.ST_RELEASE:
			
			// flames
			if(_binFlames)
			{
			  // Puts back the fire size and lifetime that the fadeout shrank before the flame is
			  // removed.
			  this.fireEffect.GetComponent<ParticleSystem>().startSize = 7f;
			  this.fireEffect.GetComponent<ParticleSystem>().startLifetime = LifeMultiplierByNumberOfPlayers;
              deflame();
			}
			
			// ice
			if(_bFrozen)
			{
				defreeze();
			}
			
			// notify zone I am out
			if(hZone)
			{
				// Tells the spawn zone which type left.
				hZone.enemyDead(_type);
			}
                    CLevelManager.STRREWARDCONFIG[] rewardConf = levelManager.getRewardConf();
			// Rewards
			float fDropRatio = UnityEngine.Random.Range(0.0f, 99.0f);
            
			if(fDropRatio < rewardConf[(int)CItemManager.REWARD_TYPE.TYPE_COIN].fChance)
			{
				if(fDropRatio < rewardConf[(int)CItemManager.REWARD_TYPE.TYPE_AMMO].fChance)
				{
					if(UnityEngine.Random.Range(0, 2) == 0)
                        _hItemManager.respawnReward(CItemManager.REWARD_TYPE.TYPE_COIN, rewardConf[(int)CItemManager.REWARD_TYPE.TYPE_COIN], this.EnemyTransform.position);
				}
				else
				{
                    _hItemManager.respawnReward(CItemManager.REWARD_TYPE.TYPE_COIN, rewardConf[(int)CItemManager.REWARD_TYPE.TYPE_COIN], this.EnemyTransform.position);
				}
			}
			// Deactivated for reuse; the next spawn is expected to go through reset.
			this.gameObject.SetActive(false);
			break;
				
		case CEnemyManager.ENEMY_STATE.ST_RUNAWAY:
			if(!_bFrozen && !_bPause)
			{
				if(!AnimationComponent.IsPlaying("Walk"))
				{
					AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
					playAnimation("Walk", 0.0f, 1.0f);
				}
				// Flees to a point chosen by getRunAwayTargetPos with _fRadiusShootAttack.
				behavior.SetRunAwayTarget (getRunAwayTargetPos (_fRadiusShootAttack));
			}
			break;
		}
	}
	//--------------------------------------------------
	public override bool isAlive ()
	{
		// Alive means positive health and a state other than the dying ones or the enum's zero
		// value.
		return (Health > 0) && (_state != CEnemyManager.ENEMY_STATE.ST_EXPLODE) && (_state != 0) && (_state != CEnemyManager.ENEMY_STATE.ST_RELEASE) &&
				(_state != CEnemyManager.ENEMY_STATE.ST_FADEOUT);
	}
	
	//--------------------------------------------------
	public override CEnemyManager.ENEMY_STATE getState()
	{
		return _state;
	}
	
	//--------------------------------------------------
	public override CEnemyManager.ENEMY_TYPE getType()
	{
		return _type;
	}
	
	//--------------------------------------------------
	public override void setType (CEnemyManager.ENEMY_TYPE type)
	{
		_type = type;
	}
	
	//--------------------------------------------------
	public override void setConfig(CLevelManager.STRENEMYCONFIG strConf)
	{
		strEnemyConfig = strConf;
        // Survival single player scales life by the match's survival factor, and mode 0 scales it
        // by difficulty 0, 1 or 2 as ×1, ×1.4 or ×2; other cases keep the previous _iMaxLife.
        if (_gameManager.getMode() == CGameManager.MODES.MODE_SURVIVAL_SP)
        {
            _iMaxLife = Health = (int)(strEnemyConfig.iLife * matchConfiguration.currentSurvivalFactorForEnemies);
        } else
        {
            if (_gameManager.getMode() == 0)
            {
                if (_hProfile.getDifficulty(false) == 0)
                {
                    _iMaxLife = Health = strEnemyConfig.iLife;
                }
                else if (_hProfile.getDifficulty(false) == 1)
                {
                    _iMaxLife = Health = (int)(strEnemyConfig.iLife * 1.4f);
                }
                else if (_hProfile.getDifficulty(false) == 2)
                {
                    _iMaxLife = Health = (int)(strEnemyConfig.iLife * 2f);
                }
            }
           
        }
        // Each extra player adds LifeMultiplierByNumberOfPlayers times base life: base 100, three
        // players and 0.5 give 100 + (2 × 0.5) × 100 = 200, with the cast truncating.
        _iMaxLife = Health = _iMaxLife + (int)(((matchConfiguration.getNumPlayers() - 1) * LifeMultiplierByNumberOfPlayers) * _iMaxLife);
		iMaxLife = _iMaxLife;
		_fTimeBetweenShots = strEnemyConfig.fBetweenShots;
		scaleIndex = strEnemyConfig.fScaleIndex;
        scaleIndexB = strEnemyConfig.fScaleIndexB;
        // The behavior is created on the first config and only respawned after that, so later
        // configs do not replace its node.
        if (behavior == null) {
			behavior = CBehaviorFactory.createBehavior (this, strEnemyConfig.behaviorNode);
		} else {
			behavior.Respawn ();
		}
		if (attack == null) {
			// Created once, using getType, so the type has to be set before the first setConfig or
			// TYPE_MAX is passed.
			this.attack = CAttackFactory.createAttack (this, this.getType(), strEnemyConfig.behaviorNode);
		}
	}
	//--------------------------------------------------
	protected override void freeze()
	{
		base.freeze();
		// The agent stays off while frozen; defreeze turns it back on.
		behavior.DisableNavigationAgent();
	}
	
	//--------------------------------------------------
	protected override void defreeze()
	{
		base.defreeze();
        behavior.EnableNavAgent();
    }

	//--------------------------------------------------
	public override bool isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT statusEffect)
	{
		// Only a negative timer counts as inactive, so exactly 0 still reads as active.
		if(_statusEffect[(int) statusEffect].fCurrentTime < 0)
		{
			return false;
		}
		return true;
	}
	
	//--------------------------------------------------
	protected override void LevelStateChanged(CLevelManager.STATES State)
	{
		switch(State)
		{
		case CLevelManager.STATES.STATE_PAUSE:
			// Pause and resume apply only to living enemies; dying ones keep fading.
			if(isAlive())
			{
				this.pause();
			}
			break;
		case CLevelManager.STATES.STATE_RESUME:
			if(isAlive())
			{
				this.resume();
			}
			break;
		case CLevelManager.STATES.STATE_GAME:
			// Clears _bPauseWave on returning to play; STATE_COMPLETE_MISSION sets it.
			_bPauseWave = false;
			break;
		case CLevelManager.STATES.STATE_COMPLETE_MISSION:
			_bPauseWave = true;
			break;
		default:
			break;
		}
	}
	
	//--------------------------------------------------
	public override void pause ()
	{
		base.pause();
		behavior.StopNavigation ();
	}
	
	//--------------------------------------------------
	public override void resume ()
	{
		
		base.resume();
		// A frozen enemy stays stopped on resume; defreeze restarts its agent later.
		if(!_bFrozen)
		{
			behavior.ResumeNavigation ();
		}
	}

	//--------------------------------------------------
	public override void setZone (CSpawnZone pZone)
	{
		hZone = pZone;
	}
	
	//--------------------------------------------------
	private void _updateShoot ()
	{
		// shoot
        if (goTarget!= null && TargetDistance >=  _fRadiusShootAttack && _fTimeBetweenShots <= 0)
        {
            float _fDistX = TargetTransform.position.x - EnemyTransform.position.x;
			float _fDistZ = TargetTransform.position.z - EnemyTransform.position.z;
			float _fAngle = Mathf.Atan2(EnemyTransform.forward.z, EnemyTransform.forward.x) - Mathf.Atan2(_fDistZ, _fDistX);
			if(_fAngle*_fAngle < _fAngleMax)
			{
				_vTarget = TargetTransform.position - EnemyTransform.position;
				_vTarget.y = 0;
				_vTarget.Normalize();
				
				if (!shoot(EnemyTransform.position, _vTarget))
				{
				}
			}
		}
    }
	
	//--------------------------------------------------
	public bool shoot (Vector3 vPosition, Vector3 vDir)
	{
		// Activates the first inactive pooled bullet one unit above the enemy; if all ten are
		// active, none fires, but the cooldown still resets and true is returned.
		for (int i = 0; i < _goBullets.Length; ++i) {
			if(!_goBullets[i].activeInHierarchy) // if the bullet is not active
			{
				_goBullets[i].transform.position = CUtil.setVectorYValue(EnemyTransform.position, EnemyTransform.position.y + 1f);
				_goBullets [i].SetActive (true);
				break;
			}
		}

		_fTimeBetweenShots = strEnemyConfig.fBetweenShots;
		return true;
	}
	
	//--------------------------------------------------
    public override void changeTarget()
    {
		// The retarget is deferred: Update calls getTarget on its next run.
		bFindTarget = true;
	}
}
