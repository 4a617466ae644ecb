/*
 * Drives one large enemy that swings a separate weapon mesh, built on the shared CEnemy base.
 * Awake caches references, and setConfig must run before Update, because setConfig scales health
 * by mode, difficulty and player count and creates the CBehavior and CAttack that Update and
 * setState call. Each Update ticks status effects and the death fade in _preUpdate, applies burn
 * damage, re-acquires a target, and refreshes distances every 0.15 s. Within fIADistance it
 * forwards the current state to the behavior. setState runs the one-off entry work for each state:
 * animation, colliders, weapon trail. Death goes ST_EXPLODE, then ST_FADEOUT once the death clip
 * ends, then ST_RELEASE, which notifies the spawn zone and deactivates the object.
 */
using UnityEngine;
using System.Collections;
using Pathfinding;
using Xft;

public class CEnemyGenericBig : CEnemy
{
	[Header("Enemy Generic Big")]
	public GameObject goParticlesAttack2;
	public GameObject goParticlesAttack3;
    public Material CustomMaceMaterial;
    public float fMass;
    public float fIADistance;
    public GameObject goMaceWeapon;
    public Collider WeaponCollider;
    public XWeaponTrail weaponTrail;
    public AudioClip SlamAC;
	
	/// <summary>
	/// When true, the next Update asks the level manager for a new target. Awake, reset and
	/// changeTarget set it.
	/// </summary>
	private bool bFindTarget;

	/// <summary>
	/// Holds TYPE_MAX until setType assigns a real type.
	/// </summary>
	private CEnemyManager.ENEMY_TYPE _type;

	[System.NonSerialized] 	public CBehavior behavior;
	/// <summary>
	/// Created once in setConfig and kept across later setConfig calls.
	/// </summary>
	public CAttack attack;
	[System.NonSerialized] public float scaleIndex;
	[System.NonSerialized]	public float scaleIndexB;
	[System.NonSerialized] public float fCurrentMoveSpeed;
	[System.NonSerialized] public float fRotationSpeed;
	[System.NonSerialized] public float fNextAttackTime;
	[System.NonSerialized] public float fNextAttackTime2;
	[System.NonSerialized] public float fNextAttackTime3;
	[System.NonSerialized] public float _fAttack1Radius;
	[System.NonSerialized] public float _fAttack2Radius;
	[System.NonSerialized] public float _fAttack3Radius;
	[System.NonSerialized] public float _fTimeMinBetweenAttack2;
	[System.NonSerialized] public float _fTimeMaxBetweenAttack2;
	[System.NonSerialized] public float _fTimeMinBetweenAttack3;
	[System.NonSerialized] public float _fTimeMaxBetweenAttack3;
	[System.NonSerialized] public CEventManager eventManager;
	[System.NonSerialized] public CLevelManager.STRENEMYCONFIG strEnemyConfig;
	[System.NonSerialized] public CEventHeroReceiveDamage hEventHeroReceiveDamage;
	[System.NonSerialized] public bool bChangeZone;
	[System.NonSerialized] public float fBetweenAttackTime;
	[System.NonSerialized] public bool bDebug;
	[System.NonSerialized] public CSpawnZone hZone;

	/// <summary>
	/// ST_BORN_TO_KILL adds a random amount to the scale, so reset restores this Awake value to
	/// stop growth piling up across respawns.
	/// </summary>
	private Vector3 _initialTransform;
	private float _fFactor;
	private CGameManager _gameManager;
	
	[System.NonSerialized] public float fDamageAttack2;
	[System.NonSerialized] public float fRangeAttack2;
	[System.NonSerialized] public float fDamageAttack3;

    /// <summary>
    /// Step counter for the ST_ATTACK2 timeline: 0 waits for the slam sound, 1 waits for the hit, 2
    /// is finished. setState zeroes it and the timer.
    /// </summary>
    private int Attack2State = 0;
    private float Attack2Timer = 0.0f;

    private Renderer maceRenderer;

	//OTHER ACCESS FUNCTIONS
	
	private int _iNavWaypoint;

	public int iNavWaypoint() {
		return _iNavWaypoint;
	}
	
	private bool _bHeroIsTarget;
	
