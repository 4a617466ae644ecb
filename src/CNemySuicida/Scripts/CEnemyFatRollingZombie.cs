/*
 * Drives a pooled enemy that chases heroes, damages them by collision during its jump attack, and
 * on death swaps to an exploding model that fades out before release with a chance of dropping a
 * coin. Each Update ticks status timers and the death sequence in _preUpdate, applies burn damage,
 * re-queries its target about every 0.15 seconds and, while the target is within fIADistance,
 * hands the current state to the CBehavior. setConfig must run before the enemy updates, because
 * it creates the behavior and attack objects that Update, setState, freeze and pause call. The
 * death path runs ST_EXPLODE, ST_FADEOUT and ST_RELEASE in that order.
 */
using UnityEngine;
using System.Collections;
using System;

public class CEnemyFatRollingZombie : CEnemy
{
    [Header("Enemy Fat Rolling Zombie")]
    public float fIADistance;
    /// <summary>
    /// Starts as TYPE_MAX in Awake and is set through setType; it is passed to the spawn zone and
    /// to kill accounting.
    /// </summary>
    CEnemyManager.ENEMY_TYPE _type;
    /// <summary>
    /// When true, the next Update asks the level manager for a target; changeTarget sets it and
    /// Update clears it once the query is made.
    /// </summary>
    bool bFindTarget = true;

    [System.NonSerialized]
    public CBehavior behavior;
    [System.NonSerialized]
    public CAttack attack;
    [System.NonSerialized]
    public float scaleIndex;
    [System.NonSerialized]
    public float scaleIndexB;
    [System.NonSerialized]
    public float fCurrentMoveSpeed;
    [System.NonSerialized]
    public float fRotationSpeed;
    [System.NonSerialized]
    public float fNextAttackTime;
    [System.NonSerialized]
    public CEnemyManager enemyManager;
    [System.NonSerialized]
    public CEventManager eventManager;
    [System.NonSerialized]
    public CLevelManager.STRENEMYCONFIG strEnemyConfig;
    [System.NonSerialized]
    public CEventHeroReceiveDamage hEventHeroReceiveDamage;
    
    [System.NonSerialized]
    public bool bChangeZone;
    [System.NonSerialized]
    public float fBetweenAttackTime;
    [System.NonSerialized]
    public bool bDebug = false; 
    [System.NonSerialized]
    public CSpawnZone hZone;
    private Vector3 _vTarget;

    /// <summary>
    /// Captured in Awake; reset restores it because each ST_BORN_TO_KILL adds a random amount on
    /// top of the current scale.
    /// </summary>
    private Vector3 _initialScale;

    CItemManager _hItemManager;

    float _fFactor;

    CGameManager _gameManager;
    private GameObject _explosion;

    /// <summary>
    /// True while waitAnimasion runs; _preUpdate leaves ST_EXPLODE as soon as this is false, even
    /// if death animations still play.
    /// </summary>
    private bool _bWaitingAnimasion = false;
    
    /// <summary>
    /// Renderer of the explosion model; it takes the body's material in Awake and receives the
    /// freeze tint and the fade-out shader during death.
    /// </summary>
    Renderer FatZombieExplodedRenderer;

    /// <summary>
    /// Waypoint index from 1 to 4 picked at each spawn, exposed through iNavWaypoint().
    /// </summary>
    int _iNavWaypoint;
    /// <summary>
    /// True while the last sampled TargetDistance is under 18 meters.
    /// </summary>
    bool _bHeroIsTarget;
    public int iNavWaypoint() { return _iNavWaypoint; }
    public bool bHeroIsTarget() { return _bHeroIsTarget; }

