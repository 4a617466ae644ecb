/*
 * Runs a pooled zone enemy: it picks a target through the level manager, shoots pooled bullets at
 * it in single or burst volleys when it is close and in front, and can immolate to deal area
 * damage. Update drives each frame: status-effect timers in _preUpdate, burn damage, the shot
 * cooldown, picking a target, and passing movement to a CBehavior object while the target is
 * within fIADistance. setState is the state machine: each change sets animations, the collider and
 * navigation, and runs the death chain ST_EXPLODE, ST_FADEOUT, ST_RELEASE, which may drop a coin,
 * tells the spawn zone and deactivates the object for reuse. behavior and attack are created only
 * in setConfig, so it has to run before setState or Update reach them. Burst coroutines share
 * _vTarget, _iShootsLeft and _ftimeBetweenBulletsLeft so that pause and resume can carry on a
 * volley.
 */
using UnityEngine;
using System.Collections;

/**
 *  @brief Clase que define al enemigo que realiza una piedra
 */
public class CEnemyGenericZone : CEnemy {
    /// <summary>
    /// Update calls behavior updates only while the distance to the target is at most fIADistance.
    /// </summary>
    [Header("Zone Enemy")]
    /// Radio de distancia de jugador para comportarse de forma Inteligente
    public float fIADistance;
    /// <summary>
    /// Multiplies a unit direction in shoot, so it is the rigidbody speed of every bullet fired.
    /// </summary>
    public float _fBulletSpeed;
    /// <summary>
    /// Prefab cloned 40 times in Awake; whether it carries CBulletBone or CBulletTree decides which
    /// damage field setConfig writes into the pool.
    /// </summary>
    public GameObject _goBullet;

    [Header("Aux Sounds")]
    public AudioClip EnemyImmolationDeathAC;
    /// <summary>
    /// Played once per successful shoot call, even when three bullets leave together.
    /// </summary>
    public AudioClip EnemyShootAC;

    /// <summary>
    /// When true, the next Update asks the level manager for a new target; set by Awake, reset and
    /// changeTarget.
    /// </summary>
    private bool bFindTarget;
    /// <summary>
    /// Stays TYPE_MAX until setType; Update only fires for the six zone types it checks.
    /// </summary>
    private CEnemyManager.ENEMY_TYPE _type;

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
    public bool bDebug;
    [System.NonSerialized]
    public CSpawnZone hZone;

    /// <summary>
    /// Shot cooldown counting down in Update; each reset rolls fBetweenShots plus a random value
    /// from -1 to 3, so fBetweenShots 4 gives 3 to 7 seconds.
    /// </summary>
    private float _fTimeBetweenShots;
    /// <summary>
    /// Fixed pool of 40 bullets; shoot activates the first inactive ones, and if all are active no
    /// bullet leaves.
    /// </summary>
    private GameObject[] _goBullets;
    /// <summary>
    /// Flat unit direction to the target saved by _updateShoot and read by the burst coroutines.
    /// </summary>
    private Vector3 _vTarget;

    private Vector3 _initialScale;
    private CItemManager _hItemManager;
    private float _fFactor;                                         ///< Factor de aporte de vida a matar al enemigo
    private CGameManager _gameManager;
    private GameObject _goExplosionParticles;
    private bool _bWaitingAnimasion;                                ///< Indica si estamos en la animación Immolation

    [System.NonSerialized]
    public float _fDamageRadiusFat;
    [System.NonSerialized]
    public float _fDamageDurationFat;

    private Camera _cam;
    /// <summary>
    /// Set to a random 1 to 4 on spawn; Random.Range with ints leaves out the upper bound.
    /// </summary>
    private int _iNavWaypoint;
    private bool _bHeroIsTarget;
    /// <summary>
    /// True when the config asks for more than one shot per volley; cleared while a burst coroutine
    /// runs and set back at its end, so it also marks that a new burst may start.
    /// </summary>
    private bool _bMultipleShoots;
    private int _iNumberOfShoots;
    /// <summary>
    /// Shots still owed in the current burst, used by ResumeMultipleShots after a pause.
    /// </summary>
    private int _iShootsLeft;
    private float _fTimeBetweenBullets;
    /// <summary>
    /// Time left before the next burst bullet; _updateShoot counts it down and resume waits that
    /// long.
    /// </summary>
    private float _ftimeBetweenBulletsLeft;
    /// <summary>
    /// Stored by SetZone and only read back through GetZoneCenter and GetZoneRadius here.
    /// </summary>
    private Vector3 _ZoneCenter;
    private float _fZoneRadius;
    /// <summary>
    /// Target distance at or below which Update tries to fire; taken from the config.
    /// </summary>
    private float _fZoneShootingRadius;
    /// <summary>
    /// _updateShoot compares it with the square of an angle in radians, so the test passes while
    /// that angle is under about 13.4 radians.
    /// </summary>
    private float _fAngleMax = 180.0f;
    /// <summary>
    /// Adds two side bullets per shot, each turned by _fBulletAngle from the main direction.
    /// </summary>
    public bool bThreeBullets = true;
    /// <summary>
    /// In radians and replaced by the config; 0.4 is about 23 degrees.
    /// </summary>
    private float _fBulletAngle = 0.4f;
    /// <summary>
    /// In degrees; both _updateShoot and shoot need the target within 15 degrees of the enemy's
    /// forward vector.
    /// </summary>
    private float _fVisionAngle = 15.0f;
    /// <summary>
    /// Cleared on ST_EXPLODE so no bullet leaves while dying; set again on ST_BORN_TO_KILL.
    /// </summary>
    private bool _bCanShoot;
    /// <summary>
    /// While set, _preUpdate shrinks the fire particles each frame for an enemy that dies burning.
    /// </summary>
    private bool _bFlameFadeOut;
    /// <summary>
    /// Set when immolation starts so that ST_EXPLODE skips the normal death sound.
    /// </summary>
    private bool _bImmolate;
    /// <summary>
    /// enemyPosition and shootTarget hold a snapshot taken before a burst wait, so each shot uses
    /// the values saved before its delay.
    /// </summary>
    private Vector3 enemyPosition;
    private Vector3 shootTarget;

