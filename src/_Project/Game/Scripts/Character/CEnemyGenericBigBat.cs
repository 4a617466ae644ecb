/*
 * Runs a pooled ranged enemy that chases a hero, fires single shots, bursts or three-way spreads
 * from a bullet pool, and plays a death sequence of animation, fade and reward before deactivating
 * itself. setConfig must run before the enemy is used. It sets health, timing and spread values,
 * builds the bullet pool and creates the behavior and attack objects that Update and setState call
 * into. Each frame, Update advances status-effect timers and death fading, applies burn damage,
 * counts down the shot timer, refreshes the target and hands the current state to the behavior
 * object. setState does the entry work for each state, and reset undoes spawn scaling so the
 * object can be reused.
 */
using ts.device;
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

using Rewired;
using Rewired.ControllerExtensions;

public class CEnemyGenericBigBat : CEnemy
{
    [Header("Enemy Generic")]
    public float fIADistance;
    /// <summary>
    /// Multiplies the unit aim direction when a bullet is launched, so it sets the bullet's speed
    /// in units per second.
    /// </summary>
    public float    _fBulletSpeed;

    [NonSerialized]
    public CBehavior behavior;

    [NonSerialized]
    public CAttack attack;

    /// <summary>
    /// Prefab cloned into the bullet pool in setConfig. Whether it carries CBulletBone or
    /// CBulletTree decides which script receives the configured damage.
    /// </summary>
    public GameObject _goBullet;

    public AudioClip EnemyShootAC;

    [NonSerialized]
    public float scaleIndex;

    [NonSerialized]
    public float scaleIndexB;
    
    [NonSerialized]
    public float fCurrentMoveSpeed;

    [NonSerialized]
    public float fRotationSpeed;

    [NonSerialized]
    public float fNextAttackTime;

    [NonSerialized]
    public CEnemyManager enemyManager;

    [NonSerialized]
    public CEventManager eventManager;

    [NonSerialized]
    public CLevelManager.STRENEMYCONFIG strEnemyConfig;

    [NonSerialized]
    public CEventHeroReceiveDamage hEventHeroReceiveDamage;

    [NonSerialized]
    public bool bChangeZone = false;

    [NonSerialized]
    public float fBetweenAttackTime;

    [NonSerialized]
    public bool bDebug = false;

    [NonSerialized]
    public CSpawnZone hZone;

    /// <summary>
    /// When true, each shot adds two side bullets rotated _fBulletAngle radians to either side of
    /// the aim, so one shot can use up to three pooled bullets.
    /// </summary>
    public bool bThreeBullets = true;
    /// <summary>
    /// Countdown to the next shot or burst, reduced every frame in Update while the enemy is in an
    /// active state. It is reseeded to fBetweenShots plus a random offset in [-1, 1]; with
    /// fBetweenShots 3, the gap lands between 2 and 4 seconds.
    /// </summary>
    private float _fTimeBetweenShots;
    private float _fRadiusShootAttack = 2.0f;
    /// <summary>
    /// Threshold for the squared angle difference, in radians, tested in _updateShoot. For example,
    /// a difference of 0.5 radians squares to 0.25, which is under 180.
    /// </summary>
    private float _fAngleMax = 1.0f * 180.0f;
    /// <summary>
    /// Half-angle of the three-way spread in radians; setConfig overwrites this default from the
    /// level config.
    /// </summary>
    private float _fBulletAngle = 0.4f;

    /// <summary>
    /// Bullet pool sized 10 for single-shot enemies and 10 per shot for burst enemies; inactive
    /// entries are the free slots.
    /// </summary>
    private GameObject[] _goBullets;
    /// <summary>
    /// Requests a new target search on the next Update; changeTarget and reset raise it.
    /// </summary>
    private bool bFindTarget;
    /// <summary>
    /// Flattened unit aim direction from the last check in _updateShoot, read again before each
    /// burst bullet.
    /// </summary>
    private Vector3 _vTarget;
    /// <summary>
    /// Scale captured in Awake and restored by reset, so the random growth added at spawn does not
    /// pile up across reuses.
    /// </summary>
    private Vector3 _initialScale;
    private CEnemyManager.ENEMY_TYPE _type;
    CItemManager _hItemManager;
    private float _fFactor;
    CGameManager _gameManager;

    [NonSerialized]
    public float _fDamageRadiusFat;

    [NonSerialized]
    public float _fDamageDurationFat;

    private GameObject _explosion;
    private GameObject _goExplosionParticles;

    private Renderer FatZombieExplodedRenderer;

    private Camera _cam;

    public Camera cam
    {
        get { return _cam; }
        set { _cam = value; }
    }