    protected override void Awake()
    {
        base.Awake();
       

        timeBurn = ratioSecsBurn;

        enemyManager = CGameManager.instanceEnemyManager();
        eventManager = CGameManager.instanceEventManager();
        _hItemManager = CGameManager.instanceItemManager();
        hEventHeroReceiveDamage = new CEventHeroReceiveDamage();

        // The game manager is found by object name, so the scene needs an object named Managers
        // carrying a CGameManager.
        _gameManager = GameObject.Find("Managers").GetComponent<CGameManager>();
        _type = CEnemyManager.ENEMY_TYPE.TYPE_MAX;
        _state = CEnemyManager.ENEMY_STATE.ST_NULL;
        // One status slot per STATUS_EFFECT value, indexed by the enum cast to int.
        _statusEffect = new CStatusEfectManager.STRSTATUSEFFECT[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_MAX];

        // The explosion child is found once here and kept inactive until ST_EXPLODE shows it.
        _explosion = EnemyTransform.FindChild("FatZombieExplosion").gameObject;

        FatZombieExplodedRenderer = _explosion.transform.FindChild("CH_FatZombieExplosion").GetComponent<Renderer>();

        FatZombieExplodedRenderer.material = EnemyRenderer.material;
        _explosion.SetActive(false);
        _initialScale = EnemyTransform.localScale;
        bFindTarget = true;
        fireEffect.GetComponent<ParticleSystem>().startSize = 7;
        fireEffect.GetComponent<ParticleSystem>().startLifetime = LifeMultiplierByNumberOfPlayers;
        _bLightened = false;

        
    }

    //------------------------------------------------
    public override void reset()
    {
        base.reset();
        // A reused instance starts from its original size with the explosion hidden; the collider
        // stays off until a state enables it.
        EnemyTransform.localScale = _initialScale;
        _state = CEnemyManager.ENEMY_STATE.ST_NULL;
        _explosion.SetActive(false);
        bFindTarget = true;
        EnableCollider(false);
    }