    // GETTERS
   /** @brief Propiedad que devuelve la camara principal*/
    public Camera cam
    {
        get { return _cam; }
        set { _cam = value; }
    }

    /** @brief Funcion que devuelve el waypoint en el que se encuentra el enemigo en el nav_mesh*/
    public int iNavWaypoint() { return _iNavWaypoint; }    

    /** @brief Funcion que devuelve si el enemigo ha escogido como target al héroe*/
    public bool bHeroIsTarget() { return _bHeroIsTarget; }

    /** @brief Funcion que devuelve el radio de la zona de disparo del enemigo*/
    public float fZoneShootingRadius() { return _fZoneShootingRadius; }

    /// <summary>
    /// Gets managers, hides the explosion child, saves the starting scale and builds the bullet
    /// pool once, so later spawns reuse these objects.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();  
        _bCanShoot = true;

        timeBurn = ratioSecsBurn;
        // Needs an object tagged MainCamera with a Camera component.
        cam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();

        enemyManager = CGameManager.instanceEnemyManager();
        eventManager = CGameManager.instanceEventManager();
        _hItemManager = CGameManager.instanceItemManager();

        hEventHeroReceiveDamage = new CEventHeroReceiveDamage();

        _gameManager = GameObject.Find("Managers").GetComponent<CGameManager>();

        _type = CEnemyManager.ENEMY_TYPE.TYPE_MAX;
        _state = CEnemyManager.ENEMY_STATE.ST_NULL;
        // One slot per status effect; _preUpdate lowers every timer each frame.
        _statusEffect = new CStatusEfectManager.STRSTATUSEFFECT[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_MAX];
        
        // Needs a child named BlastBombExplosion under EnemyTransform.
        _goExplosionParticles = EnemyTransform.FindChild("BlastBombExplosion").gameObject;
        _goExplosionParticles.SetActive(false);

        _initialScale = EnemyTransform.localScale;

        bFindTarget = true;
        _bFlameFadeOut = false;

        // Same particle values that ST_RELEASE restores after a burning death fade.
        fireEffect.GetComponent<ParticleSystem>().startSize = 7.0f;
        fireEffect.GetComponent<ParticleSystem>().startLifetime = LifeMultiplierByNumberOfPlayers;

        _bLightened = false;
        _bImmolate = false;