	public bool bHeroIsTarget() {
		return _bHeroIsTarget;
	}
	
	//UNITY FUNCTIONS	
	protected override void Awake()
	{
		base.Awake();
		
		timeBurn = ratioSecsBurn;
		eventManager = CGameManager.instanceEventManager();
		hEventHeroReceiveDamage = new CEventHeroReceiveDamage ();
		
		//- Set the reference for the screen manager	
		_gameManager = GameObject.Find("Managers").GetComponent<CGameManager>();
		
		_type = CEnemyManager.ENEMY_TYPE.TYPE_MAX;
		_state = CEnemyManager.ENEMY_STATE.ST_NULL;

		// One slot per status effect, indexed by the STATUS_EFFECT value.
		_statusEffect = new CStatusEfectManager.STRSTATUSEFFECT[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_MAX];
		
		_initialTransform = this.EnemyTransform.localScale;

		bFindTarget = true;

        // goMaceWeapon must be assigned. The renderer may still be null, which is why every mace
        // material change below checks it.
        maceRenderer = goMaceWeapon.GetComponentInChildren<Renderer>();

		// Replaces the prefab reference with a scene instance, kept hidden, which the Attack2 hit
		// then moves and plays.
		goParticlesAttack2 = GameObject.Instantiate(goParticlesAttack2) as GameObject;
		
		goParticlesAttack2.SetActive(false);

        _bLightened = false;
	}
	
	protected override void Start()
	{
		base.Start();

        if (weaponTrail != null)
        {
            weaponTrail.Deactivate();
        }
	}

	public override void reset()
	{		
		base.reset();
		
		EnemyTransform.localScale = _initialTransform;
		_type = CEnemyManager.ENEMY_TYPE.TYPE_MAX;
		_state = CEnemyManager.ENEMY_STATE.ST_NULL;
		bFindTarget = true;

		// The weapon collider is turned back on only when an attack state is entered.
		WeaponCollider.enabled = false;
	}