    //------------------------------------------------
    protected void _preUpdate()
    {
        switch (_state)
        {
            case CEnemyManager.ENEMY_STATE.ST_EXPLODE:
                // With DeadB present, all three Dead clips must be idle; without it only DeadA is
                // checked.
                if ((AnimationComponent["DeadB"] && !AnimationComponent.IsPlaying("DeadB") &&  //Dead animation were set and finished playing
                    !AnimationComponent.IsPlaying("DeadC") && !AnimationComponent.IsPlaying("DeadA")) ||
                    (!AnimationComponent["DeadB"] && !AnimationComponent.IsPlaying("DeadA")) || !_bWaitingAnimasion) //Only one animation were set
                {
                    setState(CEnemyManager.ENEMY_STATE.ST_FADEOUT);
                }
                break;
            case CEnemyManager.ENEMY_STATE.ST_FADEOUT:
                if (fireEffect.activeSelf)
                {
                    // Fire particles shrink while fading: size drops 15 and lifetime 25 per
                    // second.
                    fireEffect.GetComponent<ParticleSystem>().startSize -= Time.deltaTime * 15;
                    fireEffect.GetComponent<ParticleSystem>().startLifetime -= Time.deltaTime * 25;
                }

                FatZombieExplodedRenderer.material.SetFloat(ShaderOpacityNameID, FadeOutShaderOpacity);

                if (ShadowRenderer != null)
                {
                    ShadowRenderer.material.SetFloat(ShaderOpacityNameID, FadeOutShaderOpacity);
                }

                // Opacity starts at 1 on entering ST_FADEOUT and falls 2 per second, so ST_RELEASE
                // follows about one second later at -1.
                FadeOutShaderOpacity -= Time.deltaTime * 2;
                if (FadeOutShaderOpacity <= -1)
                {
                    setState(CEnemyManager.ENEMY_STATE.ST_RELEASE);
                }
                break;
            default:
                //UPDATE STATUS
                for (int iId = 0; iId < (int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_MAX; iId++)
                {
                    // Every timer counts down each frame, inactive ones just going further below
                    // zero; isStatusEffectActivate treats negative as off.
                    _statusEffect[iId].fCurrentTime -= Time.deltaTime;
                }

                if (_bFrozen)
                {
                    if (_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE].fCurrentTime <= 0)
                    {
                        defreeze();
                    }
                    else
                    {
                        // While frozen, this break skips the flame check and ResumeAnimations, so
                        // animations stay halted until the freeze timer runs out.
                        break;
                    }
                }

                if (_binFlames)
                {
                    if (_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER].fCurrentTime <= 0)
                    {
                        deflame();
                    }
                    else
                    {
                        // Likewise, burning keeps animations from resuming until the flame timer
                        // expires.
                        break;
                    }
                }

                ResumeAnimations();

                break;
        }
        
    }

    //------------------------------------------------
    protected override void Update()
    {
        // Returning before base.Update means nothing on this enemy advances while paused,
        // including status timers and the death fade.
        if (_bPause) return;

        base.Update();
        _preUpdate();

        // With the wave paused, the death sequence still progresses in _preUpdate, but burn,
        // targeting and behavior are skipped.
        if (_bPauseWave)
            return;

        ///ADD BURN
        if (_binFlames)
        {
            // Burn ticks once per second: timeBurn resets to 1 after each tick and is held at 1
            // while not burning, so the first tick lands about a second after catching fire.
            if (timeBurn < 0)
            {
                timeBurn = 1.0f;
                if (CauseDamage(damageBurn, this))
                {
                    // When CauseDamage returns true, the kill is credited to the hero stored in
                    // FlamesCausedByHeroIndex.
                    heroManager.addEnemyKilled(FlamesCausedByHeroIndex, 1, EnemyTransform, _iMaxLife, _type);
                }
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

            // The flag is cleared even if no target is found; a null result is retried next frame
            // through the null check.
            if (goTarget == null || bFindTarget || (goTarget != null && !goTarget.activeInHierarchy))
            {
                goTarget = levelManager.getTarget(false, false, EnemyTransform.position);
                if (goTarget != null)
                {
                    TargetTransform = goTarget.transform;
                }
                bFindTarget = false;
            }

            if (goTarget)
            {
                CheckDistanceTimer += Time.deltaTime;
                if (CheckDistanceTimer > 0.15)
                {
                    // changeTarget only raises bFindTarget, so with a target present the level
                    // manager is re-queried on the following frame, about every 0.15 seconds.
                    changeTarget();

                    TargetDistance = Vector3.Distance(TargetTransform.position, EnemyTransform.position);

                    for (int i = 0; i < heroManager.getNumPlayers(); i++)
                    {
                        // distanceToHeroes is refreshed for every player index at the same
                        // 0.15-second cadence.
                        distanceToHeroes[i] = Vector3.Distance(heroManager.getHero(i).gameObject.transform.position, EnemyTransform.position);
                    }

                    CheckDistanceTimer = 0;
                }
            }

            // Uses the last 0.15-second sample, so it can lag by up to that time.
            _bHeroIsTarget = (TargetDistance < 18);

            // Beyond fIADistance no behavior update runs and the enemy keeps its current state.
            if (goTarget && TargetDistance <= fIADistance)
            {
                behavior.initUpdate();

                switch (_state)
                {
                    case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:
                        if (!_bPause)
                            behavior.updateBornToKill();
                        break;
                    case CEnemyManager.ENEMY_STATE.ST_CHASE:
                        if (!_bFrozen && !_bPause) behavior.updateChase(goTarget);
                        // Within 4.25 meters the enemy faces the target each chase frame, even
                        // while frozen.
                        if (Vector3.Distance(transform.position, goTarget.transform.position) < 4.25f)
                            transform.LookAt(goTarget.transform.position);

                        break;
                    case CEnemyManager.ENEMY_STATE.ST_WALK:
                        if (!_bFrozen && !_bPause) behavior.updateWalk(goTarget);
                        break;
                    case CEnemyManager.ENEMY_STATE.ST_LAUGH:
                        if (!_bFrozen && !_bPause) behavior.updateIdle(goTarget);
                        break;

                    case CEnemyManager.ENEMY_STATE.ST_ATTACK1:
                    case CEnemyManager.ENEMY_STATE.ST_ATTACK2:
                    case CEnemyManager.ENEMY_STATE.ST_ATTACK3:
                        // All three attack states share updateAttack1; nothing runs once the
                        // target is dead or while frozen.
                        if (!isTargetDead() && !_bFrozen && !_bPause)
                        {
                            behavior.updateAttack1(goTarget);
                        }

                        break;
                }
            }
    }

    public void makeAttack(GameObject target, float attackRadius)
    {
        // Forwards to the attack object that setConfig creates once per instance.
        attack.makeAttack(target, attackRadius);
    }

    public void specialAttack(GameObject target, float attackRadius)
    {
        attack.makeSpecialAttack(target, attackRadius);
    }
    
    //-------------------------------------------------
    protected override void OnCollisionEnter(Collision c)
    {
        base.OnCollisionEnter(c);
        // Contact damage happens only in ST_ATTACK1, the Jump3Spins state, and only against
        // objects carrying CHero.
        if (_state == CEnemyManager.ENEMY_STATE.ST_ATTACK1)
        {
            CHero hero = c.gameObject.GetComponent<CHero>();
            if (hero != null)
            {
                int iDamage = strEnemyConfig.iDamage;
                if (UnityEngine.Random.Range(0f, 1f) < strEnemyConfig.fCriticalChance)
                {
                    // A critical hit adds a random fraction of base damage: iDamage 10 with a roll
                    // of 0.5 between fCriticalDamageMin and fCriticalDamageMax deals 15.
                    iDamage += (int)((float)strEnemyConfig.iDamage * UnityEngine.Random.Range(strEnemyConfig.fCriticalDamageMin, strEnemyConfig.fCriticalDamageMax));
                    hEventHeroReceiveDamage.bCriticalDamage = true;
                }
                else
                {
                    hEventHeroReceiveDamage.bCriticalDamage = false;
                }
                hero.CauseDamage(iDamage, this);
                // One event object is reused for every hit by this enemy, its fields overwritten
                // before each newEvent call.
                hEventHeroReceiveDamage.fTime = Time.time;
                hEventHeroReceiveDamage.goOwner = base.gameObject;
                hEventHeroReceiveDamage.goHero = hero.gameObject;
                hEventHeroReceiveDamage.iDamage = iDamage;
                eventManager.newEvent(hEventHeroReceiveDamage, true);
            }
        }
    }

    //-------------------------------------------------
    //Status
    //--------
    public override void setState(CEnemyManager.ENEMY_STATE state)
    {
        // The state is stored before the entry effects, so anything reached from the switch
        // already sees the new state.
        _state = state;
        switch (_state)
        {
            case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:
                if (_binFlames) deflame();
                behavior.ResetMovementSpeed();
                // Integer Range excludes the upper bound, so this yields 1 to 4.
                _iNavWaypoint = UnityEngine.Random.Range(1, 5);
                behavior.EnableNavAgent();
                float fScale = UnityEngine.Random.Range(scaleIndex, scaleIndexB);
                // The random amount is added to the current scale rather than the initial one;
                // reset restores _initialScale between uses.
                EnemyTransform.localScale = new Vector3(EnemyTransform.localScale.x + fScale, EnemyTransform.localScale.y + fScale, EnemyTransform.localScale.z + fScale);

                OnBornToKill(false);
                playAnimation("Spawn", 0.0f, 1.0f);
                break;
            case CEnemyManager.ENEMY_STATE.ST_ATTACK1:
                EnableCollider(true);
                playAnimation("Jump3Spins", 0.0f, 1.0f);
                // Sets the playback speed of the clip playAnimation just made current.
                AnimationComponent[sCurrentAnimation].speed = 1.1f;
                break;
            case CEnemyManager.ENEMY_STATE.ST_ATTACK2:
                EnableCollider(true);
                // The Attack2 and Attack1 clips start only once fNextAttackTime has run out; the
                // collider is enabled either way.
                if (fNextAttackTime <= 0)
                {
                    playAnimation("Attack2", 0.0f, 1.0f);
                }
                break;

            case CEnemyManager.ENEMY_STATE.ST_ATTACK3:
                EnableCollider(true);
                if (fNextAttackTime <= 0)
                {
                    if (AnimationComponent["Attack1"])
                    {
                        playAnimation("Attack1", 0.0f, 1.0f);
                    }
                    else
                    {
                        playAnimation("Walk", 0.0f, 1.0f);
                    }
                }
                break;

            case CEnemyManager.ENEMY_STATE.ST_EXPLODE:
                // StartCoroutine needs an active GameObject, so an inactive enemy skips the
                // explosion and goes straight to ST_FADEOUT.
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine(waitAnimasion());
                }
                else
                {
                    setState(CEnemyManager.ENEMY_STATE.ST_FADEOUT);
                }
                EnableCollider(false);
                // Navigation is stopped before the agent is disabled, because StopNavigation does
                // nothing on a disabled agent.
                behavior.StopNavigation();
                behavior.DisableNavigationAgent();
                CUtil.playParticles(goDeathParticlesInstance, EnemyTransform.position);
                break;
            case CEnemyManager.ENEMY_STATE.ST_CHASE:
                EnableCollider(true);
                break;
            case CEnemyManager.ENEMY_STATE.ST_WALK:
                
                EnableCollider(true);
                // Within 3 meters plain Walk is used; farther away, Walk and WalkB are chosen with
                // equal chance when WalkB exists.
                if (this.TargetDistance <= 3)
                {
                    AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
                    playAnimation("Walk", 0.0f, 1.0f);
                }
                else
                {
                    if (!AnimationComponent["WalkB"])
                    {
                        AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
                        playAnimation("Walk", 0.0f, 1.0f);
                    }
                    else
                    {

                        int iNumAnimation = UnityEngine.Random.Range(0, 2);

                        if (iNumAnimation == 0)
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
                }
                
        
                break;

            case CEnemyManager.ENEMY_STATE.ST_LAUGH:
             
                EnableCollider(true);
                playAnimation("Idle", 0.0f, 1.0f);
                break;

            case CEnemyManager.ENEMY_STATE.ST_FADEOUT:
                // The fade-out shader and opacity 1 give _preUpdate its starting point for the
                // fade.
                FatZombieExplodedRenderer.material.shader = FadeOutShader;
                FadeOutShaderOpacity = 1;
                break;

            case CEnemyManager.ENEMY_STATE.ST_RELEASE:
                if (_binFlames)
                {
                    // Restores the fire particle values set in Awake, which ST_FADEOUT shrank.
                    fireEffect.GetComponent<ParticleSystem>().startSize = 7;
                    fireEffect.GetComponent<ParticleSystem>().startLifetime = LifeMultiplierByNumberOfPlayers;
                    deflame();
                }

                if (_bFrozen)
                {
                    defreeze();
                }

                if (hZone)
                {
                    // The spawn zone is told this enemy is gone before the reward roll.
                    hZone.enemyDead(_type);
                }
              
                CLevelManager.STRREWARDCONFIG[] m_RewardConfiguration = levelManager.getRewardConf();
           
                // fRand is in [0, 99). Below both chances a coin drops with 50% odds; between
                // entry 1's and entry 0's chance a coin always drops; otherwise none. With chances
                // 30 and 10, a roll of 5 gives a coin half the time, 20 always, 50 never. Both
                // drops use entry 0's configuration.
                float fRand = UnityEngine.Random.Range(0f, 99.0f);
                if (fRand < m_RewardConfiguration[0].fChance)
                {
                    if (fRand < m_RewardConfiguration[1].fChance)
                    {
                        if (UnityEngine.Random.Range(0, 2) == 0)
                        {
                            _hItemManager.respawnReward(CItemManager.REWARD_TYPE.TYPE_COIN, m_RewardConfiguration[0], EnemyTransform.position);
                        }
                    }
                    else
                    {
                        _hItemManager.respawnReward(CItemManager.REWARD_TYPE.TYPE_COIN, m_RewardConfiguration[0], EnemyTransform.position);
                    }
                }

                break;
            case CEnemyManager.ENEMY_STATE.ST_RUNAWAY:
                if (!AnimationComponent.IsPlaying("Walk"))
                {
                    AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
                    playAnimation("Walk", 0.0f, 1.0f);
                }
                // The run-away point goes straight to the agent, skipping SetDestination's
                // interval and position checks.
                behavior.SetRunAwayTarget(getRunAwayTargetPos(10.0f));

                break;
        
        }//switch (_state)
    }

    public override bool isAlive()
    {
        // ST_RUNAWAY and the attack states count as alive; the null and death states never do.
        if (Health <= 0 || _state == CEnemyManager.ENEMY_STATE.ST_EXPLODE || _state == CEnemyManager.ENEMY_STATE.ST_NULL
            || _state == CEnemyManager.ENEMY_STATE.ST_RELEASE || _state == CEnemyManager.ENEMY_STATE.ST_FADEOUT)
        {
            return false;
        }
        return true;
    }

    public override CEnemyManager.ENEMY_STATE getState()
    {
        return _state;
    }

    public override CEnemyManager.ENEMY_TYPE getType()
    {
        return _type;
    }

    public override void setType(CEnemyManager.ENEMY_TYPE type)
    {
        _type = type;
    }

    //------------------------------------------------
    public override void setConfig(CLevelManager.STRENEMYCONFIG strConf)
    {
        strEnemyConfig = strConf;

        // Survival scales life by the match's survival factor; arcade by difficulty 0, 1, 2 as ×1,
        // ×1.4, ×2. In any other mode neither branch assigns, so the scaling below starts from
        // whatever _iMaxLife already holds.
        if (_gameManager.getMode() == CGameManager.MODES.MODE_SURVIVAL_SP)
            Health = _iMaxLife = (int)(strEnemyConfig.iLife* matchConfiguration.currentSurvivalFactorForEnemies);
        else if (_gameManager.getMode() == CGameManager.MODES.MODE_ARCADE)
        {
            if (_hProfile.getDifficulty(false) == 0)
                Health = _iMaxLife = strEnemyConfig.iLife;
            else if (_hProfile.getDifficulty(false) == 1)
                Health = _iMaxLife = (int)((strEnemyConfig.iLife) * 1.4f);
            else if (_hProfile.getDifficulty(false) == 2)
                Health = _iMaxLife = (int)((strEnemyConfig.iLife) * 2);
        }

        //EXTRA NUMPLAYERS
        _iMaxLife += (int)((matchConfiguration.getNumPlayers() - 1) * LifeMultiplierByNumberOfPlayers * _iMaxLife);
        // Each extra player adds LifeMultiplierByNumberOfPlayers times the base life. Example:
        // iLife 100 on arcade difficulty 1 gives 140; with two players and multiplier 0.5 it
        // becomes 140 + 0.5 * 140 = 210, and Health starts at 210.
        Health = _iMaxLife;

        //NEW UI. State send iMaxLife
        iMaxLife = _iMaxLife;

        fRotationSpeed = strEnemyConfig.fRotationSpeed;
        fBetweenAttackTime = strEnemyConfig.fBetweenAttackTime;
        scaleIndex = strEnemyConfig.fScaleIndex;
        scaleIndexB = strEnemyConfig.fScaleIndexB;
        

        if (strEnemyConfig.respawnType == CBehaviorFactory.RESPAWN_TYPE.CHANGE_ZONE)
        {
            bChangeZone = true;
        }
        else
        {
            bChangeZone = false;
        }

        // The behavior is created once per instance; on reuse only Respawn runs, so a later
        // config's behaviorNode does not replace it, and the attack object is likewise kept.
        if (behavior == null)
        {
            behavior = CBehaviorFactory.createBehavior(this, strEnemyConfig.behaviorNode);
        }
        else
        {
            behavior.Respawn();  //In case of reuse current behavior for a new enemy
        }

        if (attack == null)
        {
            attack = CAttackFactory.createAttack(this, strEnemyConfig.behaviorNode);
        }

    }

    public void setMoveSpeed(float moveSpeed)
    {
        fCurrentMoveSpeed = moveSpeed;
    }


    public IEnumerator waitAnimasion()
    {
        // _preUpdate reads this flag when deciding whether to leave ST_EXPLODE.
        _bWaitingAnimasion = true;
        if (_bFrozen)
        {
            // A frozen enemy's explosion keeps the freeze tint; color and intensity are restored
            // at the end.
            FatZombieExplodedRenderer.material.color = FreezeColor;
            FatZombieExplodedRenderer.material.SetFloat(ShaderIntensityNameID, FreezeIntensity);
        }
       _explosion.transform.position = EnemyTransform.position;
      _explosion.SetActive(true);
      EnemyRenderer.enabled = false;
       // Spawn plays for 0.1 seconds and is then stopped, holding that pose.
       playAnimation("Spawn", 0.0f, 1.0f);
        
        yield return new WaitForSeconds(0.1f);

        AnimationComponent.Stop();

        yield return new WaitForSeconds(1f);
        _explosion.SetActive(false);
        // The enemy deactivates itself 1.1 seconds after exploding; the body renderer is
        // re-enabled afterward so a reused instance is visible.
        gameObject.SetActive(false);
        EnemyRenderer.enabled = true;
        
        FatZombieExplodedRenderer.material.color = OriginalColor;
        FatZombieExplodedRenderer.material.SetFloat(ShaderIntensityNameID, OriginalIntensity);
        _bWaitingAnimasion = false;
    }

    protected override void freeze()
    {
        base.freeze();
        // The agent stays disabled while frozen, and defreeze turns it back on.
        behavior.DisableNavigationAgent();
    }

    protected override void defreeze()
    {
        base.defreeze();
        behavior.EnableNavAgent();
    }

    public override bool isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT statusEffect)
    {
        // A timer of exactly 0 still counts as active; only negative values mean off.
        if (_statusEffect[(int)statusEffect].fCurrentTime < 0)
        {
            return false;
        }
        return true;
    }

    protected override void LevelStateChanged(CLevelManager.STATES State)
    {
        switch (State)
        {
            case CLevelManager.STATES.STATE_PAUSE:
                // Only living enemies are paused or resumed; enemies in the death states are left
                // as they are.
                if (isAlive())
                    pause();
                break;
            case CLevelManager.STATES.STATE_RESUME:
                if (isAlive())
                    resume();
                break;
            case CLevelManager.STATES.STATE_GAME:
                _bPauseWave = false;
                break;
            // Completing the mission sets _bPauseWave, which makes Update stop right after
            // _preUpdate.
            case CLevelManager.STATES.STATE_COMPLETE_MISSION:
                _bPauseWave = true;
                break;
        }
    }

    public override void pause()
    {
        base.pause();
        ///Whe have check enemy is alive or dead 
        behavior.StopNavigation();
    }

    public override void resume()
    {
        base.resume();
        ///Whe have check enemy is alive or dead 
        if (!_bFrozen)
        {
            // Navigation is not resumed while frozen.
            behavior.ResumeNavigation();
        }
    }

    public override void setZone(CSpawnZone pZone)
    {
        hZone = pZone;
    }

    public override void changeTarget()
    {
        // Only raises the flag; the new target is fetched on the next Update.
        bFindTarget = true;
    }
}