    private int _iNavWaypoint;
    private bool _bHeroIsTarget;
    /// <summary>
    /// True when a burst enemy is ready to start a new burst, and false while a MultipleShoots
    /// coroutine runs; pause and resume use it to tell whether a burst is in progress.
    /// </summary>
    private bool _bMultipleShoots = false;
    private int _iNumberOfShoots = 0;
    /// <summary>
    /// Bullets still owed by the current burst. ResumeMultipleShots fires one of them and passes
    /// the rest to a fresh MultipleShoots.
    /// </summary>
    private int _iShootsLeft = 0;
    private float _fTimeBetweenBullets = 0.0f;
    /// <summary>
    /// Time left until the next burst bullet. _updateShoot reduces it each frame and it is reset
    /// after each bullet; resume hands it to ResumeMultipleShots so a resumed burst keeps its
    /// spacing.
    /// </summary>
    private float _ftimeBetweenBulletsLeft = 0.0f;
    /// <summary>
    /// Cleared on ST_EXPLODE so shoot refuses any further bullet, and set again on ST_BORN_TO_KILL.
    /// </summary>
    private bool _bCanShoot;

    /// <summary>
    /// Position and aim snapshot taken before each burst wait and passed to shoot once the wait
    /// ends.
    /// </summary>
    private Vector3 enemyPosition;
    private Vector3 shootTarget;

    public int iNavWaypoint()
    {
        return _iNavWaypoint;
    }

    public bool bHeroIsTarget()
    {
        return _bHeroIsTarget;
    }

	
	/// <summary>
	/// Looks up the camera and the managers. The initial state ST_NULL makes isAlive report false
	/// until setState runs.
	/// </summary>
	protected override void Awake ()
	{
        base.Awake();

        _bCanShoot = true;
        timeBurn = ratioSecsBurn;
        cam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
        enemyManager = CGameManager.instanceEnemyManager();
        eventManager = CGameManager.instanceEventManager();
        _hItemManager = CGameManager.instanceItemManager();
        hEventHeroReceiveDamage = new CEventHeroReceiveDamage();
        _gameManager = GameObject.Find("Managers").GetComponent<CGameManager>();

        _type = CEnemyManager.ENEMY_TYPE.TYPE_MAX;
        _state = CEnemyManager.ENEMY_STATE.ST_NULL;

        _statusEffect = new CStatusEfectManager.STRSTATUSEFFECT[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_MAX];

        // Only the two FatZombie clone names set up an explosion mesh, which takes on the enemy's
        // material, and blast particles; both start hidden.
        if (EnemyTransform.name == "P_FatZombie(Clone)" || EnemyTransform.name == "P_FatZombie2(Clone)")
        {
            _explosion = EnemyTransform.FindChild("FatZombieExplosion").gameObject;
            FatZombieExplodedRenderer = _explosion.transform.FindChild("CH_FatZombieExplosion").GetComponent<Renderer>();
            FatZombieExplodedRenderer.material = EnemyRenderer.material;
            _explosion.SetActive(false);
            _goExplosionParticles = EnemyTransform.FindChild("BlastBombExplosion").gameObject;
            _goExplosionParticles.SetActive(false);
        }

        _initialScale = EnemyTransform.localScale;

        bFindTarget = true;
        // The fire particle size and lifetime set here are the values ST_RELEASE restores after
        // the fade-out has shrunk them.
        fireEffect.GetComponent<ParticleSystem>().startSize = 7.0f;
        fireEffect.GetComponent<ParticleSystem>().startLifetime = LifeMultiplierByNumberOfPlayers;
        _bLightened = false;
    }

    /// <summary>
    /// Returns the enemy to its pre-spawn condition. Scale goes back to the Awake value, type and
    /// state are cleared so setType and setState must run again, a target search is forced, and the
    /// collider stays off until a live state enables it.
    /// </summary>
    public override void reset()
    {
        base.reset();
        EnemyTransform.localScale = _initialScale;
        _type = CEnemyManager.ENEMY_TYPE.TYPE_MAX;
        _state = CEnemyManager.ENEMY_STATE.ST_NULL;
        bFindTarget = true;
        this.EnableCollider(false);
    }