         // Each pooled bullet is created at the enemy and disabled, so shoot can take any inactive
         // one.
         _goBullets = new GameObject[40];
        for (int iI = 0; iI < _goBullets.Length; ++iI)
        {
            if (_goBullets[iI] == null)
                _goBullets[iI] = (GameObject)GameObject.Instantiate(_goBullet, EnemyTransform.position, Quaternion.Euler(Vector3.zero));

            _goBullets[iI].SetActive(false);
        }     
    }

    /// <summary>
    /// Brings a pooled enemy back to its unspawned state before reuse.
    /// </summary>
    public override void reset()
    {
        base.reset();

        // ST_BORN_TO_KILL adds a random amount to the current scale, so without this the enemy
        // would grow on every respawn.
        EnemyTransform.localScale = _initialScale;

        _type = CEnemyManager.ENEMY_TYPE.TYPE_MAX;
        _state = CEnemyManager.ENEMY_STATE.ST_NULL;
        bFindTarget = true;

        // The collider stays off until a state in setState turns it on.
        EnableCollider(false);
    }

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Called from Update after base.Update to move the death chain forward and run freeze and
    /// flame timers.
    /// </summary>
    protected void _preUpdate()
    {
        // At 60 fps startSize falls 0.25 per frame, so 7 reaches zero in about 0.47 seconds.
        if (_bFlameFadeOut)
        {
            fireEffect.GetComponent<ParticleSystem>().startSize -= Time.deltaTime * 15.0f;
            fireEffect.GetComponent<ParticleSystem>().startLifetime -= Time.deltaTime * 25.0f;
        }

        switch (_state)
        {
            case CEnemyManager.ENEMY_STATE.ST_EXPLODE:
                // Precedence groups this as three cases: DeadB exists and no death clip plays,
                // DeadB is missing and DeadA has stopped, or waitAnimasion has cleared its flag
                // after 1.1 seconds, which on its own is enough.
                if ((this.AnimationComponent["DeadB"] && !this.AnimationComponent.IsPlaying("DeadB") && !this.AnimationComponent.IsPlaying("DeadC") && !this.AnimationComponent.IsPlaying("DeadA")) || (!this.AnimationComponent["DeadB"] && !this.AnimationComponent.IsPlaying("DeadA") || !_bWaitingAnimasion))
                {
                    setState(CEnemyManager.ENEMY_STATE.ST_FADEOUT);
                }
            break;

            case CEnemyManager.ENEMY_STATE.ST_FADEOUT:     
                EnemyRenderer.material.SetFloat(ShaderOpacityNameID, FadeOutShaderOpacity);

                if (ShadowRenderer != null)
                {
                    ShadowRenderer.material.SetFloat(ShaderOpacityNameID, FadeOutShaderOpacity);
                }

                // Opacity starts at 1 and falls 2 per second, so the fade lasts about half a
                // second before ST_RELEASE.
                FadeOutShaderOpacity -= Time.deltaTime * 2.0f;
                if (FadeOutShaderOpacity <= 0)
                {
                    setState(CEnemyManager.ENEMY_STATE.ST_RELEASE);
                }
            break;
            
            default:
                // Timers go below zero after they run out; isStatusEffectActivate treats negative
                // values as inactive.
                for (int iI = 0; iI < (int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_MAX; ++iI)
                {
                    _statusEffect[iI].fCurrentTime -= Time.deltaTime;
                }

                // While freeze or flame time remains, the method returns before ResumeAnimations.
                if (_bFrozen)
                {
                    if (_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE].fCurrentTime <= 0)
                        defreeze();
                    else return;
                }
                if (_binFlames)
                {
                    if (_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER].fCurrentTime <= 0)
                        deflame();
                    else return;
                }

                ResumeAnimations();
                
            break;
        }
    }

    /// <summary>
    /// Per-frame logic; the order matters because _preUpdate may move the death chain forward
    /// before the shot and movement code reads _state.
    /// </summary>
    protected override void Update()
    {
        if (_bPause) return;

        base.Update();        
        _preUpdate();
        // A wave pause still lets status timers and death fades run but stops burning, shooting
        // and movement.
        if (_bPauseWave) return;

        if (_binFlames)
        {
            // Deals damageBurn once per second while burning and credits any kill to the hero who
            // set the flames.
            if (timeBurn < 0.0f)
            {
                timeBurn = 1.0f;
                if (CauseDamage(damageBurn, this)) heroManager.addEnemyKilled(FlamesCausedByHeroIndex, 1, EnemyTransform, _iMaxLife, _type);
            }
            else
            {
                timeBurn -= Time.deltaTime;
            }
        }

        else
        {
            // Keeps the timer at 1 while not burning, so the first burn tick comes a full second
            // after catching fire.
            timeBurn = 1.0f;
        }

        //Decrementar el tiempo entre ataques.
        if ((_state != CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL) && (_state != CEnemyManager.ENEMY_STATE.ST_RELEASE)
            && (_state != CEnemyManager.ENEMY_STATE.ST_EXPLODE) && (_state != CEnemyManager.ENEMY_STATE.ST_FADEOUT))
        {
            // The cooldown only runs in living, non-spawning states.
            if (_fTimeBetweenShots > 0)
            {
                _fTimeBetweenShots -= Time.deltaTime;
            }

            if ((_fTimeBetweenShots <= 0) && !_bPause && !_bFrozen && !_bPauseWave && !isTargetDead())
            {
                // Outside the shooting radius the cooldown is rolled again, so a target that walks
                // in still waits a fresh 3 to 7 seconds when fBetweenShots is 4.
                if (TargetDistance <= _fZoneShootingRadius)
                {
                    if ((_type == CEnemyManager.ENEMY_TYPE.TYPE_SKELETON_ZONE) || (_type == CEnemyManager.ENEMY_TYPE.TYPE_SKELETON_ZONE_2) ||
                    (_type == CEnemyManager.ENEMY_TYPE.TYPE_TROLL_ZONE) || (_type == CEnemyManager.ENEMY_TYPE.TYPE_TROLL_ZONE_2) ||
                    (_type == CEnemyManager.ENEMY_TYPE.TYPE_VAMPIREZOMBIE_ZONE) || (_type == CEnemyManager.ENEMY_TYPE.TYPE_VAMPIREZOMBIE_ZONE_2))
                    {
                        _updateShoot();
                    }
                }
                else
                {
                    _fTimeBetweenShots = strEnemyConfig.fBetweenShots + Random.Range(-1.0f, 3.0f);
                }
            }
        }

        // Picks a new target when there is none, it is inactive in the hierarchy, or bFindTarget
        // asks for one.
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
            // Distances are refreshed every 0.15 seconds; changeTarget sets bFindTarget, so the
            // next frame asks again and the target is chosen anew at that rate.
            CheckDistanceTimer += Time.deltaTime;
            if (CheckDistanceTimer > 0.15)
            {
                // Update the target
                changeTarget();                                

                // Actualizamos la distancia
                TargetDistance = Vector3.Distance(TargetTransform.position, EnemyTransform.position);
                // distanceToHeroes is indexed by player number and must hold at least
                // getNumPlayers entries.
                for (int i = 0; i < heroManager.getNumPlayers(); ++i)
                {
                    distanceToHeroes[i] = Vector3.Distance(heroManager.getHero(i).gameObject.transform.position, EnemyTransform.position);
                }
               
                CheckDistanceTimer = 0;
            }
        }

        // Uses the last measured distance; under 18 units counts as the hero being targeted.
        if (TargetDistance < 18.0f) 
        { 
            _bHeroIsTarget = true; 
        }
        else
        {
            _bHeroIsTarget = false;
        }

        // Movement states are handed to behavior only near the target; attack states need nothing
        // per frame here.
        if (goTarget && TargetDistance <= fIADistance)
        {
            behavior.initUpdate();

            switch (_state)
            {
                case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:
                    if (!_bPause) behavior.updateBornToKill(); 
                break;
                
                case CEnemyManager.ENEMY_STATE.ST_CHASE:
                    if (!_bFrozen && !_bPause) behavior.updateChase(goTarget);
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
                break;
            }
        }       
    }

    /// <summary>
    /// Keeps an area for later reads; the spawn zone object used on release is set by setZone
    /// instead.
    /// </summary>
    public void SetZone(Vector3 center, float radius)
    {
        _ZoneCenter = center;
        _fZoneRadius = radius;
    }

    public Vector3 GetZoneCenter()
    {
        return _ZoneCenter;
    }

    public float GetZoneRadius()
    {
        return _fZoneRadius;
    }

    /** @brief Funcion que ejecuta un ataque radial sin usar la animation clip*/
    public void makeAttack(GameObject target, float attackRadius)
    {
        attack.makeAttack(target, attackRadius);
    }

    /** @brief Funcion que ejecuta un ataque radial usando la animation clip*/
    public void specialAttack(GameObject target, float attackRadius)
    {
        attack.makeSpecialAttack(target, attackRadius);
    }

    /** @brief Corutina que espera al final de la animación Immolate*/
    IEnumerator waitInmolate()
    {
        // Waits in 1.1 second steps and keeps waiting while the level is paused, so the explosion
        // never goes off during a pause.
        WaitForSeconds Wait = new WaitForSeconds(1.1f);
        do
        {
            yield return Wait;
        }
        while (levelManager.getState() == CLevelManager.STATES.STATE_PAUSE);

        // If the enemy died in the meantime, nothing happens.
        if (isAlive())
        {
            if (!isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE))
            {
                CUtil.playParticles(_goExplosionParticles, EnemyTransform.position);
                PlayEnemySound(EnemyImmolationDeathAC);
                // Heroes and other enemies within _fDamageRadiusFat take the config damage before
                // the enemy itself explodes.
                heroManager.addDamageAllHeroesInArea(EnemyTransform.position, _fDamageRadiusFat, strEnemyConfig.iDamage, gameObject, this, Vector3.zero);
                enemyManager.addDamageAllEnemiesInArea(EnemyTransform.position, _fDamageRadiusFat, strEnemyConfig.iDamage, gameObject, this);
                setState(CEnemyManager.ENEMY_STATE.ST_EXPLODE);
            }
            else
            {
                // A frozen enemy waits out the rest of its freeze and goes back to walking instead
                // of exploding.
                yield return new WaitForSeconds(_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE].fCurrentTime);
                setState(CEnemyManager.ENEMY_STATE.ST_WALK);
            }
        }
    }

    /** @brief Funcion que setea el estado en que se encuentra el enemigo */
    public override void setState(CEnemyManager.ENEMY_STATE state)
    {
        _state = state;

        switch (_state)
        {            
            case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:
            
                _bCanShoot = true;
                _iNavWaypoint = UnityEngine.Random.Range(1, 5);
                behavior.EnableNavAgent();
                float fIndex = Random.Range(scaleIndex, scaleIndexB);
                // The same random offset is added to all three axes; a scale of (1,1,1) with an
                // offset of 0.3 becomes (1.3,1.3,1.3).
                EnemyTransform.localScale = new Vector3(EnemyTransform.localScale.x + fIndex, EnemyTransform.localScale.y + fIndex, EnemyTransform.localScale.z + fIndex);
                // Pooled bullets take the enemy's new scale.
                for (int iI = 0; iI < _goBullets.Length; ++iI)
                    _goBullets[iI].transform.localScale = EnemyTransform.localScale;
                OnBornToKill(false);
                playAnimation("Spawn", 0.0f, 1f);
            break;
            
            case CEnemyManager.ENEMY_STATE.ST_ATTACK1:              
                EnableCollider(true); 
                behavior.StopNavigation();

                _bImmolate = true;                
                
                    // Without an Immolation clip the error is logged, but waitInmolate still
                    // starts and the explosion still happens.
                    if (AnimationComponent.GetClip("Immolation") != null)
                    {
                        playAnimation("Immolation", 0.0f, 1f);
                    }
                    else
                    {
                        AnimationComponent.Stop();
                        Debug.LogError("Missing: Immolation animation");
                    }                

                StartCoroutine(waitInmolate());
            break;
            
            case CEnemyManager.ENEMY_STATE.ST_ATTACK2:
                EnableCollider(true); 
                if (fNextAttackTime <= 0)
                    playAnimation("Attack2", 0.0f, 1f);
            break;
            
            case CEnemyManager.ENEMY_STATE.ST_ATTACK3:
                EnableCollider(true); 
                if (fNextAttackTime <= 0)
                    if (AnimationComponent["Attack1"])
                    {
                        playAnimation("Attack1", 0.0f, 1f);
                    }
                    else
                    {
                        playAnimation("Walk", 0.0f, 1f);
                    }
            break;
            
            case CEnemyManager.ENEMY_STATE.ST_EXPLODE:
                // Stops a running burst and blocks shoot, so no bullets leave after death.
                StopCoroutine("MultipleShoots");
                _bCanShoot = false;

                if (_binFlames)
                {
                    _bFlameFadeOut = true;
                }

                // The int overload returns 0 to 2; a missing DeadB or DeadC falls back to DeadA.
                int iAnim_Rand = Random.Range(0, 3);
                switch (iAnim_Rand)
                {
                    case 0:
                        playAnimation("DeadA");
                        break;
                    case 1:
                        if (AnimationComponent["DeadB"])
                        {
                            playAnimation("DeadB");
                        }
                        else
                        {
                            playAnimation("DeadA");
                        }
                        break;
                    case 2:
                        if (AnimationComponent["DeadC"])
                        {
                            playAnimation("DeadC");
                        }
                        else
                        {
                            playAnimation("DeadA");
                        }
                        break;
                }

                if (!_bImmolate)
                {
                    PlayEnemySound(EnemyDeathAC);
                }

                // Coroutines cannot start on an inactive object, so an inactive enemy goes
                // straight to the fade.
                if (this.gameObject.activeInHierarchy)
                {
                    StartCoroutine(waitAnimasion());
                }
                else
                {
                    setState(CEnemyManager.ENEMY_STATE.ST_FADEOUT);
                }                

                EnableCollider(false);
                behavior.DisableNavigationAgent(); 
                CUtil.playParticles(goDeathParticlesInstance,EnemyTransform.position);                              
            break;
            
            case CEnemyManager.ENEMY_STATE.ST_CHASE:              
                EnableCollider(true); 
            break;
            
            case CEnemyManager.ENEMY_STATE.ST_WALK:              
                EnableCollider(true);
                if (!AnimationComponent["WalkB"])
                {
                    AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
                    playAnimation("Walk", 0.0f, 1f);
                }
                else
                {
                    int iRand = Random.Range(0, 2);
                    if (iRand == 0)
                    {
                        AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
                        playAnimation("Walk", 0.0f, 1f);
                    }
                    else
                    {
                        AnimationComponent["WalkB"].wrapMode = WrapMode.Loop;
                        playAnimation("WalkB", 0.0f, 1f);
                    }
                }
            break;
            
            case CEnemyManager.ENEMY_STATE.ST_LAUGH:              
                EnableCollider(true); 
                playAnimation("Idle");              
            break;
            
            case CEnemyManager.ENEMY_STATE.ST_FADEOUT:
                // Swaps to the fade shader and starts opacity at 1; _preUpdate lowers it.
                EnemyRenderer.material.shader = FadeOutShader;
                FadeOutShaderOpacity = 1;
            break;
            
            case CEnemyManager.ENEMY_STATE.ST_RELEASE:
                // Resets the burning particles to their Awake values before removing the flames,
                // so the next spawn starts with a full fire effect.
                if (_binFlames)
                {
                    _bFlameFadeOut = false;
                    fireEffect.GetComponent<ParticleSystem>().startSize = 7.0f;
                    fireEffect.GetComponent<ParticleSystem>().startLifetime = LifeMultiplierByNumberOfPlayers;                    
                    deflame();
                }
                if (_bFrozen)
                    defreeze();
                if (hZone)
                {
                    hZone.enemyDead(_type);
                }
                _bImmolate = false;
               
                CLevelManager.STRREWARDCONFIG[] sRewardConf = levelManager.getRewardConf();
                // With chances of 50 and 20, a roll of 10 drops a coin half the time, a roll of 30
                // always drops one, and a roll of 60 drops none.
                float fCionRand = Random.Range(0f, 99f);

                //Moneda == grano de trigo.
                if (fCionRand < sRewardConf[0].fChance)
                {
                    if (fCionRand < sRewardConf[1].fChance)
                    {                        
                        int iRand = Random.Range(0, 2);
                        if (iRand == 0)
                        {
                            _hItemManager.respawnReward(CItemManager.REWARD_TYPE.TYPE_COIN, sRewardConf[0], EnemyTransform.position);
                        }
                    }
                    else
                    {
                        _hItemManager.respawnReward(CItemManager.REWARD_TYPE.TYPE_COIN, sRewardConf[0], EnemyTransform.position);
                    }
                }

                // Deactivating returns the enemy to the pool; reset and setConfig prepare it
                // again.
                gameObject.SetActive(false);

            break;

            case CEnemyManager.ENEMY_STATE.ST_RUNAWAY:
                // Running away does not cut off immolation; otherwise it walks toward a point
                // chosen 10 units away.
                if (!AnimationComponent.IsPlaying("Immolation"))
                {
                    if(!AnimationComponent.IsPlaying("Walk"))
                    {
                        AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
                        playAnimation("Walk", 0.0f, 1f);
                    }
                    behavior.ResumeNavigation();
                    behavior.SetRunAwayTarget(getRunAwayTargetPos(10.0f));
                }

            break;
        }
    }

    /** @brief Corutina que espera al final de la animación de muerte*/
    public IEnumerator waitAnimasion()
    {
        // ST_EXPLODE in _preUpdate ends once this flag clears, even if a death clip is still
        // playing.
        _bWaitingAnimasion = true;
        yield return new WaitForSeconds(1.1f);
        _bWaitingAnimasion = false;        
    }

    /** @brief Función que indica si el enemigo está vivo*/
    public override bool isAlive()
    {
        // Health alone is not enough; enemies in the death chain or not yet spawned count as dead.
        return (Health > 0) && (_state != CEnemyManager.ENEMY_STATE.ST_EXPLODE) && (_state != CEnemyManager.ENEMY_STATE.ST_NULL)
            && (_state != CEnemyManager.ENEMY_STATE.ST_RELEASE) && (_state != CEnemyManager.ENEMY_STATE.ST_FADEOUT);
    }

    /** @brief Función que devuelve el estado en que se encuentra el enemigo*/
    public override CEnemyManager.ENEMY_STATE getState()
    {
        return _state;
    }

    /** @brief Función que devuelve el tipo de enemigo*/
    public override CEnemyManager.ENEMY_TYPE getType()
    {
        return _type;
    }

    /** @brief Función que setea el tipo de enemigo*/
    public override void setType(CEnemyManager.ENEMY_TYPE type)
    {
        _type = type;
    }

    /** @brief Función que setea la configuración del enemigo a partir del xml*/
    public override void setConfig(CLevelManager.STRENEMYCONFIG strConf)
    {
        strEnemyConfig = strConf;

        // Survival scales life by the match factor and arcade scales it by difficulty; in any
        // other mode this method leaves _iMaxLife as it was before the player bonus below.
        if (_gameManager.getMode() == CGameManager.MODES.MODE_SURVIVAL_SP)
        {
            _iMaxLife = Health = (int)(strEnemyConfig.iLife * matchConfiguration.currentSurvivalFactorForEnemies);
        }
        else if (_gameManager.getMode() == CGameManager.MODES.MODE_ARCADE)
        {
            if (_hProfile.getDifficulty(false) == (int)CProfile.DIFFICULTY.DIFFICULTY_NORMAL)
            {
                _iMaxLife = Health = strEnemyConfig.iLife;
            }
            else if (_hProfile.getDifficulty(false) == (int)CProfile.DIFFICULTY.DIFFICULTY_HARD)
            {
                _iMaxLife = Health = (int)(strEnemyConfig.iLife * 1.4f);
            }
            else if (_hProfile.getDifficulty(false) == (int)CProfile.DIFFICULTY.DIFFICULTY_NIGHTMARE)
            {
                _iMaxLife = Health = (int)(strEnemyConfig.iLife * 2.0f);
            }
        }
        // Each extra player adds LifeMultiplierByNumberOfPlayers of the life; 100 life with 2
        // players and 0.5 gives 150.
        _iMaxLife += (int)((matchConfiguration.getNumPlayers() - 1) * LifeMultiplierByNumberOfPlayers * _iMaxLife);
        Health = _iMaxLife;
        iMaxLife = _iMaxLife;

        _fTimeBetweenShots = strEnemyConfig.fBetweenShots + Random.Range(-1.0f, 3.0f);
        fRotationSpeed = strEnemyConfig.fRotationSpeed;
        fBetweenAttackTime = strEnemyConfig.fBetweenAttackTime;
        _fZoneShootingRadius = strEnemyConfig.fZoneShootingRadius;
        _fBulletAngle = strEnemyConfig.fBulletAngle;
        _iNumberOfShoots = strEnemyConfig.iNumberOfShoots;
        _fTimeBetweenBullets = strEnemyConfig.fBetweenBullets;
       
        scaleIndex = strEnemyConfig.fScaleIndex;
        scaleIndexB = strEnemyConfig.fScaleIndexB;
        
        // A shot count of zero or less only logs an error and leaves _bMultipleShoots unchanged.
        if (_iNumberOfShoots == 1) _bMultipleShoots = false;
        else if (_iNumberOfShoots > 1) _bMultipleShoots = true;
        else Debug.LogError(_type + " => ERROR: please, set a number of shots bigger than 0 in the xml of this level");

        if (strEnemyConfig.respawnType == CBehaviorFactory.RESPAWN_TYPE.CHANGE_ZONE) bChangeZone = true;
        else bChangeZone = false;
        
        if (behavior == null)
            behavior = CBehaviorFactory.createBehavior(this, strEnemyConfig.behaviorNode);
        else
            behavior.Respawn();
 
        if (attack == null)
            attack = CAttackFactory.createAttack(this, getType(), strEnemyConfig.behaviorNode);

        // Config damage is written into every pooled bullet; only CBulletBone and CBulletTree
        // prefabs get it.
        if (_goBullet.GetComponent<CBulletBone>() != null)
        {
            for (int iI = 0; iI < _goBullets.Length; ++iI)
             {
                _goBullets[iI].GetComponent<CBulletBone>().iDamageShootAttack = strEnemyConfig.iDamage;
             }
        }
        else if (_goBullet.GetComponent<CBulletTree>() != null)
        {
            for (int iI = 0; iI < _goBullets.Length; ++iI)
            {
                _goBullets[iI].GetComponent<CBulletTree>().iDamageShootAttack = strEnemyConfig.iDamage;
            }
        }
    }

    public void setMoveSpeed(float moveSpeed)
    {
        fCurrentMoveSpeed = moveSpeed;
    }

    protected override void freeze()
    {
        base.freeze();
        behavior.DisableNavigationAgent();
    }

    protected override void defreeze()
    {
        base.defreeze();
        behavior.EnableNavAgent();
    }
    
    public override bool isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT statusEffect)
    {
        // A timer of exactly zero still counts as active; only negative time means inactive.
        return !(_statusEffect[(int)statusEffect].fCurrentTime < 0);
    }

    protected override void LevelStateChanged(CLevelManager.STATES State)
    {
        switch (State)
        {
            case CLevelManager.STATES.STATE_PAUSE:
               // Dead or dying enemies ignore pause and resume.
               if (isAlive()) pause();
            break;

            case CLevelManager.STATES.STATE_RESUME:
                if (isAlive()) resume();
            break;

            case CLevelManager.STATES.STATE_GAME:
                _bPauseWave = false;
            break;

            case CLevelManager.STATES.STATE_COMPLETE_MISSION:
                _bPauseWave = true;
            break;
        }         
    }

    public override void pause()
    {
        base.pause();
        // When _bMultipleShoots is false, which includes a running burst, all coroutines stop,
        // including waitInmolate; resume restarts both.
        if (!_bMultipleShoots)
        {
            StopAllCoroutines();
        }
        behavior.StopNavigation();
    }   

    public override void resume()
    {
        base.resume();
        if (!_bMultipleShoots)
        {
            // Carries on firing after the interval that was left at pause, then MultipleShoots
            // fires the shots still owed.
            StartCoroutine(ResumeMultipleShots(_ftimeBetweenBulletsLeft));
            if (_state == CEnemyManager.ENEMY_STATE.ST_ATTACK1)
            {
                StartCoroutine(waitInmolate());
            }
        }
        if (!_bFrozen)
            behavior.ResumeNavigation();
    }

    /** @brief Función que setea la zona de aparición del enemigo*/
    public override void setZone(CSpawnZone pZone)
    {
        hZone = pZone;
    }

    private void _updateShoot()
    {
        // Fires only while the cooldown is done and the target lies within the vision angle.
        if (goTarget && (_fTimeBetweenShots <= 0) && Vector3.Angle(this.transform.forward, TargetTransform.position - this.transform.position) < _fVisionAngle)
        {
            float fDx = TargetTransform.position.x - EnemyTransform.position.x;
            float fDz = TargetTransform.position.z - EnemyTransform.position.z;
            // Difference in radians between the forward heading and the heading to the target on
            // the XZ plane.
            float fAngle = Mathf.Atan2(EnemyTransform.forward.z, EnemyTransform.forward.x) - Mathf.Atan2(fDz, fDx);

            if ((fAngle * fAngle) < _fAngleMax)
            {
                // The aim ignores height, so bullets fly level.
                _vTarget = TargetTransform.position - EnemyTransform.position;
                _vTarget.y = 0;
                _vTarget.Normalize();

                if (_iNumberOfShoots == 1)
                {
                    shoot(EnemyTransform.position, _vTarget);
                }
                else if (_iNumberOfShoots > 1)
                {
                    
                    // A new burst starts only when none is running; _bMultipleShoots stays false
                    // until MultipleShoots ends.
                    if (_bMultipleShoots)
                    {
                        _ftimeBetweenBulletsLeft = _fTimeBetweenBullets;
                        _iShootsLeft = _iNumberOfShoots;
                        enemyPosition = Vector3.zero;
                        shootTarget = Vector3.zero;
  
                        StartCoroutine(MultipleShoots(_iNumberOfShoots));
                        _bMultipleShoots = false; // this is set to true in the coroutine MultipleShoots
                    }
                    // Counts down the time to the next burst bullet so resume can continue from
                    // it.
                    if (!_bPause) _ftimeBetweenBulletsLeft -= Time.deltaTime;
                }
                else
                {
                    Debug.LogError(_type + " => ERROR: please, set a number of shots bigger than 0 in the xml of this level");
                }
            }
        }
    }

    public bool shoot(Vector3 vPosition, Vector3 vDir)
    {
        // Bullets appear one unit above the enemy; returns true whenever these checks pass, even
        // if the pool had no inactive bullet.
        if (_bCanShoot && Vector3.Angle(this.transform.forward, TargetTransform.position - this.transform.position) < _fVisionAngle)
        {
            PlayEnemySound(EnemyShootAC);
            for (int iI = 0; iI < _goBullets.Length; ++iI)
            {
                if (!_goBullets[iI].activeInHierarchy)
                {
                    _goBullets[iI].transform.position = CUtil.setVectorYValue(EnemyTransform.position, EnemyTransform.position.y + 1.0f);
                    _goBullets[iI].SetActive(true);
                    _goBullets[iI].GetComponent<Rigidbody>().velocity = vDir * _fBulletSpeed;
                    break;
                }
            }

            if (bThreeBullets)
            {
                for (int iI = 0; iI < _goBullets.Length; ++iI)
                {
                    if (!_goBullets[iI].activeInHierarchy)
                    {
                        float fAngle = Mathf.Atan2(vDir.z, vDir.x);

                        _goBullets[iI].transform.position = CUtil.setVectorYValue(EnemyTransform.position, EnemyTransform.position.y + 1.0f);
                        _goBullets[iI].SetActive(true);
                        // Side bullets turn the main heading by minus and plus _fBulletAngle; for
                        // direction (1,0,0) and 0.4 this one moves along about (0.92,0,-0.39).
                        _goBullets[iI].GetComponent<Rigidbody>().velocity = new Vector3(Mathf.Cos(fAngle - _fBulletAngle), 0, Mathf.Sin(fAngle - _fBulletAngle)) * _fBulletSpeed;

                        break;
                    }
                }

                for (int iI = 0; iI < _goBullets.Length; ++iI)
                {
                    if (!_goBullets[iI].activeInHierarchy)
                    {
                        float fAngle = Mathf.Atan2(vDir.z, vDir.x);
                        _goBullets[iI].transform.position = CUtil.setVectorYValue(EnemyTransform.position, EnemyTransform.position.y + 1.0f);
                        _goBullets[iI].SetActive(true);
                        _goBullets[iI].GetComponent<Rigidbody>().velocity = new Vector3(Mathf.Cos(fAngle + _fBulletAngle), 0, Mathf.Sin(fAngle + _fBulletAngle)) * _fBulletSpeed;
                        break;
                    }
                }
            }

            // Single shots reset the cooldown here; bursts reset it at the end of MultipleShoots.
            if (_iNumberOfShoots == 1)
            {
                _fTimeBetweenShots = strEnemyConfig.fBetweenShots + Random.Range(-1.0f, 3.0f);
            }

           
            return true;
        }
        else
        {
            return false;
        }
    }

    /** @brief Corutina que ejecuta varios disparos al mismo tiempo*/
    private IEnumerator MultipleShoots(int numberOfShoots = 0)
    {
        // Every shot waits _fTimeBetweenBullets first; 3 shots at 0.2 fire at 0.2, 0.4 and 0.6
        // seconds, each using the position and direction saved before its wait.
        for (int iI = 0; iI < numberOfShoots; iI++)
        {           
            enemyPosition = EnemyTransform.position;
            shootTarget = _vTarget;
            yield return new WaitForSeconds(_fTimeBetweenBullets);
            shoot(enemyPosition, shootTarget);
            _iShootsLeft--;
            _ftimeBetweenBulletsLeft = _fTimeBetweenBullets;
        }
        // Rolls a new cooldown and marks the burst as done so _updateShoot may start another.
        _fTimeBetweenShots = strEnemyConfig.fBetweenShots + Random.Range(-1.0f, 3.0f);
        _bMultipleShoots = true;
    }

    private IEnumerator ResumeMultipleShots(float time)
    {
        // Fires the shot that was pending at pause after the time left, then starts MultipleShoots
        // for the shots still owed.
        enemyPosition = EnemyTransform.position;
        shootTarget = _vTarget;
        yield return new WaitForSeconds(time);
        shoot(enemyPosition, shootTarget);
        _iShootsLeft--;
        _ftimeBetweenBulletsLeft = _fTimeBetweenBullets;

        StartCoroutine(MultipleShoots(_iShootsLeft));
    }

    public void deleteAllShoots()
    {        
        // Calls deactivateAll on each pooled bullet's CBulletBone component.
        foreach (GameObject bullet in _goBullets)
        {
            bullet.GetComponent<CBulletBone>().deactivateAll();
        }
    }

    public override void changeTarget()
    {
        // Only flags the change; Update asks the level manager for the target on its next pass.
        bFindTarget = true;
    }
}
