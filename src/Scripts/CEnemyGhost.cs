/*
 * Runs a ghost enemy through a per-frame state machine. Update does nothing while paused.
 * Otherwise it runs _preUpdate for the death and fade-out steps and the status timers, applies
 * burn damage, picks a target and refreshes distances every quarter second. It then calls a
 * per-state handler only while the target is within fIADistance. setConfig must run before those
 * handlers, since it sets health and reads the speeds, radii and timings from the behavior XML
 * node. The ghost walks arcs around a pivot, chases the target and lunges into an attack. setState
 * runs each state's entry actions: animations, sounds, trails and coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;
using ProgressBar;
using ControllerTypes;

public class CEnemyGhost : CEnemy
{
    [Header("Enemy Ghost")]
    public int sacredDamage = 50;
    public float attackMinDistance = 10;
    public bool bFindTarget;
    public float fMass;
    /// <summary>
    /// Awake sets this to 150; the state handlers run only while the target is no farther than
    /// this, so outside it the ghost stops advancing its timers and states.
    /// </summary>
    public float fIADistance;
    /// <summary>
    /// Half-width of the random spread around the configured walking radius; a radius of 20 gives a
    /// real radius between 15 and 25.
    /// </summary>
    float _fRandomRadiusFactor = 5.0f;
    /// <summary>
    /// Either +1 or -1: the sign of the RotateAround angle and the choice of which side of the
    /// ghost the walking pivot is placed; it flips after every finished arc.
    /// </summary>
    int _iAngularCorrection = 1;
    /// <summary>
    /// Degrees; chasing switches to the hit state only once the target lies within this angle of
    /// the ghost's forward direction.
    /// </summary>
    float viewAngle = 15.0f;
    public Xft.XWeaponTrail trailL;
    public Xft.XWeaponTrail trailR;

    /// <summary>
    /// The type selects the death animation, "Dead" or "DeadA"; only the mini-dragon branch also
    /// fades out the weapon trails on death.
    /// </summary>
    public enum GHOST_TYPE { TYPE_GHOST, TYPE_MINIDRAGON }
    public GHOST_TYPE type;

    CGameManager _gameManager; 			// CGameManager - Handle to CGameManager instance
    CEnemyManager _hEnemyManager; 		// CEnemyManager - Handle to CEnemyManager instance
    CEventManager _hEventManager; 		// CEventManager - Handle to CEventManager instance

    float _fMaxChaseSpeed;
    float _fMaxChaseAceleration;
    float _fMaxWalkSpeed;
    float _fScaleIndex;
    float _fScaleIndexB;
    float _fBeginAttackRadius;
    /// <summary>
    /// _fWalkingTime is the jittered walk duration from the XML; _fCurrentWalkingTime counts it
    /// down in _initUpdate, and when it reaches zero the walk turns into a chase.
    /// </summary>
    float _fWalkingTime;
    float _fWalkingRadius;
    float _fRealWalkingRadius;
    float _fCurrentWalkingTime;
    Vector3 _vPointToReach;
    Vector3 _vDirToAttack;
    /// <summary>
    /// Walking geometry: the ghost orbits _vRotationPoint (the circle's centre), _vDiameterPoint is
    /// the point opposite the ghost, and reaching _vFinalRotationPoint ends the current arc.
    /// </summary>
    Vector3 _vRotationPoint;
    Vector3 _vDiameterPoint;
    Vector3 _vFinalRotationPoint;
    Vector3 _vDir;
    float _fRotationSpeed;
    /// <summary>
    /// Counted down in _initUpdate and set to the configured between-attack time on every trigger
    /// contact.
    /// </summary>
    float _fNextAttackTime;
    bool _bHasSpecialAttack;
    bool _bNearAttack;


    /// <summary>
    /// False until the first setConfig; after that, reusing the object skips re-reading the scale
    /// indices and XML behavior values, so the jittered walking time stays the same across
    /// respawns.
    /// </summary>
    bool IsRespawning;


    CLevelManager.STRENEMYCONFIG _strEnemyConfig;
    CEventHeroReceiveDamage _hEventHeroReceiveDamage;
    CSpawnZone _hZone;

    float _fRotateAuraSpawn;
    /// <summary>
    /// Attack timer: decremented while chasing, hitting or attacking, and refilled from
    /// _fAttackingTime when an attack animation ends.
    /// </summary>
    float _fAttackingTime;
    float _fCurrentAttackingTime;
    Vector3 _vAtackPosEnd;
	/// <summary>
	/// Holds the starting localScale rather than a transform; reset restores it because each
	/// ST_BORN_TO_KILL entry adds a random amount to the scale.
	/// </summary>
	Vector3 _initialTransform;
	Rigidbody EnemyRigidbody; 			// Rigidbody - Handle to EnemyRigidbody component
		
	//---------------------------------
	///// Ghost Code /////
	//---------------------------------
	public AudioClip GhostAC;		// AudioClip - Claw sound
						
	//---------------------------------
	// 'Awake' is called when the script instance is being loaded
	//---------------------------------
	protected override void Awake()
	{		
		base.Awake();
        // The burn timer starts at ratioSecsBurn, but Update resets it to 1 on any frame where the
        // ghost is not in flames.
        timeBurn = ratioSecsBurn;

        this.fIADistance = 150;
		
        _hEventManager = CGameManager.instanceEventManager();
		_gameManager = GameObject.Find("Managers").GetComponent<CGameManager>();
		_hEventHeroReceiveDamage = new CEventHeroReceiveDamage();

        EnemyTransform = transform;
		EnemyRigidbody = GetComponent<Rigidbody>();
		// The inspector mass is applied here; freeze overrides it with 1000 and defreeze puts
		// fMass back.
		EnemyRigidbody.mass = fMass;
		
		// Creates Status_Effect Array
		_statusEffect = new CStatusEfectManager.STRSTATUSEFFECT[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_MAX];
		
		// Record the scale before any spawn growth so reset can undo it.
		_initialTransform = EnemyTransform.localScale;

        // Default fire particle values; ST_RELEASE writes the same values back after the fade-out
        // has shrunk them.
        fireEffect.GetComponent<ParticleSystem>().startSize = 7.0f;
        fireEffect.GetComponent<ParticleSystem>().startLifetime = LifeMultiplierByNumberOfPlayers;

        // Forces a target lookup on the first Update.
        bFindTarget = true;
        _bLightened = false;
    }

	//---------------------------------
	// 'Start' is called just before any of the Update methods is called the first time
	//---------------------------------	
	protected override void Start()
	{
        base.Start();
        // Trails are only touched when both are assigned; otherwise they are ignored throughout.
        if (trailL != null && trailR != null)
        {
            trailL.Deactivate();
            trailR.Deactivate();
        }
    }

    //---------------------------------
    // 'reset' restores Object state for the referred Object if the same Object is reused - i.e. recycled
    //---------------------------------	
    public override void reset()
	{
		base.reset();
		// Undo the random growth added on spawn, or scale would accumulate with each reuse.
		EnemyTransform.localScale = _initialTransform;
        // Re-enable the collider that ST_EXPLODE turned off.
        EnableCollider(true);
        // Start the first walking circle on the right-hand side again, matching the convention in
        // setConfig.
        _iAngularCorrection = 1;
        bFindTarget = true;
	}

	//---------------------------------
	// 'preUpdate' handles common update code for all enemy states
	//---------------------------------
	protected void _preUpdate ()
	{
		// Explode waits for the death animation, fade-out lowers opacity and shrinks the fire, and
		// every other state ticks the status timers and handles thawing.
		switch(_state)
		{
			case CEnemyManager.ENEMY_STATE.ST_EXPLODE:
                if (type == GHOST_TYPE.TYPE_GHOST)
                {
                    if (!AnimationComponent.IsPlaying("Dead"))
                        setState(CEnemyManager.ENEMY_STATE.ST_FADEOUT);
                }
                else
                {
                    if (!AnimationComponent.IsPlaying("DeadA"))
                        setState(CEnemyManager.ENEMY_STATE.ST_FADEOUT);
                }                
                break;
                
			case CEnemyManager.ENEMY_STATE.ST_FADEOUT:
				if(fireEffect.activeSelf)
				{
                    // While fading, the fire shrinks by 15 size units and 25 lifetime seconds per
                    // second.
                    fireEffect.GetComponent<ParticleSystem>().startSize -= Time.deltaTime * 15;
                    fireEffect.GetComponent<ParticleSystem>().startLifetime -= Time.deltaTime * 25;
				}
				
				EnemyRenderer.material.SetFloat(ShaderOpacityNameID, FadeOutShaderOpacity);
                if (ShadowRenderer != null)
                {
                    ShadowRenderer.material.SetFloat(ShaderOpacityNameID, FadeOutShaderOpacity);
                }
                // Opacity starts at 1 and falls by 2 per second, so it crosses -1 after about one
                // second, and the ghost is then released.
                FadeOutShaderOpacity -= Time.deltaTime * 2.0f;
				if(FadeOutShaderOpacity <= -1.0f)
					setState(CEnemyManager.ENEMY_STATE.ST_RELEASE);
			break;

			default:
                // Timers are not clamped and go negative; isStatusEffectActivate treats any value
                // of zero or more as active.
                for (int i = 0; i < (int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_MAX; ++i)
                {
                    _statusEffect[i].fCurrentTime -= Time.deltaTime;
                }

                // The return only leaves _preUpdate; Update checks _bFrozen itself right after, so
                // a thaw here lets the rest of the same frame run.
                if (_bFrozen)
				{
					if (_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE].fCurrentTime <= 0.0f)
						defreeze();
					else
						return;
				}
				
                // Called on every frame that is not frozen, in any state other than explode and
                // fade-out.
                ResumeAnimations();
			break;
		}
	}
	
	//---------------------------------
	// 'Update' is called every frame, if the MonoBehaviour is enabled
	//---------------------------------
	protected override void Update ()
	{	
		// While paused, nothing runs, not even the status timers.
		if(_bPause)
			return;
			
		base.Update();
		
		// Handles common stuff for all enemy states (starting explosion, fadeout transition, released, etc)
		_preUpdate();
		
		// Checked after _preUpdate so that a freeze expiring this frame lets the ghost act
		// immediately.
		if(_bFrozen)
			return;

        // While burning, the ghost damages itself once per second: timeBurn counts below zero,
        // then it deals damageBurn and restarts at 1 second. When not burning, the timer is held
        // at 1, so the first tick comes one second after ignition.
        if (_binFlames == true)
        {
            if (timeBurn < 0.0f)
            {
                timeBurn = 1.0f;
                CauseDamage(this.damageBurn, this);
            }
            else
            {
                timeBurn -= Time.deltaTime;
            }
        }
        else
        {
            timeBurn = 1.0f;
        }

        // Pick a new target when none is set, when the current one is inactive, or when a lookup
        // was requested. The flag is cleared even if none is found; the null check then retries on
        // the next frame.
        if ((!goTarget) || bFindTarget ||(goTarget != null && !goTarget.activeInHierarchy))
        {
            goTarget = levelManager.getTarget(false,false, EnemyTransform.position);
			
			if(goTarget)
				TargetTransform = goTarget.transform;
				
			bFindTarget = false;
        }

        if (goTarget)
        {
            // Every quarter second: request a new target for the next frame, measure the distance
            // to the current target, and fill distanceToHeroes with one entry per player.
            CheckDistanceTimer = CheckDistanceTimer + Time.deltaTime;
            if (CheckDistanceTimer > 0.25)
            {

                changeTarget();

                CHeroManager _h = CGameManager.instanceHeroManager();

                TargetDistance = Vector3.Distance(TargetTransform.position, EnemyTransform.position);

                for (int i = 0; i < _h.getNumPlayers(); i++)
                {
                    distanceToHeroes[i] = Vector3.Distance(_h.getHero(i).gameObject.transform.position, EnemyTransform.position);
                }
                CheckDistanceTimer = 0;

            }

        }

        // TargetDistance is refreshed only every 0.25 s, so the state handlers work with a value
        // up to a quarter second old.
        if ((goTarget) && TargetDistance <= fIADistance)
        {

            _initUpdate();			// Updates timers
											
                switch (_state)
                {
                    case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:
                        _updateBornToKill();
                        break;

                    case CEnemyManager.ENEMY_STATE.ST_WALK:
                        _updateWalk();
						
                        break;

                    case CEnemyManager.ENEMY_STATE.ST_CHASE:

                        // The attack timer runs only in the chase, hit and attack states.
                        _fCurrentAttackingTime -= Time.deltaTime;

                        _updateChase();
                        break;

                    case CEnemyManager.ENEMY_STATE.ST_HIT:
                        _fCurrentAttackingTime -= Time.deltaTime;

                        _updateHit();
                        break;

                    case CEnemyManager.ENEMY_STATE.ST_ATTACK1:
                    case CEnemyManager.ENEMY_STATE.ST_ATTACK2:

                        _fCurrentAttackingTime -= Time.deltaTime;

                        _updateAttack();
                        break;
                }            
        }
    }
		
	//---------------------------------
	// 'setConfig' applies the enemy configuration (life, behavior, walking circle)
	//---------------------------------
	public override void setConfig (CLevelManager.STRENEMYCONFIG strConf)
	{	
		_strEnemyConfig = strConf;

        // Survival scales life by the survival factor. Arcade difficulty 0, 1 or 2 multiplies it
        // by 1, 1.4 or 2, so iLife 100 at difficulty 1 gives 140. Other modes or difficulty values
        // leave _iMaxLife as it was.
        if (_gameManager.getMode() == CGameManager.MODES.MODE_SURVIVAL_SP)
        {
            Health = _iMaxLife = (int)(_strEnemyConfig.iLife * matchConfiguration.currentSurvivalFactorForEnemies);
        }
        else if (_gameManager.getMode() == CGameManager.MODES.MODE_ARCADE)
        {
            if (_hProfile.getDifficulty(false) == 0)
            {
                Health = _iMaxLife = _strEnemyConfig.iLife;
            }
            else if (_hProfile.getDifficulty(false) == 1)
            {
                Health = _iMaxLife = (int)(_strEnemyConfig.iLife * 1.4f);
            }
            else if (_hProfile.getDifficulty(false) == 2)
            {
                Health = _iMaxLife = (int)(_strEnemyConfig.iLife * 2.0f);
            }
        }

        // Implement defense and generic formula for enemies
        _iMaxLife += (int)((matchConfiguration.getNumPlayers() - 1) * LifeMultiplierByNumberOfPlayers * _iMaxLife);
        Health = _iMaxLife;
        iMaxLife = _iMaxLife;

        _fRotationSpeed = _strEnemyConfig.fRotationSpeed;
		// The main collider is a trigger, so contact with heroes is handled in OnTriggerEnter;
		// freeze makes it solid.
		EnemyColliders[0].isTrigger = true;

        if(!IsRespawning)
        { 
            _fScaleIndex = _strEnemyConfig.fScaleIndex;
            _fScaleIndexB = _strEnemyConfig.fScaleIndexB;


            // Behavior
            _fMaxChaseSpeed = float.Parse(_strEnemyConfig.behaviorNode.SelectSingleNode("maxChaseSpeed").InnerText, CultureInfo.InvariantCulture);
            _fMaxChaseAceleration = float.Parse(_strEnemyConfig.behaviorNode.SelectSingleNode("maxChaseAceleration").InnerText, CultureInfo.InvariantCulture);
            _fMaxWalkSpeed = float.Parse(_strEnemyConfig.behaviorNode.SelectSingleNode("maxWalkSpeed").InnerText, CultureInfo.InvariantCulture);
            _fBeginAttackRadius = float.Parse(_strEnemyConfig.behaviorNode.SelectSingleNode("beginAttackRadius").InnerText, CultureInfo.InvariantCulture);
            _fWalkingRadius = float.Parse(_strEnemyConfig.behaviorNode.SelectSingleNode("walkingRadius").InnerText, CultureInfo.InvariantCulture);
            _fWalkingTime = float.Parse(_strEnemyConfig.behaviorNode.SelectSingleNode("walkingTime").InnerText, CultureInfo.InvariantCulture);

            // Jitter the walk duration by up to 3 seconds either way: 10 becomes a value from 7 to
            // 13.
            _fWalkingTime = UnityEngine.Random.Range(_fWalkingTime - 3f, _fWalkingTime + 3f);

            _fAttackingTime = float.Parse(_strEnemyConfig.behaviorNode.SelectSingleNode("attackingTime").InnerText, CultureInfo.InvariantCulture);
        }

        // The walking radius is re-rolled on every configuration, unlike the XML values.
        _fRealWalkingRadius = UnityEngine.Random.Range(_fWalkingRadius - _fRandomRadiusFactor, _fWalkingRadius + _fRandomRadiusFactor);

        // With +1 the pivot is one radius to the ghost's right and the diameter point two radii
        // away, so the first arc is a half circle ending opposite the start.
        if (_iAngularCorrection == 1)
        {
            _vRotationPoint = EnemyTransform.position + getRightPerpendicularVector(EnemyTransform.forward) * _fRealWalkingRadius;
            _vDiameterPoint = EnemyTransform.position + getRightPerpendicularVector(EnemyTransform.forward) * 2 * _fRealWalkingRadius;
        }
        else
        {
            _vRotationPoint = EnemyTransform.position + getLeftPerpendicularVector(EnemyTransform.forward) * _fRealWalkingRadius;
            _vDiameterPoint = EnemyTransform.position + getLeftPerpendicularVector(EnemyTransform.forward) * 2 * _fRealWalkingRadius;

        }

        _vFinalRotationPoint = _vDiameterPoint;

        // Both timers start full so the first walk and attack get their whole duration.
        _fCurrentWalkingTime = _fWalkingTime;

        _fCurrentAttackingTime = _fAttackingTime;

        IsRespawning = true;
    }
	
	//---------------------------------
	// '_initUpdate' handles common update code for all enemy states
	//---------------------------------
	void _initUpdate()
	{
		_fNextAttackTime -= Time.deltaTime;
        _fCurrentWalkingTime -= Time.deltaTime;
    }

	//---------------------------------
	// '_updateBornToKill' handles code for the 'born to kill' state
	//---------------------------------
	void _updateBornToKill()
	{
		setState(CEnemyManager.ENEMY_STATE.ST_WALK);		
	}	
	
	//---------------------------------
	// '_updateWalk' handles code for the 'walk' state
	//---------------------------------
	void _updateWalk()
	{		
        // Return to CHASE State
        if (_fCurrentWalkingTime <= 0.0f)
        {
            // Refill the timer so the next walk gets its full time.
            _fCurrentWalkingTime = _fWalkingTime;
            setState(CEnemyManager.ENEMY_STATE.ST_CHASE);
            return;
        }

        // The orbit stops within 0.5 units of the arc end. The turn rate is maxWalkSpeed × 1.5
        // degrees per second: with 20 that is 30°/s, so a half circle takes 6 seconds.
        if (Vector3.Distance(EnemyTransform.position, _vFinalRotationPoint) >= 0.5f)
        {

            EnemyTransform.RotateAround(_vRotationPoint, Vector3.up, _iAngularCorrection * _fMaxWalkSpeed * 1.5f * Time.deltaTime);
        }
        else
        {
            // The side is chosen by the sign before it flips below: -1 places the pivot on the
            // right, which after the flip to +1 matches the setConfig convention.
            _fRealWalkingRadius = UnityEngine.Random.Range(_fWalkingRadius - _fRandomRadiusFactor, _fWalkingRadius + _fRandomRadiusFactor);

            if (_iAngularCorrection == -1)
            {
                _vRotationPoint = EnemyTransform.position + getRightPerpendicularVector(EnemyTransform.forward) * _fRealWalkingRadius;
                _vDiameterPoint = EnemyTransform.position + getRightPerpendicularVector(EnemyTransform.forward) * 2 * _fRealWalkingRadius;
            }
            else
            {
                _vRotationPoint = EnemyTransform.position + getLeftPerpendicularVector(EnemyTransform.forward) * _fRealWalkingRadius;
                _vDiameterPoint = EnemyTransform.position + getLeftPerpendicularVector(EnemyTransform.forward) * 2 * _fRealWalkingRadius;
            }

            // Only a target closer than 100 units keeps the ghost walking. Case 1 ends the arc
            // opposite the start (half a circle). Cases 0 and 2 always choose opposite
            // perpendicular points about one radius from the centre, so the arc is about a quarter
            // or three quarters of the circle.
            if (goTarget != null)
            {
                if (TargetDistance < 100.0f)
                {
                    int randomSelector = UnityEngine.Random.Range(0, 3);
                    switch (randomSelector)
                    {
                        case 0:
                            if (_iAngularCorrection == -1)
                                _vFinalRotationPoint = getLeftPerpendicularVector(_vDiameterPoint - _vRotationPoint) + _vRotationPoint;
                            else
                                _vFinalRotationPoint = getRightPerpendicularVector(_vDiameterPoint - _vRotationPoint) + _vRotationPoint;
                            break;
                        case 1:
                            _vFinalRotationPoint = _vDiameterPoint;
                            break;

                        case 2:
                            if (_iAngularCorrection == 1)
                                _vFinalRotationPoint = getLeftPerpendicularVector(_vDiameterPoint - _vRotationPoint) + _vRotationPoint;
                            else
                                _vFinalRotationPoint = getRightPerpendicularVector(_vDiameterPoint - _vRotationPoint) + _vRotationPoint;
                            break;
                    }
                }
                else
                {
                    // Leaving for the chase still stores the new circle and flips the sign below.
                    setState(CEnemyManager.ENEMY_STATE.ST_CHASE);
                }
            }

            _iAngularCorrection = -_iAngularCorrection;
        }
    }

	//---------------------------------
	// '_updateChase' handles code for the 'chase' state
	//---------------------------------
	void _updateChase()
	{
        // Within the attack radius the ghost only turns toward the target, keeping its current
        // velocity. Once the target is within viewAngle, it records the lunge point and moves to
        // the hit state.
        if (goTarget && TargetDistance < _fBeginAttackRadius )
        {
            _vDirToAttack = TargetTransform.position - EnemyTransform.position;
            _vDirToAttack.Normalize();

            Quaternion quaternionRotation = Quaternion.LookRotation(TargetTransform.position - EnemyTransform.position);
            EnemyTransform.rotation = Quaternion.Slerp(EnemyTransform.rotation, quaternionRotation, Time.deltaTime * _fRotationSpeed);
            

            if (Vector3.Angle(transform.forward, goTarget.transform.position - transform.position) < viewAngle)
            {
             
                _bNearAttack = true;
                _vPointToReach = TargetTransform.position;
                setState(CEnemyManager.ENEMY_STATE.ST_HIT);
            }
        }
        else if (TargetDistance > _fBeginAttackRadius)
        {
            _vPointToReach = TargetTransform.position;

            Quaternion quaternionRotation = Quaternion.LookRotation(_vPointToReach - EnemyTransform.position);

            EnemyTransform.rotation = Quaternion.Slerp(EnemyTransform.rotation, quaternionRotation, Time.deltaTime * _fRotationSpeed);

            Vector3 vDesiredVelocity = _vPointToReach - EnemyTransform.position;

            // Forward plus the scaled offset, flattened and normalised, so the heading bends
            // gradually toward the target instead of snapping.
            vDesiredVelocity = EnemyTransform.forward + vDesiredVelocity * (_fRotationSpeed * Time.deltaTime);

            vDesiredVelocity.y = 0;

            vDesiredVelocity.Normalize();

            // The cap follows the current speed between a quarter of the maximum and the maximum:
            // with _fMaxChaseSpeed 40, a ghost at rest gets a cap of 10, which rises with its
            // speed up to 40.
            float fCurrentMaxSpeed = Mathf.Clamp(EnemyRigidbody.velocity.magnitude, _fMaxChaseSpeed * 0.25f, _fMaxChaseSpeed);

            Vector3 vNewForce = EnemyRigidbody.velocity + _fMaxChaseAceleration * vDesiredVelocity * Time.deltaTime;

            Vector3 vNewVelocity = CBehavior.truncateVelocity(vNewForce, fCurrentMaxSpeed);

            EnemyRigidbody.velocity = vNewVelocity;
        }
        else
        {
            setState(CEnemyManager.ENEMY_STATE.ST_WALK);
        }
    }
	
	//---------------------------------
	// '_updateHit' handles code for the 'hit' state
	//---------------------------------	
	void _updateHit()
	{
        // The hit state lasts one frame: makeAttack at once moves to an attack state.
        makeAttack(goTarget);
    }
	
	//---------------------------------
	// '_updateAttack' handles code for 'attack' states
	//---------------------------------	
	void _updateAttack()
	{
        // Once neither attack animation is playing, the attack is over. The ghost refills both
        // timers, lays out a half-circle walk on its current side, stops and walks.
        if (!(AnimationComponent.IsPlaying("Attack1")) && !(AnimationComponent.IsPlaying("Attack2")))
        {
            _fCurrentWalkingTime = _fWalkingTime;

            _fCurrentAttackingTime = _fAttackingTime;

            if (_iAngularCorrection == 1)
            {
                _vRotationPoint = EnemyTransform.position + getRightPerpendicularVector(EnemyTransform.forward) * _fRealWalkingRadius;
                _vDiameterPoint = EnemyTransform.position + getRightPerpendicularVector(EnemyTransform.forward) * 2 * _fRealWalkingRadius;
            }
            else
            {
                _vRotationPoint = EnemyTransform.position + getLeftPerpendicularVector(EnemyTransform.forward) * _fRealWalkingRadius;
                _vDiameterPoint = EnemyTransform.position + getLeftPerpendicularVector(EnemyTransform.forward) * 2 * _fRealWalkingRadius;
            }

            _vFinalRotationPoint = _vDiameterPoint;
            // Stop the lunge so the walk orbit starts from rest.
            EnemyRigidbody.velocity = Vector3.zero;
            setState(CEnemyManager.ENEMY_STATE.ST_WALK);
        }
        else if (_bNearAttack)
        {
            Vector3 vDesiredVelocity = Vector3.zero;
            if (EnemyRigidbody.velocity == Vector3.zero)
                vDesiredVelocity = _vPointToReach - EnemyTransform.position;

            vDesiredVelocity = EnemyTransform.forward + vDesiredVelocity * (_fRotationSpeed * Time.deltaTime);

            vDesiredVelocity.y = 0;

            vDesiredVelocity.Normalize();

            float fCurrentMaxSpeed = Mathf.Clamp(EnemyRigidbody.velocity.magnitude, _fMaxChaseSpeed * 0.25f, _fMaxChaseSpeed);

            Vector3 vNewForce = EnemyRigidbody.velocity + _fMaxChaseAceleration * vDesiredVelocity * Time.deltaTime;

            Vector3 vNewVelocity = CBehavior.truncateVelocity(vNewForce, fCurrentMaxSpeed);

            EnemyRigidbody.velocity = vNewVelocity;
        }
        
    }

    private void makeAttack(GameObject goTarget)
    {
        // The Animation indexer returns null when there is no "Attack2" clip. With the clip,
        // Random.Range(0, 2) yields 0 or 1 and picks ATTACK1 or the state right after it, so
        // ST_ATTACK2 must follow ST_ATTACK1 in the enum.
        if (AnimationComponent["Attack2"])
        {
            setState((CEnemyManager.ENEMY_STATE)((int)CEnemyManager.ENEMY_STATE.ST_ATTACK1 + Random.Range(0, 2)));
        }       
        else
        {
            setState(CEnemyManager.ENEMY_STATE.ST_ATTACK1);
        }
    }

    // Damages heroes on contact and applies the effect of armed traps
    void OnTriggerEnter(Collider c)
    {
        // A hero contact deals damage and raises an event. An active trap applies its effect. Any
        // trigger entry at all resets _fNextAttackTime.
        CHero goObject = null;
        CTrigger objectTrigger = c.GetComponent<CTrigger>();
        GameObject goHero = null;
        if (c.CompareTag("hero"))
        {
            goHero = c.gameObject;
            goObject = goHero.GetComponent<CHero>();
        }
        if (goObject)
        {
            int iDamage = _strEnemyConfig.iDamage;

            // A critical hit adds a random fraction of the base damage: base 20 with a range of
            // 0.5 to 1.0 gives 30 to 40.
            if (Random.Range(0.0f, 1.0f) < _strEnemyConfig.fCriticalChance)
            {
                iDamage += (int)(_strEnemyConfig.iDamage * Random.Range(_strEnemyConfig.fCriticalDamageMin, _strEnemyConfig.fCriticalDamageMax));
                _hEventHeroReceiveDamage.bCriticalDamage = true;
            }
            else
            {
                _hEventHeroReceiveDamage.bCriticalDamage = false;
            }

            // The single event object is reused, so every hit overwrites its fields before it is
            // sent.
            goObject.CauseDamage(iDamage,this);
            _hEventHeroReceiveDamage.fTime = Time.time;
            _hEventHeroReceiveDamage.goOwner = gameObject;
            _hEventHeroReceiveDamage.goHero = goHero;
            _hEventHeroReceiveDamage.iDamage = iDamage;
            _hEventManager.newEvent(_hEventHeroReceiveDamage, true);
        }

        // Only armed traps take effect; other trigger types and inactive traps are ignored.
        if (objectTrigger && objectTrigger.state() == CTrigger.TRIGGER_STATE.ST_ACTIVE)
        {
            if (objectTrigger.type == CTrigger.TRIGGER_TYPE.TYPE_FREEZER)
            {
                addStatusEffect(objectTrigger.GetTriggerOwnerID(), CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE, 15);
            }
            else if (objectTrigger.type == CTrigger.TRIGGER_TYPE.TYPE_FLAMETHROWER)
            {
               addStatusEffect(objectTrigger.GetTriggerOwnerID(), CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER, 15);
            }
        }

        _fNextAttackTime = _strEnemyConfig.fBetweenAttackTime;

    }

	//---------------------------------
	// 'setState' sets current enemy state
	//---------------------------------
	public override void setState (CEnemyManager.ENEMY_STATE state)
	{
		// The state is stored first, then its entry actions run. Setting the same state again
		// replays them, such as restarting an animation.
		_state = state;

        switch (_state)
        {
            case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:
                _bNearAttack = false;
                // Adds the same random amount from [fScaleIndex, fScaleIndexB] to each axis: scale
                // 1 with 0.2 becomes 1.2. reset restores the original scale.
                float random = UnityEngine.Random.Range(_fScaleIndex, _fScaleIndexB);
                EnemyTransform.localScale = new Vector3(EnemyTransform.localScale.x + random, EnemyTransform.localScale.y + random, EnemyTransform.localScale.z + random);

                // Fades the ghost in over about a second.
                StartCoroutine(spawnAlphaGhost());
                _bLightened = false;

                break;

            case CEnemyManager.ENEMY_STATE.ST_WALK:
                AnimationComponent["Walk"].wrapMode = WrapMode.Loop;

                playAnimation("Walk", 0.0f, 1.0f);
                break;

            case CEnemyManager.ENEMY_STATE.ST_CHASE:
                AnimationComponent["Walk"].wrapMode = WrapMode.Loop;

                playAnimation("Walk", 0.0f, 1.0f);
                break;

            case CEnemyManager.ENEMY_STATE.ST_HIT:

                // Keeps looping the walk animation unless an attack animation is still playing.
                if (!AnimationComponent.IsPlaying("Attack1") && !AnimationComponent.IsPlaying("Attack2"))
                {
                    AnimationComponent["Walk"].wrapMode = WrapMode.Loop;

                    playAnimation("Walk", 0.0f, 1.0f);
                }
                break;

            case CEnemyManager.ENEMY_STATE.ST_ATTACK1:
                playAnimation("Attack1", 0.0f, 1.0f);
                PlayEnemySound(GhostAC);
                // Only Attack1 shows trails: they switch on after 0.15 s and fade 0.35 s later.
                StartCoroutine(_manageTrails(0.15f, 0.35f));
                break;

            case CEnemyManager.ENEMY_STATE.ST_ATTACK2:
                playAnimation("Attack2", 0.0f, 1.0f);
                PlayEnemySound(GhostAC);
                break;

            case CEnemyManager.ENEMY_STATE.ST_EXPLODE:
                // With the collider off, the dying ghost deals and takes no more contact.
                EnableCollider(false);
                PlayEnemySound(EnemyDeathAC);
                CUtil.playParticles(goDeathParticlesInstance, EnemyTransform.position);
                if (type == GHOST_TYPE.TYPE_GHOST)
                    playAnimation("Dead", 0.0f, 1.0f);
                else
                {
                    playAnimation("DeadA", 0.0f, 1.0f);

                    if (trailL != null && trailR != null && trailL.isActiveAndEnabled && trailR.isActiveAndEnabled)
                    {
                        trailL.StopSmoothly(0.3f);
                        trailR.StopSmoothly(0.3f);
                    }
                }
                    
                EnemyRigidbody.velocity = Vector3.zero;

                break;

            case CEnemyManager.ENEMY_STATE.ST_FADEOUT:
                // Switch to the fade-out shader at full opacity; _preUpdate then lowers the
                // opacity until the ghost is released.
                EnemyRenderer.material.shader = FadeOutShader;
                FadeOutShaderOpacity = 1.0f;
                break;

            case CEnemyManager.ENEMY_STATE.ST_RELEASE:

                // Restore the fire effect that the fade shrank and clear the burn and freeze, so a
                // reused ghost starts clean. The zone is told of the death before the object is
                // deactivated.
                if (_binFlames==true)
                {
                    fireEffect.GetComponent<ParticleSystem>().startSize = 7.0f;
                    fireEffect.GetComponent<ParticleSystem>().startLifetime = LifeMultiplierByNumberOfPlayers;
                    deflame();
                }
                if (_bFrozen)
                {
                    defreeze();
                }
                if (_hZone)
                {
                    _hZone.enemyDead(CEnemyManager.ENEMY_TYPE.TYPE_GHOST);
                }
                gameObject.SetActive(false);
                break;
        }
    }
	
	//---------------------------------
	// 'levelStateChanged' check state of level and process stuff
	//---------------------------------
	protected override void LevelStateChanged(CLevelManager.STATES State)
	{
		// Only pause and resume are handled, and only for a ghost that is still alive.
		switch(State)
		{
			case CLevelManager.STATES.STATE_PAUSE:
			{
				if(isAlive())
					pause();
				break;
			}
			
			case CLevelManager.STATES.STATE_RESUME:
			{
				if(isAlive())
					resume();				
				break;
			}
		}
	}
	
	//---------------------------------
	// 'pause' freezes all animations, sounds, etc
	//---------------------------------	
	public override void pause()
	{
		base.pause();
		// Pausing also halts the rigidbody so the ghost does not drift.
		EnemyRigidbody.velocity = Vector3.zero;
	}

	//---------------------------------
	// 'isAlive' checks if current humanoid is alive
	//---------------------------------	
	public override bool isAlive()
	{
		// A ghost with health above zero still counts as dead once it explodes; with zero health
		// it is dead in any state.
		return (Health > 0) && (_state != CEnemyManager.ENEMY_STATE.ST_EXPLODE);
	}
	
	//---------------------------------
	// 'getState' gets Humanoid current state
	//---------------------------------	
	public override CEnemyManager.ENEMY_STATE getState()
	{
		return _state;
	}
	
	//---------------------------------
	// 'getType' gets Humanoid Type
	//---------------------------------	
	public override CEnemyManager.ENEMY_TYPE getType()
	{			
	    // Always reports TYPE_GHOST, for both GHOST_TYPE variants; setType below leaves this
	    // unchanged.
	    return CEnemyManager.ENEMY_TYPE.TYPE_GHOST;
	}

	public override void setType(CEnemyManager.ENEMY_TYPE type)
	{
	}
	
	
	//---------------------------------
	// 'setRotationSpeed' sets the rotation speed
	//---------------------------------
	public void setRotationSpeed(float rotationSpeed)
	{
		_fRotationSpeed = rotationSpeed;
	}

    public override bool isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT statusEffect)
    {
        // A timer of exactly zero still counts as active; only negative values mean the effect has
        // ended.
        return (!(_statusEffect[(int)statusEffect].fCurrentTime < 0.0f));
    }

    /// <summary>
    /// Rotates a direction 90° clockwise in the XZ plane, seen from above, and drops the Y part:
    /// forward (0,0,1) gives (1,0,0), Unity's right.
    /// </summary>
    public Vector3 getRightPerpendicularVector(Vector3 vector)
    {
        return new Vector3(vector.z, 0, -vector.x);
    }

    /// <summary>
    /// The mirror of the right-hand version: (0,0,1) gives (-1,0,0).
    /// </summary>
    public Vector3 getLeftPerpendicularVector(Vector3 vector)
    {
        return new Vector3(-vector.z, 0, vector.x);
    }

    public override void setZone(CSpawnZone hZone)
    {
        _hZone = hZone;
    }


    /// <summary>
    /// Waits waitTime, turns both trails on, then after duration lets them fade out over 0.3 s.
    /// </summary>
    IEnumerator _manageTrails(float waitTime, float duration)
    {
        yield return new WaitForSeconds(waitTime);

        if (trailL != null && trailR != null)
        {
            trailL.Activate();
            trailR.Activate();
        }

        yield return new WaitForSeconds(duration);

        if (trailL != null && trailR != null)
        {
            trailL.StopSmoothly(0.3f);
            trailR.StopSmoothly(0.3f);
        }
    }

    protected override void freeze()
	{
        base.freeze();

        // A frozen ghost becomes a solid, fully locked body with heavy mass and drag, so pushes
        // barely move it.
        EnemyColliders[0].isTrigger = false;
        EnemyRigidbody.constraints = RigidbodyConstraints.FreezeAll;
        EnemyRigidbody.velocity = Vector3.zero;
        EnemyRigidbody.drag = 1000.0f;
        EnemyRigidbody.mass = 1000.0f;

    }

    protected override void defreeze()
	{
        base.defreeze();

        // Back to a trigger, free to slide in X and Z with rotation and height locked, using the
        // inspector mass.
        EnemyColliders[0].isTrigger = true;
        EnemyRigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
        EnemyRigidbody.mass = fMass;
        EnemyRigidbody.drag = 0.0f;
    }

    IEnumerator spawnAlphaGhost()
    {
        float f = 0.0f;

        // Raises opacity in 0.1 steps every 0.1 s. Float accumulation stops the loop after ten
        // steps, so the last value set is about 0.9.
        while (f < 1.0f)
        {
            EnemyRenderer.material.SetFloat(ShaderOpacityNameID, f);
            if (ShadowRenderer != null)
            {
                ShadowRenderer.material.SetFloat(ShaderOpacityNameID, f);
            }
            yield return new WaitForSeconds(0.1f);
            f += 0.1f;
        }

    }
    public override void changeTarget()
    {
        // Only sets the flag; the actual lookup happens in the next Update.
        bFindTarget = true;
    }
}