    /// <summary>
    /// Called from Update before the wave-pause check, so death sequences and status timers keep
    /// advancing while the wave is paused.
    /// </summary>
    protected void _preUpdate()
    {
        switch (_state)
        {
            case CEnemyManager.ENEMY_STATE.ST_EXPLODE:
                // If the prefab has a DeadB clip, this waits until none of the three death clips
                // is playing; otherwise it checks only DeadA. Once they have finished, the enemy
                // moves to fade-out.
                if ((AnimationComponent["DeadB"] && !AnimationComponent.IsPlaying("DeadB") && !AnimationComponent.IsPlaying("DeadC") && !AnimationComponent.IsPlaying("DeadA")) ||
                    (!AnimationComponent["DeadB"] && !AnimationComponent.IsPlaying("DeadA")))
                {
                    setState(CEnemyManager.ENEMY_STATE.ST_FADEOUT);
                }
                break;
            case CEnemyManager.ENEMY_STATE.ST_FADEOUT:
                if (fireEffect.activeSelf)
                {
                    fireEffect.GetComponent<ParticleSystem>().startSize -= Time.deltaTime * 15f;
                    fireEffect.GetComponent<ParticleSystem>().startLifetime -= Time.deltaTime* 25f;
                }
                EnemyRenderer.material.SetFloat(ShaderOpacityNameID, FadeOutShaderOpacity);
                if (ShadowRenderer != null)
                {
                    ShadowRenderer.material.SetFloat(ShaderOpacityNameID, FadeOutShaderOpacity);
                }
                // Opacity starts at 1 on entering ST_FADEOUT and drops 2 per second, so it reaches
                // -1 and triggers release after about one second. Burning enemies also shrink
                // their fire particles during that time.
                FadeOutShaderOpacity -= Time.deltaTime * 2;
                if (FadeOutShaderOpacity <= -1.0f)
                {
                    setState(CEnemyManager.ENEMY_STATE.ST_RELEASE);
                }
                break;
            default:
                // Every status timer counts down each frame, so a timer left at zero goes negative
                // and isStatusEffectActivate reports it as off.
                for (int i = 0; i < (int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_MAX; i++)
                {
                    _statusEffect[i].fCurrentTime -= Time.deltaTime;
                }

                //FROZEN
                if (_bFrozen)
                {
                    // While freeze time remains, the method returns here, which skips both the
                    // flame check and ResumeAnimations for that frame.
                    if (_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE].fCurrentTime <= 0.0f)
                    {
                        defreeze();
                    }
                    else
                        return;
                }

                //BURNED
                if (_binFlames)
                {
                    if (_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER].fCurrentTime <= 0.0f)
                    {
                        deflame();
                    }
                    else
                    {
                        return;
                    }
                }

                // Reached only when neither freeze nor flames has time left.
                ResumeAnimations();
                break;
        }
    }
	
	protected override void Update ()
    {
        if (_bPause)
            return;
            
        base.Update();
        _preUpdate();

        // A paused wave stops burn damage, shooting, targeting and behavior updates, although
        // _preUpdate has already run for this frame.
        if (_bPauseWave)
            return;

        if (_binFlames)
        {
            // Burn damage ticks once per second. timeBurn counts down, and when it drops below
            // zero damageBurn is applied and the timer restarts at 1. A kill reported by
            // CauseDamage is credited to the hero whose flames caused it.
            if (timeBurn < 0)
            {
                timeBurn = 1.0f;
                if (CauseDamage(damageBurn, this))
                {
                    heroManager.addEnemyKilled(FlamesCausedByHeroIndex,1, EnemyTransform, _iMaxLife, _type);
                }
            }
            else
            {
                timeBurn -= Time.deltaTime;
            }
        }
        else
        {
            // Holding the timer at 1 while not burning means the first tick of a new burn comes
            // one second after it starts.
            timeBurn = 1.0f;
        }

        // No shooting while spawning or during any death state, and only the six shooter types
        // listed below fire.
        if (_state != CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL && _state != CEnemyManager.ENEMY_STATE.ST_RELEASE && _state != CEnemyManager.ENEMY_STATE.ST_EXPLODE && _state != CEnemyManager.ENEMY_STATE.ST_FADEOUT)
        {
            _fTimeBetweenShots -= Time.deltaTime;
            if (_type == CEnemyManager.ENEMY_TYPE.TYPE_BIG_BAT || _type == CEnemyManager.ENEMY_TYPE.TYPE_BIG_BAT_2 || _type == CEnemyManager.ENEMY_TYPE.TYPE_MINIDRAGONSHOOTER || _type == CEnemyManager.ENEMY_TYPE.TYPE_MINIDRAGON_SHOOTER_2
                || _type == CEnemyManager.ENEMY_TYPE.TYPE_GHOST_SHOOTER || _type == CEnemyManager.ENEMY_TYPE.TYPE_GHOST_SHOOTER2)
            {
                // Besides the expired timer, a shot needs the enemy unfrozen and the target alive;
                // _updateShoot then checks range and angle itself.
                if (_fTimeBetweenShots <= 0.0f && !_bPause && !_bFrozen && !_bPauseWave && !isTargetDead())
                {
                    _updateShoot();
                }
            }
        }

        // Find target
        if (goTarget == null || bFindTarget || (goTarget != null && !goTarget.activeInHierarchy))
        {
            goTarget = levelManager.getTarget( false , false , EnemyTransform.position);
            if (goTarget != null)
            {
                TargetTransform = goTarget.transform;
            }
            bFindTarget = false;
        }

        if (goTarget)
        {
            CheckDistanceTimer += Time.deltaTime;
            // Every 0.15 seconds, changeTarget flags a fresh search for the next frame and the
            // distances to the target and to each hero are refreshed. Between checks,
            // TargetDistance keeps its last value.
            if (CheckDistanceTimer > 0.15)
            {
                changeTarget();
                TargetDistance = Vector3.Distance(TargetTransform.position, EnemyTransform.position);
                for (int i = 0; i < heroManager.getNumPlayers(); i++)
                {
                    distanceToHeroes[i] = Vector3.Distance(heroManager.getHero(i).gameObject.transform.position, EnemyTransform.position);
                }

                CheckDistanceTimer = 0;
            }
        }

        // Uses the distance from the last 0.15-second check, so this flag can lag by up to that
        // long.
        if (TargetDistance < 18.0f)
        {
            _bHeroIsTarget = true;
        }
        else
        {
            _bHeroIsTarget = false;
        }

        // STATE MACHINE
        if (goTarget && TargetDistance <= fIADistance){
            behavior.initUpdate();

            switch (_state)
            {
				case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:
					if (!_bPause)
						behavior.updateBornToKill();
					break;
				case CEnemyManager.ENEMY_STATE.ST_CHASE:
					if (!_bFrozen && !_bPause)
						behavior.updateChase(goTarget);
					break;
				case CEnemyManager.ENEMY_STATE.ST_WALK:
					if (!_bFrozen && !_bPause)
						behavior.updateWalk(goTarget);
					break;
				case CEnemyManager.ENEMY_STATE.ST_LAUGH:
					if (!_bFrozen && !_bPause)
						behavior.updateIdle(goTarget);
					break;
				case CEnemyManager.ENEMY_STATE.ST_ATTACK1:
				case CEnemyManager.ENEMY_STATE.ST_ATTACK2:
				case CEnemyManager.ENEMY_STATE.ST_ATTACK3:
					if (!isTargetDead() && !_bFrozen && !_bPause)
						behavior.updateAttack1(goTarget);
					break;
            }
        }

        
    }


    /// <summary>
    /// Both attacks delegate to the attack object created in setConfig, so setConfig must have run
    /// first.
    /// </summary>
    public void makeAttack(GameObject target, float attackRadius)
    {
        attack.makeAttack(target, attackRadius);
    }

    public void specialAttack(GameObject target, float attackRadius)
    {
        attack.makeSpecialAttack(target, attackRadius);
    }


    /// <summary>
    /// Stores the state and then performs its entry work: animation, collider, navigation, and for
    /// release the cleanup and reward roll.
    /// </summary>
    public override void setState(CEnemyManager.ENEMY_STATE state)
    {
        _state = state;
        switch (_state)
        {
        case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:

            _bCanShoot = true;

            // Range with int bounds excludes the maximum, so the waypoint index is 1 to 4.
            _iNavWaypoint = UnityEngine.Random.Range(1, 5);

            behavior.EnableNavAgent();

            // Adds the same random amount in [scaleIndex, scaleIndexB] to all three axes; for
            // example, a scale of 1 and a roll of 0.3 give 1.3. Bullets of the shooter types are
            // then scaled to match.
            float fScale = UnityEngine.Random.Range(scaleIndex, scaleIndexB);
            EnemyTransform.localScale = new Vector3(EnemyTransform.localScale.x + fScale, EnemyTransform.localScale.y + fScale, EnemyTransform.localScale.z + fScale);

            if (_type == CEnemyManager.ENEMY_TYPE.TYPE_BIG_BAT || _type == CEnemyManager.ENEMY_TYPE.TYPE_BIG_BAT_2 || _type == CEnemyManager.ENEMY_TYPE.TYPE_MINIDRAGONSHOOTER || _type == CEnemyManager.ENEMY_TYPE.TYPE_MINIDRAGON_SHOOTER_2
                || _type == CEnemyManager.ENEMY_TYPE.TYPE_GHOST_SHOOTER || _type == CEnemyManager.ENEMY_TYPE.TYPE_GHOST_SHOOTER2)
            {
                for (int i = 0; i < _goBullets.Length; i++)
                {
                    _goBullets[i].transform.localScale = EnemyTransform.localScale;
                }
            }

            OnBornToKill(false);
            if (_type != CEnemyManager.ENEMY_TYPE.TYPE_GHOST_SHOOTER && _type != CEnemyManager.ENEMY_TYPE.TYPE_GHOST_SHOOTER2)
                playAnimation("Spawn", 0.0f, 1.0f);

            break;
        case CEnemyManager.ENEMY_STATE.ST_ATTACK1:
            EnableCollider(true);
            // The attack animation starts only once the attack cooldown has run out; without an
            // Attack1 clip, Walk plays instead.
            if (fNextAttackTime <= 0.0f)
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
        case CEnemyManager.ENEMY_STATE.ST_ATTACK2:
            EnableCollider(true);
            if (fNextAttackTime <= 0.0f)
                playAnimation("Attack2", 0.0f, 1.0f);
            break;
        case CEnemyManager.ENEMY_STATE.ST_ATTACK3:
            EnableCollider(true);
            if (fNextAttackTime <= 0.0f)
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
			StopCoroutine("MultipleShoots");
			_bCanShoot = false;
            if (_type != CEnemyManager.ENEMY_TYPE.TYPE_GHOST_SHOOTER && _type != CEnemyManager.ENEMY_TYPE.TYPE_GHOST_SHOOTER2)
            {
                // Range(0, 3) picks 0, 1 or 2, and a missing DeadB or DeadC clip falls back to
                // DeadA. Ghost shooters use their single Dead clip instead.
                int animationToPlay = UnityEngine.Random.Range(0, 3);
            
                switch (animationToPlay){
                    case 0:
                        playAnimation("DeadA", 0.0f, 1.0f);
                        break;
                    case 1:
                        if (AnimationComponent["DeadB"])
                        {
                            playAnimation("DeadB", 0.0f, 1.0f);
                        }
                        else
                        {
                            playAnimation("DeadA", 0.0f, 1.0f);
                        }
                        break;
                    case 2:
                        if (AnimationComponent["DeadC"])
                        {
                            playAnimation("DeadC", 0.0f, 1.0f);
                        }
                        else
                        {
                            playAnimation("DeadA", 0.0f, 1.0f);
                        }
                        break;
                }
            }
            else
            {
                playAnimation("Dead", 0.0f, 1.0f);
                
            }
			
			PlayEnemySound (EnemyDeathAC);
			EnableCollider(false);
			behavior.StopNavigation();
			behavior.DisableNavigationAgent();

			CUtil.playParticles (goDeathParticlesInstance, EnemyTransform.position);

            break;
        case CEnemyManager.ENEMY_STATE.ST_CHASE:
            EnableCollider(true);
            break;
        case CEnemyManager.ENEMY_STATE.ST_WALK:
            EnableCollider(true);
            // Within 3 units of the target, the looping Walk always plays. Farther out, a prefab
            // with WalkB picks between the two at random.
            if (TargetDistance <= 3.0f)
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

                    int animationToPlay = UnityEngine.Random.Range(0, 2);

                    if (animationToPlay == 0)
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
            // Swapping to the fade shader and setting opacity to 1 starts the countdown that
            // _preUpdate runs.
            EnemyRenderer.material.shader = FadeOutShader;
            FadeOutShaderOpacity = 1.0f;
            break;
        case CEnemyManager.ENEMY_STATE.ST_RELEASE:
            // The fire particles get back their Awake size and lifetime before deflame, because
            // the fade-out shrank them.
            if (_binFlames)
            {
                fireEffect.GetComponent<ParticleSystem>().startSize = 7.0f;
                fireEffect.GetComponent<ParticleSystem>().startLifetime = LifeMultiplierByNumberOfPlayers;
                deflame();
            }

            //DEFREEZE
            if (_bFrozen)
            {
                defreeze();
            }

            // Tells the spawn zone, if there is one, that an enemy of this type is gone.
            if (hZone)
                hZone.enemyDead(_type);

            CLevelManager.STRREWARDCONFIG[] CurrentRewardConf = levelManager.getRewardConf();
            // Chance lies in [0, 99). A roll below the first config's chance drops a coin, but if
            // it is also below the second config's chance the drop happens only half the time.
            // With chances 30 and 10, a roll of 5 gives a coin on a coin flip, 20 gives a coin and
            // 50 gives none. Both drops use the first config.
            float Chance = UnityEngine.Random.Range(0f, 99f);
            if (Chance < CurrentRewardConf[0].fChance)
            {
                if (Chance < CurrentRewardConf[1].fChance)
                {
                    if (UnityEngine.Random.Range(0, 2) == 0)
                        _hItemManager.respawnReward(CItemManager.REWARD_TYPE.TYPE_COIN, CurrentRewardConf[0], EnemyTransform.position);
                }
                else
                {
                    _hItemManager.respawnReward(CItemManager.REWARD_TYPE.TYPE_COIN, CurrentRewardConf[0], EnemyTransform.position);
                }
            }

            gameObject.SetActive(false);
            break;
        case CEnemyManager.ENEMY_STATE.ST_RUNAWAY:
            // Queremos comprobar si hay una animacion de andar que funcione, si es asi que este con el wrap en loop
            if (!AnimationComponent.IsPlaying("Walk"))
            {
                AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
                playAnimation("Walk", 0.0f, 1.0f);
            }


            // Walk is set looping before navigation heads for a flee point computed with 10 units.
            behavior.SetRunAwayTarget(getRunAwayTargetPos(10.0f));
            break;
        }
    }

    /// <summary>
    /// ST_NULL counts as dead, so a fresh or reset enemy is not alive until a state is set, and an
    /// enemy in its death sequence is not alive even if it has health left.
    /// </summary>
    public override bool isAlive()
    {
        return (Health > 0 && _state != CEnemyManager.ENEMY_STATE.ST_EXPLODE && _state != CEnemyManager.ENEMY_STATE.ST_NULL && _state != CEnemyManager.ENEMY_STATE.ST_RELEASE && _state != CEnemyManager.ENEMY_STATE.ST_FADEOUT);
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

    /// <summary>
    /// Can be called repeatedly. The old bullet pool is destroyed, an existing behavior is
    /// respawned rather than recreated, and the attack object is created only once.
    /// </summary>
    public override void setConfig(CLevelManager.STRENEMYCONFIG strConf)
    {
        strEnemyConfig = strConf;
        if (_gameManager.getMode() == CGameManager.MODES.MODE_SURVIVAL_SP)
        {

            // Health depends on the mode. Survival multiplies iLife by the match factor, and
            // arcade multiplies it by 1, 1.4 or 2 for normal, hard or nightmare. In any other
            // mode, _iMaxLife keeps its previous value.
            Health = _iMaxLife = (int)(strEnemyConfig.iLife*matchConfiguration.currentSurvivalFactorForEnemies);

        }else if (_gameManager.getMode() == CGameManager.MODES.MODE_ARCADE)
        {
            if (_hProfile.getDifficulty(false) == (int)CProfile.DIFFICULTY.DIFFICULTY_NORMAL)
            {
                Health = _iMaxLife = strEnemyConfig.iLife;
            }
            else if (_hProfile.getDifficulty(false) == (int)CProfile.DIFFICULTY.DIFFICULTY_HARD)
            {
                Health = _iMaxLife = (int)(strEnemyConfig.iLife*1.4f);
            }
            else if (_hProfile.getDifficulty(false) == (int)CProfile.DIFFICULTY.DIFFICULTY_NIGHTMARE)
            {
                Health = _iMaxLife = (int)(strEnemyConfig.iLife*2.0f);
            }
        }
        // Each extra player adds LifeMultiplierByNumberOfPlayers times the life, truncated. With
        // 140 life, 3 players and a multiplier of 0.5, (2 × 0.5) × 140 = 140 is added, for 280.
        _iMaxLife += (int)(((matchConfiguration.getNumPlayers() - 1)*LifeMultiplierByNumberOfPlayers)*_iMaxLife);
        Health = _iMaxLife;
		iMaxLife = _iMaxLife;
        // The first shot comes after fBetweenShots plus a random offset in [-1, 1], so enemies
        // sharing one config fire at staggered times.
        _fTimeBetweenShots = strEnemyConfig.fBetweenShots + UnityEngine.Random.Range(-1f, 1f);
        fRotationSpeed = strEnemyConfig.fRotationSpeed;
        fBetweenAttackTime = strEnemyConfig.fBetweenAttackTime;
        _fBulletAngle = strEnemyConfig.fBulletAngle;
        _iNumberOfShoots = strEnemyConfig.iNumberOfShoots;
        _fTimeBetweenBullets = strEnemyConfig.fBetweenBullets;
        scaleIndex = strEnemyConfig.fScaleIndex;
        scaleIndexB = strEnemyConfig.fScaleIndexB;

        if (_goBullets != null)
        {
            for (int i = 0; i < _goBullets.Length; i++)
            {
                if (_goBullets[i] != null)
                    Destroy(_goBullets[i]);
            }
        }

        // The pool holds 10 bullets per burst shot, for example 30 for a three-shot burst, and a
        // count above 1 also arms _bMultipleShoots. A count of 0 or less only logs an error.
        if (_iNumberOfShoots == 1)
        {
            _goBullets = new GameObject[10];
        }
        else if (_iNumberOfShoots > 1)
        {
            _bMultipleShoots = true;
            int numberOfPowerBullets = 10 * _iNumberOfShoots;
            _goBullets = new GameObject[numberOfPowerBullets];
        }
        else
        {
            Debug.LogError(_type + " => ERROR: please, set a number of shots bigger than 0 in the xml of this level");
        }



        // Pool bullets start inactive at the enemy position; shoot activates them on demand.
        for (int i = 0; i < _goBullets.Length; i++)
        {
            _goBullets[i] = (GameObject)Instantiate(_goBullet, EnemyTransform.position, Quaternion.Euler(Vector3.zero));
            _goBullets[i].SetActive(false);
        }
        
        if (strEnemyConfig.respawnType == CBehaviorFactory.RESPAWN_TYPE.CHANGE_ZONE)
        {
            bChangeZone = true;
        }
        else
        {
            bChangeZone = false;
        }

        // The prefab's component type decides which bullet script receives the configured damage;
        // other prefabs get no damage set here.
        if (_goBullet.GetComponent<CBulletBone>() != null)
        {
            for (int i = 0; i < _goBullets.Length; i++)
            {
                _goBullets[i].GetComponent<CBulletBone>().iDamageShootAttack = strEnemyConfig.iDamage;
            }
        }else if (_goBullet.GetComponent<CBulletTree>() != null)
        {
            for (int i = 0; i < _goBullets.Length; i++)
            {
                _goBullets[i].GetComponent<CBulletTree>().iDamageShootAttack = strEnemyConfig.iDamage;
            }
        }

        if (behavior == null)
        {
            behavior = CBehaviorFactory.createBehavior(this, strEnemyConfig.behaviorNode);
        }
        else
        {
            behavior.Respawn();
        }

        if (attack == null)
        {
            attack = CAttackFactory.createAttack(this, getType(), strEnemyConfig.behaviorNode);
        }

    }

    public void setMoveSpeed(float moveSpeed)
    {
        fCurrentMoveSpeed = moveSpeed;
    }

    /// <summary>
    /// Navigation is disabled for the freeze and restored on defreeze.
    /// </summary>
    protected override void freeze()
    {
        base.freeze();
        behavior.DisableNavigationAgent();
    }

    protected override void defreeze()
    {
		base.defreeze ();
        behavior.EnableNavAgent();
    }

    /// <summary>
    /// A timer at or above zero counts as active, so exactly 0 still reports true.
    /// </summary>
    public override bool isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT statusEffect)
    {
        return _statusEffect[(int)statusEffect].fCurrentTime < 0.0f ? false : true;
    }

    /// <summary>
    /// Pause and resume affect only living enemies. Mission completion sets _bPauseWave, which
    /// stops most of Update while _preUpdate keeps running.
    /// </summary>
    protected override void LevelStateChanged(CLevelManager.STATES State)
    {
        switch (State)
        {
            case CLevelManager.STATES.STATE_PAUSE:
                if (isAlive())
                {
                    pause();
                }
                break;
            case CLevelManager.STATES.STATE_RESUME:
                if (isAlive())
                {
                    resume();
                }
                break;
            case CLevelManager.STATES.STATE_GAME:
                _bPauseWave = false;
                break;
			case CLevelManager.STATES.STATE_COMPLETE_MISSION:
				_bPauseWave = true;
				break;
        }
    }

    /// <summary>
    /// Coroutines are stopped only while _bMultipleShoots is false, as during a burst, and resume
    /// then restarts that burst from its remaining bullets and time.
    /// </summary>
    public override void pause()
    {
        base.pause();
		if (!_bMultipleShoots)
			StopAllCoroutines();
        behavior.StopNavigation();
    }

    public override void resume()
    {    
        base.resume();
		if (!_bMultipleShoots)
		{
			StartCoroutine(ResumeMultipleShots(_ftimeBetweenBulletsLeft));
		}
        
        if (!_bFrozen)
        {
            behavior.ResumeNavigation();
        }
    }

    public override void setZone(CSpawnZone pZone)
    {
        hZone = pZone;
    }

	/// <summary>
	/// Fires only when the target is at least _fRadiusShootAttack units away and the shot timer has
	/// expired. The angle test subtracts the target's Atan2 heading on the XZ plane from the
	/// enemy's facing and compares the square of the result to _fAngleMax.
	/// </summary>
	void _updateShoot()
	{
        if (goTarget && TargetDistance >= _fRadiusShootAttack && _fTimeBetweenShots <= 0.0f)
		{
			float _vVecX = TargetTransform.position.x - EnemyTransform.position.x;
			float _vVecZ = TargetTransform.position.z - EnemyTransform.position.z;
			float _fAngle = Mathf.Atan2(EnemyTransform.forward.z, EnemyTransform.forward.x) -Mathf.Atan2(_vVecZ, _vVecX);
			
			if (_fAngle * _fAngle < _fAngleMax)
			{
				_vTarget = TargetTransform.position - EnemyTransform.position;
				_vTarget.y = 0.0f;
				_vTarget.Normalize();

                // Single-shot enemies fire at once, and shoot resets the timer. Burst enemies
                // start MultipleShoots once; while it runs, this branch only counts down the time
                // to the next bullet, because the shot timer stays expired until the burst ends.
                if (_iNumberOfShoots == 1)
                {
                    if (shoot(EnemyTransform.position, _vTarget))
                    {

                    }
                }
                else if (_iNumberOfShoots > 1)
                {
                    if (_bMultipleShoots)
                    {
                        _ftimeBetweenBulletsLeft = _fTimeBetweenBullets;
                        _iShootsLeft = _iNumberOfShoots;
                        enemyPosition = Vector3.zero;
                        shootTarget = Vector3.zero;
                        StartCoroutine(MultipleShoots(_iNumberOfShoots));
                        _bMultipleShoots = false;
                    }

                    if (!_bPause)
                        _ftimeBetweenBulletsLeft -= Time.deltaTime;
                }
                else
                {
                    Debug.LogError(_type + " => ERROR: please, set a number of shots bigger than 0 in the xml of this level");
                }

			}
        }
    }

    /// <summary>
    /// Refused while burning or once death has begun. Takes the first free pooled bullet for the
    /// straight shot and, with bThreeBullets, the next two free ones for the sides. If the pool
    /// runs out, the remaining bullets are skipped. All bullets spawn 2 units above the enemy.
    /// </summary>
    public bool shoot(Vector3 vPosition, Vector3 vDir)
    {
        if (_bCanShoot && !_binFlames)
        {

            PlayEnemySound(EnemyShootAC);

            for (int i = 0; i < _goBullets.Length; i++)
            {
                if (!_goBullets[i].activeInHierarchy)
                {
                    _goBullets[i].transform.position = CUtil.setVectorYValue(EnemyTransform.position, EnemyTransform.position.y + 2.0f);

                    _goBullets[i].SetActive(true);

                    _goBullets[i].GetComponent<Rigidbody>().velocity = (vDir) * _fBulletSpeed;
                    break;
                }
            }
            
            if (bThreeBullets)
            {
                for (int i = 0; i < _goBullets.Length; i++)
                {
                    if (!_goBullets[i].activeInHierarchy)
                    {
                        float _fAngle = Mathf.Atan2(vDir.z, vDir.x);
                        _goBullets[i].transform.position = CUtil.setVectorYValue(EnemyTransform.position, EnemyTransform.position.y + 2.0f);

                        _goBullets[i].SetActive(true);

                        // Side bullets rotate the aim angle by _fBulletAngle. With vDir (1,0,0)
                        // and 0.4 radians, the velocities are speed × (0.92, 0, -0.39) and (0.92,
                        // 0, 0.39).
                        _goBullets[i].GetComponent<Rigidbody>().velocity = new Vector3(Mathf.Cos(_fAngle - _fBulletAngle), 0.0f, Mathf.Sin(_fAngle - _fBulletAngle)) * _fBulletSpeed;
                        break;
                    }
                }
                for (int i = 0; i < _goBullets.Length; i++)
                {
                    if (!_goBullets[i].activeInHierarchy)
                    {
                        float _fAngle = Mathf.Atan2(vDir.z, vDir.x);
                        _goBullets[i].transform.position = CUtil.setVectorYValue(EnemyTransform.position, EnemyTransform.position.y + 2.0f);

                        _goBullets[i].SetActive(true);

                        _goBullets[i].GetComponent<Rigidbody>().velocity = new Vector3(Mathf.Cos(_fAngle + _fBulletAngle), 0.0f, Mathf.Sin(_fAngle + _fBulletAngle)) * _fBulletSpeed;  
                        break;
                    }
                }
            }

            // Burst enemies reset the shot timer in MultipleShoots after their last bullet
            // instead.
            if (_iNumberOfShoots == 1)
                _fTimeBetweenShots = strEnemyConfig.fBetweenShots + UnityEngine.Random.Range(-1f, 1f);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Fires numberOfShoots bullets with a _fTimeBetweenBullets wait before each, taking the
    /// position and aim just before each wait. When done, it restarts the shot timer and re-arms
    /// _bMultipleShoots so the next expiry starts a new burst. With 3 shots spaced 0.2 seconds
    /// apart, the burst lasts 0.6 seconds.
    /// </summary>
    IEnumerator MultipleShoots(int numberOfShoots)
    {    
        for (int i = 0; i < numberOfShoots; i++)
        {
            enemyPosition = EnemyTransform.position;
            shootTarget = _vTarget;
            yield return new WaitForSeconds(_fTimeBetweenBullets);
            shoot(enemyPosition, shootTarget);
            _iShootsLeft--;
            _ftimeBetweenBulletsLeft = _fTimeBetweenBullets;
        }

        _fTimeBetweenShots = strEnemyConfig.fBetweenShots + UnityEngine.Random.Range(-1f, 1f);
        _bMultipleShoots = true;

    }

    /// <summary>
    /// Finishes a burst interrupted by pause: it waits the remaining time, fires one bullet, then
    /// hands the rest to MultipleShoots. For a 3-shot burst paused after one bullet, this fires the
    /// second and MultipleShoots(1) fires the third.
    /// </summary>
    IEnumerator ResumeMultipleShots(float time)
    {
        enemyPosition = EnemyTransform.position;
        shootTarget = _vTarget;
        yield return new WaitForSeconds(time);
        shoot(enemyPosition, shootTarget);
        _iShootsLeft--;
        _ftimeBetweenBulletsLeft = _fTimeBetweenBullets;
        StartCoroutine(MultipleShoots(_iShootsLeft));
    }


	/// <summary>
	/// Calls deactivateAll on each pooled bullet's CBulletBone component.
	/// </summary>
	public void deleteAllShoots()
	{
		foreach (GameObject or in _goBullets)
		{
            or.GetComponent<CBulletBone>().deactivateAll();
		}
	}

    /// <summary>
    /// Only raises the flag; the new target is fetched at the next Update.
    /// </summary>
    public override void changeTarget()
    {
        bFindTarget = true;
    }
}