	//-- Method used to update all the necesary stuff before main update is called (not zone dependant stuff)
	protected void _preUpdate()
	{
		//- If actually show a dying sequence ignore debuffs and return
		switch(_state)
		{
			case CEnemyManager.ENEMY_STATE.ST_EXPLODE:
				// While dying, status effects are skipped. The fade starts only after none of the
				// three death clips is still playing.
				if(!AnimationComponent.IsPlaying("DeadA") && !AnimationComponent.IsPlaying("DeadB") && !AnimationComponent.IsPlaying("DeadC"))
				{
					setState(CEnemyManager.ENEMY_STATE.ST_FADEOUT);
				}
			return;
			
			case CEnemyManager.ENEMY_STATE.ST_FADEOUT:				
				if(fireEffect.activeSelf)
				{
					fireEffect.GetComponent<ParticleSystem>().startSize -= Time.deltaTime*15f;
					fireEffect.GetComponent<ParticleSystem>().startLifetime -= Time.deltaTime*25f;
				}
				
				// Opacity is written before it drops by 2 per second. Starting from 1 it passes -1
				// after about one second, which triggers release.
				EnemyRenderer.material.SetFloat(ShaderOpacityNameID, FadeOutShaderOpacity);
				if (ShadowRenderer != null)
				{
					ShadowRenderer.material.SetFloat(ShaderOpacityNameID, FadeOutShaderOpacity);
				}
				if (maceRenderer != null)
				{
					maceRenderer.material.SetFloat(ShaderOpacityNameID, FadeOutShaderOpacity);
				}
				FadeOutShaderOpacity -= Time.deltaTime*2f;
				
				if(FadeOutShaderOpacity <= -1f)
				{
					setState(CEnemyManager.ENEMY_STATE.ST_RELEASE);
				}
			return;
			
			default:
				//- Manage the different status effects
				for(int i = 0; i < (int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_MAX; i++)
				{
					// Every effect timer counts down each frame, active or not.
					// isStatusEffectActivate treats a timer above zero as active.
					_statusEffect[i].fCurrentTime -= Time.deltaTime;
				}
				
				//- Freeze
				if(_bFrozen)
				{
					// A frozen or burning enemy returns before ResumeAnimations, so its animations
					// stay halted until the timer runs out and the effect is removed.
					if(_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE].fCurrentTime <= 0)
					{
						defreeze();
					}
					else
					{
						//- Freeze the enemy
						return;
					}
				}
				
				//- Fire
				if(_binFlames)
				{
					if(_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER].fCurrentTime <= 0)
					{
						deflame();
					}
					else
					{
						return;
					}
				}
				
				//- Resume anims in case of we were stopped by debufs
				ResumeAnimations();			
			return;
		}
	}

	protected override void Update()
	{
        // A paused enemy skips everything, including the base update.
        if(_bPause)
        {
            return;
        }
        
		base.Update();
		_preUpdate();

        // After a mission completes, status effects still tick, but burning, targeting and
        // behaviors stop.
        if(_bPauseWave)
        {
            return;
        }
		
		if(_binFlames)
		{
			// Burning deals damageBurn once per second. When CauseDamage returns true, the kill is
			// credited to the hero who lit the flames. While not burning the timer sits at 1, so
			// the first tick comes one second after ignition.
			if (timeBurn < 0) 
			{
				timeBurn = 1f ;
				if (CauseDamage (damageBurn, this)) {
					heroManager.addEnemyKilled (FlamesCausedByHeroIndex, 1, EnemyTransform, _iMaxLife, _type);
				}
			}
			else
			{
				timeBurn -= Time.deltaTime;
			}
		}
		else {
			timeBurn = 1f;
		}

		// TARGET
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
			if(CheckDistanceTimer > 0.15)
			{
				// changeTarget only raises bFindTarget, so the target is picked again on the frame
				// after each 0.15 s check. The distance below is still measured to the current
				// target.
				changeTarget();
				TargetDistance = Vector3.Distance(TargetTransform.position, EnemyTransform.position);
				
				for(int i = 0; i < heroManager.getNumPlayers(); i++)
				{
					distanceToHeroes[i] = Vector3.Distance(heroManager.getHero(i).gameObject.transform.position, EnemyTransform.position);
				}
				
				CheckDistanceTimer = 0;
			}
		}
		
		// 18 units is the fixed range for bHeroIsTarget. Without a target, TargetDistance keeps
		// its last value.
		if (TargetDistance < 18f){
			_bHeroIsTarget = true;
		} else {
			_bHeroIsTarget = false;
		}
		// Beyond fIADistance, no state logic or behavior update runs for this enemy this frame.
		if (goTarget && TargetDistance <= fIADistance)
		{

            if ( enabled ) {
                behavior.initUpdate ();
            }

			//- Update behaviours
			switch(_state)
			{
				case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:
					if(!_bPause)
                    {
					    behavior.updateBornToKill();
                    }
				break;
				
				case CEnemyManager.ENEMY_STATE.ST_CHASE:
					if(!_bFrozen && !_bPause)
                    {
						behavior.updateChase(goTarget);
                    }
					
				break;

				case CEnemyManager.ENEMY_STATE.ST_WALK:
					if(!_bFrozen && !_bPause)
                    {
						//- Check elapsed distance
						behavior.updateWalk(goTarget);        
                    }
				break;
				
				case CEnemyManager.ENEMY_STATE.ST_LAUGH:
					if(!_bFrozen && !_bPause)
                    {
						//- Make searching of random target
						behavior.updateIdle(goTarget);
                    }
				break;

				case CEnemyManager.ENEMY_STATE.ST_ATTACK1:
					if(!_bFrozen && !_bPause)
                    {
						behavior.updateAttack1(goTarget);
                    }
				break;

				case CEnemyManager.ENEMY_STATE.ST_ATTACK2:
					if(!_bFrozen && !_bPause)
                    {
                        // Timeline of one slam, measured from entering ST_ATTACK2: the sound plays
                        // past 0.6 s, and the hit lands past 0.8 s. The damage area is centred 5.5
                        // units in front, with radius _fAttack2Radius. The range check, by
                        // contrast, measures from the enemy's centre to the target.
                        Attack2Timer += Time.deltaTime;

                        switch(Attack2State)
                        {
                            case 0:
                                if(Attack2Timer > 0.6f)
                                {
                                    PlayEnemySound(SlamAC);

                                    Attack2State++;
                                }
                                break;
                            case 1:
                                if(Attack2Timer > 0.8f)
                                {
                                    // An enemy killed during the wind-up deals no damage, but the
                                    // step still advances.
                                    if (isAlive())
                                    {
                                        CUtil.playParticles(goParticlesAttack2, EnemyTransform.position + EnemyTransform.forward * 5.5f);
                                        // If hero is in distance of the attack area, he takes it straightaway
                                        if (Vector3.Distance(EnemyTransform.position, TargetTransform.position) <= fRangeAttack2)
                                        {
                                            heroManager.addDamageAllHeroesInArea(EnemyTransform.position + EnemyTransform.forward * 5.5f, _fAttack2Radius, (int)fDamageAttack2, base.gameObject, this, Vector3.zero);
                                        }
                                    }
                                    Attack2State++;
                                }
                                break;
                        }

						// The behavior updates every frame of the attack, whatever the step.
						behavior.updateAttack2(goTarget);
                    }
				break;

				case CEnemyManager.ENEMY_STATE.ST_ATTACK3:
					if(!_bFrozen && !_bPause)
                    {
						behavior.updateAttack3(goTarget);
                    }
				break;
			}
		}
	}

    /// <summary>
    /// With the 0.25 and 0.65 used by setState, the trail shows from 0.25 s to 0.9 s after the
    /// attack starts, then fades over 0.3 s. The null check is repeated after each wait.
    /// </summary>
    IEnumerator _manageWeaponTrail(float waitTime, float duration)
    {
        yield return new WaitForSeconds(waitTime);
        if (weaponTrail != null)
        {
            weaponTrail.Activate ();
        }
        yield return new WaitForSeconds (duration);
        if (weaponTrail != null)
        {
            weaponTrail.StopSmoothly (0.3f);
        }

    }
	
	
	
	//NAVIGATION
	private void OnNavigationRequestSucceeded()
	{
		behavior.navigationArrive ();
	}
	
	private void OnPathRequestCantReach()
	{
		behavior.navigationCantReach();
	}
	
	private void OnNavigationRequestFailed()
	{
		behavior.navigationFailed();
	}
	
	private void OnPathRequestFailed()
	{

	}
	
	private void OnPathRequestSucceeded()
	{

	}
	
	private void OnSteeringRequestSucceeded()
	{
		
	}
	
	
	
	//ATTACK FUNCTIONS
	public void makeAttack1( GameObject target, float attackRadius )
	{
		attack.makeAttack( target, attackRadius );
	}

	public void makeAttack2( GameObject target )
	{
		attack.makeAttack2( target );
	}

	public void makeAttack3( GameObject target )
	{
		attack.makeAttack3( target );
	}
	
	public void specialAttack( GameObject target, float attackRadius )
	{
		attack.makeSpecialAttack( target, attackRadius );
	}
	
	
	
	//IENEMYVIEW INTERFACE
	public override void	setState( CEnemyManager.ENEMY_STATE state )
	{
		// The state is stored first, and the entry work below runs on every call. Setting the same
		// state twice replays its animation and, for ST_BORN_TO_KILL, adds to the scale again.
		_state = state;
		
		switch ( _state )
		{
			case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:
				// Deflame if burning
				if(_binFlames)
				{
					deflame();
				}
				
				behavior.EnableNavAgent ();
				
				// The random value is added to each axis, not multiplied. Example: scale 1, range
				// 0.1 to 0.3, and a roll of 0.2 gives 1.2.
				float randScale = Random.Range (scaleIndex, scaleIndexB);
				EnemyTransform.localScale = new Vector3(EnemyTransform.localScale.x + randScale , EnemyTransform.localScale.y + randScale , EnemyTransform.localScale.z + randScale);
				// The int range excludes 5, so the waypoint index is 1 to 4.
				_iNavWaypoint = Random.Range(1, 5);
				OnBornToKill(false);
				playAnimation("Spawn", 0.0f, 1.0f);
			break;

			case CEnemyManager.ENEMY_STATE.ST_ATTACK1:
				EnableCollider(true);
                WeaponCollider.enabled = true;
                playAnimation("Attack1", 0.0f, 1.5f);
            	behavior.StopNavigation();
                if (weaponTrail != null)
                {
                    StartCoroutine(_manageWeaponTrail(0.25f, 0.65f));
                }
			break;

			case CEnemyManager.ENEMY_STATE.ST_ATTACK2:
				EnableCollider(true);
                WeaponCollider.enabled = true;
                // Zeroing the step and timer makes each entry replay the whole slam timeline in
                // Update.
                Attack2State = 0;
                Attack2Timer = 0.0f;
                playAnimation("Attack2", 0.0f, 1.0f);
            	behavior.StopNavigation();
                if (weaponTrail != null)
                {
                    StartCoroutine(_manageWeaponTrail(0.25f, 0.65f));
                }
			break;

			case CEnemyManager.ENEMY_STATE.ST_ATTACK3:
				EnableCollider(true);
                WeaponCollider.enabled = true;
                playAnimation("Attack3", 0.0f, 1.0f);
                behavior.StopNavigation();
                if (weaponTrail != null)
                {
                    StartCoroutine(_manageWeaponTrail(0.25f, 0.65f));
                }
			break;

			case CEnemyManager.ENEMY_STATE.ST_EXPLODE:
				// One of the three death clips is picked at random; _preUpdate waits on all three.
				int randAnim = Random.Range(0, 3);

				switch(randAnim)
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
            	behavior.StopNavigation();
				CUtil.playParticles(goDeathParticlesInstance, EnemyTransform.position);
			break;

			case CEnemyManager.ENEMY_STATE.ST_CHASE:
                WeaponCollider.enabled = false;
				//- Set the collider
				EnableCollider(true);
				
				//- Automatic
				if(AnimationComponent["WalkB"])
				{
					//- Random walk
					int randWalk = Random.Range(0, 2);
					
					if(randWalk == 0)
					{
						AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
						playAnimation("Walk", 0.0f, 1.1f);
					}
					else
					{
						AnimationComponent["WalkB"].wrapMode = WrapMode.Loop;
						playAnimation("WalkB", 0.0f, 1.0f);
					}
				}
				else
				{
					AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
					playAnimation("Walk", 0.0f, 1.0f);
				}
				
			break;

			case CEnemyManager.ENEMY_STATE.ST_WALK:
                WeaponCollider.enabled = false;
				//- Set the collider
				EnableCollider(true);
				
				//- Automatic
				if(AnimationComponent["WalkB"])
				{
					//- Random walk
					int randWalk = Random.Range(0, 2);
					
					if(randWalk == 0)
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
				else
				{
					AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
					playAnimation("Walk", 0.0f, 1.0f);
				}
				
			break;

			case CEnemyManager.ENEMY_STATE.ST_LAUGH:
				//- Set the collider
				EnableCollider(true);
				playAnimation("Idle", 0.0f, 1.0f);
			break;
				
			case CEnemyManager.ENEMY_STATE.ST_FADEOUT:
				// Switches to the fade shader at full opacity, which _preUpdate then lowers.
				EnemyRenderer.material.shader = FadeOutShader;
            	if (maceRenderer != null)
            	{
                	maceRenderer.material.shader = FadeOutShader;
            	}
				FadeOutShaderOpacity = 1f;
			break;
			
			case CEnemyManager.ENEMY_STATE.ST_RELEASE:
                if (weaponTrail != null && weaponTrail.isActiveAndEnabled)
                {
                    weaponTrail.Deactivate ();
                }
				
				// The fire particle values shrunk during the fade are restored to the ones flame()
				// sets before flames are cleared.
				if(_binFlames)
				{
					fireEffect.GetComponent<ParticleSystem>().startSize = 7f;
					fireEffect.GetComponent<ParticleSystem>().startLifetime = LifeMultiplierByNumberOfPlayers;
					deflame();
				}

				if(_bFrozen)
				{
					defreeze();
				}
				
				// The zone is told of the death before the object is deactivated.
				if(hZone)
				{
					hZone.enemyDead(_type);
				}
				this.gameObject.SetActive(false);
				break;

			case CEnemyManager.ENEMY_STATE.ST_RUNAWAY:
				// Walk is started only if it isn't already playing, so repeated entries don't
				// restart the clip.
				if(!AnimationComponent.IsPlaying("Walk"))
				{
					AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
					playAnimation("Walk", 0.0f, 1.0f);
				}
                behavior.SetRunAwayTarget(getRunAwayTargetPos(10.0f));
			break;
		}
	}
	
	public override bool isAlive()
	{
		// An exploding enemy counts as dead even while its health is still positive.
		return Health > 0 && !(_state == CEnemyManager.ENEMY_STATE.ST_EXPLODE);
	}
	
	public override void die()
	{
        if (weaponTrail != null && weaponTrail.isActiveAndEnabled) {
            weaponTrail.Deactivate ();
        }
        WeaponCollider.enabled = false;
		base.die ();
	}

    /// <summary>
    /// The weapon takes its custom material if one is set, otherwise the body's current material.
    /// </summary>
    protected override void ResetMaterials()
    {
        base.ResetMaterials();

        if (maceRenderer != null)
        {
            if (CustomMaceMaterial != null)
            {
                maceRenderer.material = CustomMaceMaterial;
            }
            else
            {
                maceRenderer.material = EnemyRenderer.material;
            }
        }
    }
	
	public override CEnemyManager.ENEMY_STATE getState()
	{
		return _state;
	}

	public override CEnemyManager.ENEMY_TYPE getType()
	{
		return _type;
	}

	public override void setType( CEnemyManager.ENEMY_TYPE type )
	{
		_type = type;
	}
	
	public override void setConfig(CLevelManager.STRENEMYCONFIG strConf)
	{
		this.strEnemyConfig = strConf;
		
		// Base health is set by mode. Survival scales it by the survival factor, and arcade uses
		// ×1, ×1.4 or ×2 by difficulty. Any other mode or difficulty keeps the previous values.
		if(_gameManager.getMode() == CGameManager.MODES.MODE_SURVIVAL_SP)
		{
            _iMaxLife = Health = (int)(this.strEnemyConfig.iLife * matchConfiguration.currentSurvivalFactorForEnemies);
		}
		else if(_gameManager.getMode() == CGameManager.MODES.MODE_ARCADE)
		{
			if(_hProfile.getDifficulty() == CProfile.DIFFICULTY.DIFFICULTY_NORMAL)
			{
				_iMaxLife = Health = this.strEnemyConfig.iLife;
			}
			else if(_hProfile.getDifficulty() == CProfile.DIFFICULTY.DIFFICULTY_HARD)
			{
				_iMaxLife = Health = (int)(this.strEnemyConfig.iLife*1.4f);
			}
			else if(_hProfile.getDifficulty() == CProfile.DIFFICULTY.DIFFICULTY_NIGHTMARE)
			{
				_iMaxLife = Health = (int)(this.strEnemyConfig.iLife*2.0f);
			}
		}

		//- Increment
		_iMaxLife += (int)((matchConfiguration.getNumPlayers()-1)*LifeMultiplierByNumberOfPlayers*_iMaxLife);
        iMaxLife = _iMaxLife;
        Health = _iMaxLife;
        
        fRotationSpeed = this.strEnemyConfig.fRotationSpeed;
		
		fBetweenAttackTime = this.strEnemyConfig.fBetweenAttackTime;
		
		scaleIndex = this.strEnemyConfig.fScaleIndex;
		scaleIndexB = this.strEnemyConfig.fScaleIndexB;

		if(this.strEnemyConfig.respawnType == CBehaviorFactory.RESPAWN_TYPE.CHANGE_ZONE)
		{
			bChangeZone = true;
		}
		else
		{
			bChangeZone = false;
		}
		
		// The behavior is built on first configuration and only respawned afterwards.
		if (behavior == null) {
			behavior = CBehaviorFactory.createBehavior (this, this.strEnemyConfig.behaviorNode);
		} else {
			behavior.Respawn();
		}
		
		if (attack == null) {
			// The factory gets getType(), so setType must come first or it sees TYPE_MAX.
			attack = CAttackFactory.createAttack( this, this.getType(), this.strEnemyConfig.behaviorNode );
		}
	}
	
	public void setMoveSpeed( float moveSpeed )
	{
		fCurrentMoveSpeed = moveSpeed;
	}

	public void setRotationSpeed( float rotationSpeed )
	{
		fRotationSpeed = rotationSpeed;
	}

	protected override void flame(int HeroIndex)
	{
        // Navigation resumes when flames start, and the weapon takes the burn tint.
        behavior.ResumeNavigation ();
        base.flame(HeroIndex);

        if (maceRenderer != null)
        {
            maceRenderer.material.color = BurnedColor;
            maceRenderer.material.SetFloat(ShaderIntensityNameID, BurnedIntensity);
        }

        fireEffect.GetComponent<ParticleSystem>().startSize = 7f;
        fireEffect.GetComponent<ParticleSystem>().startLifetime = LifeMultiplierByNumberOfPlayers;
    }
    
	protected override void deflame()
	{
        base.deflame();

        if (maceRenderer != null)
        {
            maceRenderer.material.color = OriginalColor;
            maceRenderer.material.SetFloat(ShaderIntensityNameID, OriginalIntensity);
        }
    }

	protected override void freeze()
	{
        base.freeze ();
        
        //- Change materials
        if (maceRenderer != null)
        {
            maceRenderer.material.color = FreezeColor;
            maceRenderer.material.SetFloat(ShaderIntensityNameID, FreezeIntensity);
        }

        // Freezing stops the nav agent. defreeze restarts it unless the enemy is fading out or
        // being released.
        behavior.DisableNavigationAgent ();
    }

	protected override void defreeze()
	{
        base.defreeze();
        
        // Recover materials
        if (maceRenderer != null)
        {
            maceRenderer.material.color = OriginalColor;
            maceRenderer.material.SetFloat(ShaderIntensityNameID, OriginalIntensity);
        }

        if(_state != CEnemyManager.ENEMY_STATE.ST_RELEASE && _state != CEnemyManager.ENEMY_STATE.ST_FADEOUT)
        {
            behavior.EnableNavAgent();
        }
	}
	
	public override bool isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT statusEffect)
	{
		return (_statusEffect[(int)statusEffect].fCurrentTime > 0);
	}
	
	/// <summary>
	/// Pause and resume affect only living enemies. The game and mission-complete states toggle
	/// _bPauseWave, which gates the main update.
	/// </summary>
	protected override void LevelStateChanged(CLevelManager.STATES State)
	{
		switch (State)
		{
		case CLevelManager.STATES.STATE_PAUSE:
			{
				if (isAlive())
				{
					this.pause();
				}
				break;
			}
		case CLevelManager.STATES.STATE_RESUME:
			{
				if (isAlive())
				{
					this.resume();
				}
				break;
			}
        case CLevelManager.STATES.STATE_GAME:
            {
                _bPauseWave = false;
                break;
            }
        case CLevelManager.STATES.STATE_COMPLETE_MISSION:
            {
                _bPauseWave = true;
                break;
            }
		}
	}

	public override void pause()
	{
		base.pause();
		behavior.StopNavigation ();
	}

	public override void resume()
	{
		base.resume();
		// A frozen enemy stays stopped; defreeze restarts its navigation later.
		if ( !_bFrozen ) {
            behavior.ResumeNavigation ();
		}
	}

	public override void setZone( CSpawnZone pZone )
	{
		hZone = pZone;
	}
	
	public string getCurrentAnimation()
	{
		return sCurrentAnimation;
	}

	protected override void Damager()
	{
        // The hit flash fades by DamageIntensityFadeSpeed per second and is clamped at
        // OriginalIntensity. The flag clears at that point, and the weapon mesh mirrors the value.
        base.Damager();

        DamageIntensity -= Time.deltaTime * DamageIntensityFadeSpeed;

        if (DamageIntensity < OriginalIntensity)
        {
            DamageIntensity = OriginalIntensity;
            SetMaterialDamageIntensity();

            if (maceRenderer != null)
            {
                maceRenderer.material.SetFloat(ShaderIntensityNameID, DamageIntensity);
            }

            IsBeingDamaged = false;
        }
        else
        {
            SetMaterialDamageIntensity();

            if (maceRenderer != null)
            {
                maceRenderer.material.SetFloat(ShaderIntensityNameID, DamageIntensity);
            }
        }
	}

	public override void changeTarget()
	{
		// Only flags the request; the target is fetched in the next Update.
		bFindTarget = true;
	}
}
