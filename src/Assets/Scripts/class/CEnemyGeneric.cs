/*
 * Drives an enemy from spawn through movement, attacks and death to its release, when the object
 * is deactivated. setConfig must run first: it sets health from game mode, difficulty and player
 * count, primes the shot timer and creates the behavior and attack objects that Update, setState,
 * pause and freeze call into. Each frame Update runs the base update, then the death-fade and
 * status-timer step in _preUpdate, burn damage, giant scaling, ranged shots for the shooter types,
 * target refresh and the per-state behavior call. setState runs each state's entry actions, and
 * for fat zombies two coroutines chain the immolation, the area damage, EXPLODE and RELEASE.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
public class CEnemyGeneric : CEnemy
{
	[Header("Enemy Generic")]
	public float fIADistance;
	public float _fBulletSpeed;

	public GameObject _goBullet;
	/// <summary>
	/// When set, each shot also fires two side bullets turned by fBulletAngle radians to either
	/// side of the main direction.
	/// </summary>
	public bool bThreeBullets;
	/// <summary>
	/// When set, Awake builds a 30-bullet pool instead of 10, and a shot becomes a burst of
	/// iNumberOfShoots fired by the MultipleShoots coroutine.
	/// </summary>
	public bool bMultipleShoots;
	public int iNumberOfShoots;
	public float fTimeBetweenMultipleShoots = 0;
	public AudioClip EnemyShootAC;
	/// <summary>
	/// Forces Update to ask the level manager for a target. Awake, reset and changeTarget set it,
	/// and Update clears it once the lookup is done.
	/// </summary>
	bool bFindTarget;
	/// <summary>
	/// Holds TYPE_MAX after Awake and reset until setType assigns the real type.
	/// </summary>
	CEnemyManager.ENEMY_TYPE _type;
	/// <summary>
	/// Side-bullet offset in radians. The default 0.4 is about 23 degrees.
	/// </summary>
	public float fBulletAngle = 0.4f;
	/// <summary>
	/// Targets closer than this are not shot at by _updateShoot.
	/// </summary>
	float _fRadiusShootAttack = 10;
	float _fAngleMax = 180;
	[NonSerialized] public CBehavior behavior;
	[NonSerialized] public CAttack attack;
	[NonSerialized] public float scaleIndex;
	[NonSerialized] public float scaleIndexB;
	[NonSerialized] public float fCurrentMoveSpeed;
	[NonSerialized] public float fRotationSpeed;
	/// <summary>
	/// setState starts an attack animation only while this is zero or below.
	/// </summary>
	[NonSerialized] public float fNextAttackTime;
	[NonSerialized] public CEnemyManager enemyManager;
	[NonSerialized] public CEventManager eventManager;
	[NonSerialized] public CLevelManager.STRENEMYCONFIG strEnemyConfig;
	[NonSerialized] public CEventHeroReceiveDamage hEventHeroReceiveDamage;
	[NonSerialized] public bool bChangeZone;
	[NonSerialized] public float fBetweenAttackTime;
	[NonSerialized] public bool bDebug;
	[NonSerialized] public CSpawnZone hZone;
	/// <summary>
	/// Countdown to the next shot. Update lowers it in the live states, and it is reset to
	/// fBetweenShots plus a random value from -1 to 1.
	/// </summary>
	float _fTimeBetweenShots;

	/// <summary>
	/// Bullet pool. An inactive bullet counts as free, and shoot takes the first free one it finds.
	/// </summary>
	GameObject[] _goBullets;
	/// <summary>
	/// Normalized horizontal direction to the target, written by _updateShoot and read by
	/// MultipleShoots when a burst starts.
	/// </summary>
	Vector3 _vTarget;
	/// <summary>
	/// Scale captured in Awake. reset restores it because BORN_TO_KILL adds a random offset on
	/// every spawn.
	/// </summary>
	Vector3 _initialScale;
	CItemManager _hItemManager;
	float _fFactor;
	CGameManager _gameManager;
	GameObject _explosion;
	GameObject _goExplosionParticles;
	/// <summary>
	/// True while waitAnimasion runs. It keeps _preUpdate from moving a fat zombie from EXPLODE to
	/// FADEOUT.
	/// </summary>
	bool _bWaitingAnimasion;
	[NonSerialized] public float _fDamageRadiusFat;
	[NonSerialized] public float _fDamageDurationFat;

	Renderer FatZombieExplodedRenderer;
	Camera _cam;
	/// <summary>
	/// Random waypoint index from 1 to 4, since the int Random.Range excludes its upper bound.
	/// Chosen on each BORN_TO_KILL.
	/// </summary>
	int _iNavWaypoint;
	/// <summary>
	/// True when the target is closer than 18 units, recomputed every frame in Update.
	/// </summary>
	bool _bHeroIsTarget;

	public Camera cam
	{
		get{ return _cam; }
		set
		{
			_cam = value;
		}
	}
	public int iNavWaypoint()
	{
		return _iNavWaypoint;
	}
	public bool bHeroIsTarget()
	{
		return _bHeroIsTarget;
	}
	protected override void Awake()
	{
		bGiant = false;
		// The pool holds 10 bullets for single shots and 30 for bursts, which can have several
		// bullets in flight at once.
		if(!bMultipleShoots)
		{
			_goBullets = new GameObject[10];
		}
		else
		{
			// Marks a burst as ready to start. _updateShoot clears it when a burst starts, and
			// MultipleShoots sets it again when the burst ends.
			_bMultipleShoots = true;
			_goBullets = new GameObject[30];
		}
		base.Awake();
		timeBurn = ratioSecsBurn;
		cam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
		enemyManager = CGameManager.instanceEnemyManager();
		eventManager = CGameManager.instanceEventManager();
		_hItemManager = CGameManager.instanceItemManager();
		hEventHeroReceiveDamage = new CEventHeroReceiveDamage();
		_gameManager = GameObject.Find("Managers").GetComponent<CGameManager>();

		// Every bullet is created inactive at the enemy's position, so shoot can claim any of
		// them.
		for (int i = 0; i < _goBullets.Length; i++) {

			_goBullets[i] = (GameObject)Instantiate(_goBullet, EnemyTransform.position, Quaternion.Euler(Vector3.zero));
			_goBullets[i].SetActive(false);
		}

		_type = CEnemyManager.ENEMY_TYPE.TYPE_MAX;
		_state = CEnemyManager.ENEMY_STATE.ST_NULL;
		_statusEffect = new CStatusEfectManager.STRSTATUSEFFECT[16];

		// Only fat zombie clones, found by their instantiated names, have the explosion mesh and
		// blast particle children used on their death.
		if(EnemyTransform.name == "P_FatZombie(Clone)" || EnemyTransform.name == "P_FatZombie2(Clone)")
		{
			_explosion = EnemyTransform.FindChild("FatZombieExplosion").gameObject;
			FatZombieExplodedRenderer = _explosion.transform.FindChild("CH_FatZombieExplosion").GetComponent<Renderer>();
			// The exploded mesh takes the body's material, so the fade and freeze values set on it
			// match the body.
			FatZombieExplodedRenderer.material = EnemyRenderer.material;
			_explosion.SetActive(false);

			_goExplosionParticles = EnemyTransform.FindChild("BlastBombExplosion").gameObject;
			_goExplosionParticles.SetActive(false);

		}
		_initialScale = EnemyTransform.localScale;
		bFindTarget = true;

		_bFlameFadeOut = false;
		// These starting fire values are set again on RELEASE, because a flame fade-out shrinks
		// them.
		fireEffect.GetComponent<ParticleSystem>().startSize = 7;
		fireEffect.GetComponent<ParticleSystem>().startLifetime = LifeMultiplierByNumberOfPlayers;
		_bLightened = false;
	}
	public override void reset ()
	{
		base.reset ();
		EnemyTransform.localScale = _initialScale;

		// The behavior object exists only after setConfig, so it may still be null here.
		if(behavior != null)
			behavior.ResetMovementSpeed();
		
		_type = CEnemyManager.ENEMY_TYPE.TYPE_MAX;
		_state = CEnemyManager.ENEMY_STATE.ST_NULL;

		if(_type == CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE || _type == CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE2)
			_explosion.SetActive(false);
		
		bFindTarget = true;
		// Re-arms the burst flag in case the enemy was reset during a burst.
		_bMultipleShoots = bMultipleShoots;
		EnableCollider(false);
	}
	bool _bFlameFadeOut;
	/// <summary>
	/// Runs from Update after base.Update, also while the wave is paused. It handles the death
	/// states and counts down status effects in every other state.
	/// </summary>
	protected void _preUpdate()
	{
		if(_bFlameFadeOut)
		{
			// Set on EXPLODE while burning. The fire shrinks each frame, and at 15 per second a
			// start size of 7 reaches zero after about 0.47 s.
			fireEffect.GetComponent<ParticleSystem>().startSize -= Time.deltaTime*15;
			fireEffect.GetComponent<ParticleSystem>().startLifetime -= Time.deltaTime*25;
		}
		switch(_state)
		{
			case CEnemyManager.ENEMY_STATE.ST_EXPLODE:
			// Leaves EXPLODE once no death animation is playing. Models without DeadB check only
			// DeadA, and fat zombies instead wait for waitAnimasion to stop waiting.
			if( (AnimationComponent["DeadB"] && !AnimationComponent.IsPlaying("DeadB") && !AnimationComponent.IsPlaying("DeadC") && !AnimationComponent.IsPlaying("DeadA"))
			    || 
			    (!AnimationComponent["DeadB"] && !AnimationComponent.IsPlaying("DeadA")) ||
			    (!_bWaitingAnimasion && (_type == CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE || _type == CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE2)) )
				{
					setState(CEnemyManager.ENEMY_STATE.ST_FADEOUT);
				}
			break;
			case CEnemyManager.ENEMY_STATE.ST_FADEOUT:
			// Opacity drops 2 per second, so the fade from 1 to 0 takes 0.5 s.
			FadeOutShaderOpacity -= Time.deltaTime * 2;
			
			if(FadeOutShaderOpacity <=0)
			{
				FadeOutShaderOpacity = 0;
			}
			if(ShadowRenderer != null)
				ShadowRenderer.material.SetFloat(ShaderOpacityNameID, FadeOutShaderOpacity);
			
			// Fat zombies fade only the exploded mesh and are not released from here;
			// waitAnimasion handles their release.
			if(_type == CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE || _type == CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE2)
			{
				if(fireEffect.activeSelf)
				{
					fireEffect.GetComponent<ParticleSystem>().startSize -= Time.deltaTime*15;
					fireEffect.GetComponent<ParticleSystem>().startLifetime -= Time.deltaTime*25;
				}
				FatZombieExplodedRenderer.material.SetFloat(ShaderOpacityNameID, FadeOutShaderOpacity);
			}
			else
			{
				EnemyRenderer.material.SetFloat(ShaderOpacityNameID, FadeOutShaderOpacity);
				if(FadeOutShaderOpacity <= 0)
					setState(CEnemyManager.ENEMY_STATE.ST_RELEASE);
			}
			break;
			default:
			// Counts down all 16 status timers. isStatusEffectActivate treats a timer of zero or
			// more as active.
			for(int indEffect = 0; indEffect < 16; indEffect++)
			{
				_statusEffect[indEffect].fCurrentTime -= Time.deltaTime;
			}
			
			// A frozen enemy returns before ResumeAnimations until its freeze timer runs out, and
			// is defrozen then.
			if(_bFrozen)
			{
				if(_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE].fCurrentTime <= 0)
					defreeze();
				else
					return;
			}
			ResumeAnimations();

			break;
		}
	}

	protected override void Update()
	{

		// A paused enemy skips the whole frame, including base.Update.
		if( _bPause)
			return;

		base.Update();

		_preUpdate();

		// During the mission-complete state, everything after the death and status step is
		// skipped.
		if(_bPauseWave)
			return;

		// Burning deals damageBurn once per second. Outside flames the timer rests at 1, so the
		// first tick comes one second after ignition.
		if(_binFlames)
		{
			if(timeBurn < 0.0f)
			{
				timeBurn = 1.0f;
				
				
				// A true result is counted as a kill and credited to the hero who lit the flames.
				if(CauseDamage(damageBurn, this) )
				{
					heroManager.addEnemyKilled((int)FlamesCausedByHeroIndex, 1, EnemyTransform,_iMaxLife, _type);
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



		// On entering giant mode, health, max life and navigation speed double. Leaving halves
		// health and restores max life: 30/50 becomes 60/100, then 30/50.
		if(giant)
		{
			if(!bGiant)
			{
				_iNormalMaxLife = _iMaxLife;
				Health = Health * 2;
				_iMaxLife = _iMaxLife * 2;
				behavior.SetNavigationSpeed(_fNavigationSpeed*2f);
				bGiant = true;
			}
		}
		else if(bGiant)
		{
			Health = Health / 2;
			_iMaxLife = _iNormalMaxLife;
			behavior.ResetMovementSpeed();
			bGiant =false;
		}
		
		// Shots are only counted down and fired in the live states, not during spawn, death, fade,
		// release or run-away.
		if(_state != CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL
		   && _state != CEnemyManager.ENEMY_STATE.ST_RELEASE
		   && _state != CEnemyManager.ENEMY_STATE.ST_EXPLODE
		   && _state != CEnemyManager.ENEMY_STATE.ST_FADEOUT
		   && _state != CEnemyManager.ENEMY_STATE.ST_RUNAWAY)
		{
			_fTimeBetweenShots -= Time.deltaTime;	
			if(_type == CEnemyManager.ENEMY_TYPE.TYPE_SKELETON_SHOOTER || _type == CEnemyManager.ENEMY_TYPE.TYPE_JOKER 
			   || _type == CEnemyManager.ENEMY_TYPE.TYPE_MINIDRAGONSHOOTER || _type == CEnemyManager.ENEMY_TYPE.TYPE_GHOST_SHOOTER
			   || _type == CEnemyManager.ENEMY_TYPE.TYPE_TROLL2)
			{
				// Only the shooter types fire, and only when the timer has run out and the enemy
				// is not frozen, giant or paused and its target is alive.
				if(_fTimeBetweenShots <= 0f  && !_bPause && !_bFrozen && !_bPauseWave && !isTargetDead() && !giant)
				{
					_updateShoot();
				}
			}
		}
		// A new target is looked up when there is none, the current one is inactive, or
		// bFindTarget is set.
		if(goTarget == null || bFindTarget || (goTarget != null && !goTarget.activeInHierarchy))
		{
			goTarget = levelManager.getTarget(false, false, EnemyTransform.position);
			if(goTarget != null)
				TargetTransform = goTarget.transform;
			bFindTarget = false;
		}
		if(goTarget)
		{
			// Every 0.15 s, changeTarget sets bFindTarget so the next frame looks up a target
			// again. The target and hero distances are refreshed at the same time.
			CheckDistanceTimer += Time.deltaTime;
			if(CheckDistanceTimer > 0.15)
			{
				changeTarget ();

				TargetDistance = Vector3.Distance(TargetTransform.position, EnemyTransform.position);


				for(int indHero = 0; indHero < heroManager.getNumPlayers(); indHero++)
				{
					distanceToHeroes[indHero] = Vector3.Distance(heroManager.getHero(indHero).gameObject.transform.position, EnemyTransform.position);
				}
				
				CheckDistanceTimer = 0f;
			}
		}
		
		if(TargetDistance < 18f)
			_bHeroIsTarget = true;
		else
			_bHeroIsTarget = false;
		// Outside fIADistance, no state behavior runs and the enemy keeps whatever movement the
		// behavior last set.
		if(goTarget && TargetDistance <= fIADistance)
		{
			behavior.initUpdate();
			switch(_state)
			{
				
				case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:
				if(!_bPause)
				{
					behavior.updateBornToKill();
				}
				break;
				
				
				case CEnemyManager.ENEMY_STATE.ST_CHASE:
				if(!_bFrozen)
				{
					if(!_bPause)
						behavior.updateChase(goTarget);
				}
				break;
				
				case CEnemyManager.ENEMY_STATE.ST_WALK:
				if(!_bFrozen)
				{
					
					if(!_bPause)
						behavior.updateWalk(goTarget);
				}
				break;
				case CEnemyManager.ENEMY_STATE.ST_LAUGH:
				if(!_bFrozen)
				{
					if(!_bPause)
						behavior.updateIdle(goTarget);
				}
				break;
				
				case CEnemyManager.ENEMY_STATE.ST_ATTACK1:
				case CEnemyManager.ENEMY_STATE.ST_ATTACK2:
				case CEnemyManager.ENEMY_STATE.ST_ATTACK3:
					// Fat zombies are excluded because their attack is the immolation coroutine
					// started by setState.
					if(!isTargetDead() &&//if hero is alive, that is
					    !_bFrozen && !_bPause &&
                        _type != CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE && _type != CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE2 )
				    {
						behavior.updateAttack1(goTarget);
				    }
				break;
			}
		}
	}
	
	public void makeAttack(GameObject target, float attackRadius)
	{
		attack.makeAttack(target, attackRadius);
	}
	
	public void specialAttack(GameObject target, float attackRadius)
	{
		attack.makeSpecialAttack(target, attackRadius);
	}
	

	/// <summary>
	/// The new state is stored first, then its entry actions run. EXPLODE can chain straight on to
	/// FADEOUT, and RELEASE runs the reward and deactivation.
	/// </summary>
	public override void setState(CEnemyManager.ENEMY_STATE state)
	{
		_state = state;
		
		switch(_state)
		{
			case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:
			if(_binFlames)
				deflame();
			bGiant =false;
			_iNavWaypoint = UnityEngine.Random.Range(1,5);
			behavior.EnableNavAgent();
			// One random offset is added to every axis. A scale of 1 with an offset of 0.2 becomes
			// 1.2, and the shooter types then copy that scale to their bullets.
			float fIndex = UnityEngine.Random.Range(scaleIndex, scaleIndexB);
			EnemyTransform.localScale = new Vector3(EnemyTransform.localScale.x + fIndex, EnemyTransform.localScale.y + fIndex, EnemyTransform.localScale.z + fIndex);
			
			if(_type == CEnemyManager.ENEMY_TYPE.TYPE_SKELETON_SHOOTER || _type == CEnemyManager.ENEMY_TYPE.TYPE_JOKER 
			   || _type == CEnemyManager.ENEMY_TYPE.TYPE_MINIDRAGONSHOOTER || _type == CEnemyManager.ENEMY_TYPE.TYPE_GHOST_SHOOTER
			   || _type == CEnemyManager.ENEMY_TYPE.TYPE_TROLL2)
			{
				for(int indBullet = 0; indBullet < _goBullets.Length; indBullet++)
				{
					_goBullets[indBullet].transform.localScale = EnemyTransform.localScale;
				}

			}
			
			OnBornToKill(false);
			playAnimation("Spawn", 0.0f, 1.0f);
			break;
			
			
			case CEnemyManager.ENEMY_STATE.ST_ATTACK1:
			
			EnableCollider(true);
			// While the attack cooldown runs, the state still changes but no animation starts.
			if(fNextAttackTime <= 0.0f)
			{
				// A fat zombie stops moving and starts the immolation countdown instead of a melee
				// attack.
				if(_type == CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE || _type == CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE2)
				{
					behavior.StopNavigation();
					playAnimation("Inmolation", 0.0f, 1.0f);
					StartCoroutine(waitInmolate());
				}
				else if(AnimationComponent["Attack1"])
					playAnimation("Attack1", 0.0f, 1.0f);
				else
					playAnimation("Walk", 0.0f, 1.0f);
			}
			break;
			
			case CEnemyManager.ENEMY_STATE.ST_ATTACK2:
			
			EnableCollider(true);
			if(fNextAttackTime <= 0f)
			
				playAnimation("Attack2", 0.0f, 1.0f);
			break;
			
			case CEnemyManager.ENEMY_STATE.ST_ATTACK3:
			EnableCollider(true);
			
			if(fNextAttackTime <= 0f)
			{
				if(AnimationComponent["Attack1"])
					playAnimation("Attack1", 0.0f, 1.0f);
				else
					playAnimation("Walk", 0.0f, 1.0f);
			}
			break;
			case CEnemyManager.ENEMY_STATE.ST_EXPLODE:
			// Other enemies pick one of three death animations at random, falling back to DeadA
			// when DeadB or DeadC is missing. Ghost shooters use Dead.
			if(_type != CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE && _type != CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE2)
			{
				if(_binFlames)
					_bFlameFadeOut = true;

				if(_type != CEnemyManager.ENEMY_TYPE.TYPE_GHOST_SHOOTER)
				{
					int iRand = UnityEngine.Random.Range(0,3);
					
					switch(iRand)
					{
					case 0:
						playAnimation("DeadA", 0.0f, 1.0f);
						break;
					case 1:
						if(AnimationComponent["DeadB"])
							playAnimation("DeadB", 0.0f, 1.0f);
						else
							playAnimation("DeadA", 0.0f, 1.0f);
						break;
					case 2:
						if(AnimationComponent["DeadC"])
							playAnimation("DeadC", 0.0f, 1.0f);
						else
							playAnimation("DeadA", 0.0f, 1.0f);
						break;
						
					}
				}
				else
				{
					playAnimation("Dead", 0.0f, 1.0f);
				}
				PlayEnemySound(EnemyDeathAC);
				
			}
			else if(gameObject.activeInHierarchy)
			{
				StartCoroutine(waitAnimasion());
			}
			else
			{
				setState(CEnemyManager.ENEMY_STATE.ST_FADEOUT);
			}
			
			
			EnableCollider(false);
			behavior.DisableNavigationAgent();
			CUtil.playParticles(goDeathParticlesInstance, EnemyTransform.position);
			break;
			case CEnemyManager.ENEMY_STATE.ST_CHASE:
			EnableCollider(true);
			break;
			case CEnemyManager.ENEMY_STATE.ST_WALK:
			EnableCollider(true);
			
			// Within 3 units the enemy always uses Walk. Farther away, it picks Walk or WalkB at
			// random when the model has WalkB.
			if(TargetDistance <= 3)
			{
				AnimationComponent["Walk"].wrapMode =  WrapMode.Loop;
				playAnimation("Walk", 0.0f, 1.0f);
			}
			else if(!AnimationComponent["WalkB"])
			{
				AnimationComponent["Walk"].wrapMode =  WrapMode.Loop;
				playAnimation("Walk", 0.0f, 1.0f);
			}
			else
			{
				int iWalk = UnityEngine.Random.Range(0,2);
				if(iWalk == 0)
				{
					AnimationComponent["Walk"].wrapMode =  WrapMode.Loop;
					playAnimation("Walk", 0.0f, 1.0f);
				}
				else
				{
					AnimationComponent["WalkB"].wrapMode =  WrapMode.Loop;
					playAnimation("WalkB", 0.0f, 1.0f);
				}
			}
			break;
			case CEnemyManager.ENEMY_STATE.ST_LAUGH:
			EnableCollider(true);
			playAnimation("Idle", 0.0f, 1.0f);
			break;
			
			case CEnemyManager.ENEMY_STATE.ST_FADEOUT:
			
			if(_type == CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE || _type == CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE2)
			{
				FatZombieExplodedRenderer.material.shader = FadeOutShader;
			}
			else
			{
				EnemyRenderer.material.shader = FadeOutShader;
			}
			FadeOutShaderOpacity = 1;
			
			break;
			
			case CEnemyManager.ENEMY_STATE.ST_RELEASE:
			// Restores the fire values shrunk by the fade-out before putting out the flames.
			if(_binFlames)
			{
				_bFlameFadeOut = false;
				fireEffect.GetComponent<ParticleSystem>().startSize = 7;
				fireEffect.GetComponent<ParticleSystem>().startLifetime = LifeMultiplierByNumberOfPlayers;
				deflame();
			}

			if(_bFrozen)
				defreeze();
			
			// Reports the death to the spawn zone that produced this enemy, if there is one.
			if(hZone)
			{
				hZone.enemyDead(_type);
			}
			
			CLevelManager.STRREWARDCONFIG[] strReward = levelManager.getRewardConf();
			
			// Rolls from 0 to 99 against the chance values in the reward config. With a coin
			// chance of 30 and an ammo chance of 10, a roll of 5 gives a coin half the time, a
			// roll of 20 always gives a coin and a roll of 50 gives nothing.
			float fChance = UnityEngine.Random.Range(0.0f, 99.0f);
			
			if(fChance < strReward[(int)CItemManager.REWARD_TYPE.TYPE_COIN].fChance)
			{
				if(fChance < strReward[(int)CItemManager.REWARD_TYPE.TYPE_AMMO].fChance)
				{
					if(UnityEngine.Random.Range(0,2) == 0)
						_hItemManager.respawnReward(CItemManager.REWARD_TYPE.TYPE_COIN, strReward[(int)CItemManager.REWARD_TYPE.TYPE_COIN], EnemyTransform.position);
				}
				else
				{
					_hItemManager.respawnReward(CItemManager.REWARD_TYPE.TYPE_COIN, strReward[(int)CItemManager.REWARD_TYPE.TYPE_COIN], EnemyTransform.position);
				}
			}
			
			// Fat zombies are not deactivated here; waitAnimasion deactivates them.
			if(_type != CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE && _type != CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE2)
				gameObject.SetActive(false);
			break;
			
			case CEnemyManager.ENEMY_STATE.ST_RUNAWAY:
			
			if(_type != CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE && _type != CEnemyManager.ENEMY_TYPE.TYPE_FATZOMBIE2)
			{
				
				if(!AnimationComponent.IsPlaying("Walk"))
				{
					AnimationComponent["Walk"].wrapMode =  WrapMode.Loop;
					playAnimation("Walk", 0.0f, 1.0f);
				}
			}
			
			// Sends the behavior toward the position getRunAwayTargetPos returns for a distance of
			// 10.
			behavior.SetRunAwayTarget(getRunAwayTargetPos(10f));
			break;
		}
	}
	/// <summary>
	/// Burst-ready flag, set in Awake, reset and at the end of MultipleShoots.
	/// </summary>
	bool _bMultipleShoots;
	[NonSerialized] public bool bGiant;
	/// <summary>
	/// Max life from before the giant doubling, restored when giant mode ends.
	/// </summary>
	int _iNormalMaxLife;
	/// <summary>
	/// Base navigation speed read at the end of setConfig. Giant mode doubles it.
	/// </summary>
	float _fNavigationSpeed;

	public override bool isAlive()
	{
		// Dead means no health, or being in any of the spawn-less death states: EXPLODE, FADEOUT,
		// RELEASE or the initial NULL.
		return (Health > 0 && _state != CEnemyManager.ENEMY_STATE.ST_EXPLODE && _state != CEnemyManager.ENEMY_STATE.ST_NULL && 
		        _state != CEnemyManager.ENEMY_STATE.ST_RELEASE && _state != CEnemyManager.ENEMY_STATE.ST_FADEOUT);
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
	/// Arcade difficulty 1 with iLife 100 gives 140. With 2 players and a multiplier of 0.5, that
	/// becomes 140 + 1 × 0.5 × 140 = 210. In other modes _iMaxLife keeps its previous value before
	/// the player scaling.
	/// </summary>
	public override void setConfig(CLevelManager.STRENEMYCONFIG strConf)
	{
		
		
		strEnemyConfig = strConf;
		
		if(_gameManager.getMode() == CGameManager.MODES.MODE_SURVIVAL_SP)
		{
			_iMaxLife = (int)(strEnemyConfig.iLife * matchConfiguration.currentSurvivalFactorForEnemies);
			Health = _iMaxLife;
		}
		else if(_gameManager.getMode() == CGameManager.MODES.MODE_ARCADE)
		{
			if(_hProfile.getDifficulty(false) == 0)
			{
				Health = _iMaxLife = strEnemyConfig.iLife;
			}
			else if(_hProfile.getDifficulty(false) == 1)
			{
				Health = _iMaxLife = (int)(strEnemyConfig.iLife * 1.4f);
			}
			else if(_hProfile.getDifficulty(false) == 2)
			{
				Health = _iMaxLife = (int)(strEnemyConfig.iLife * 2);
			}
		}
		
		_iMaxLife += (int)((matchConfiguration.getNumPlayers() - 1) * LifeMultiplierByNumberOfPlayers * _iMaxLife);
		Health = _iMaxLife;
		iMaxLife = _iMaxLife;
		
		// The first shot comes after fBetweenShots, moved by up to one second either way.
		_fTimeBetweenShots = strEnemyConfig.fBetweenShots + UnityEngine.Random.Range (-1.0f, 1.0f);
		fRotationSpeed = strEnemyConfig.fRotationSpeed;
		fBetweenAttackTime = strEnemyConfig.fBetweenAttackTime;
		scaleIndex = strEnemyConfig.fScaleIndex;
		scaleIndexB = strEnemyConfig.fScaleIndexB;
		
		if(strEnemyConfig.respawnType ==  CBehaviorFactory.RESPAWN_TYPE.CHANGE_ZONE)
			bChangeZone = true;
		else 
			bChangeZone = false;

		// Bullet damage is written to whichever bullet component type the prefab carries.
		if(_goBullet.GetComponent<CBulletBone>() != null)
		{
			for (int i = 0 ;i < _goBullets.Length ;i++) {
				_goBullets[i].GetComponent<CBulletBone>().iDamageShootAttack = strEnemyConfig.iDamage;
			}
			}
		else if(_goBullet.GetComponent<CBulletTree>() != null)
		{
			for (int i = 0 ;i < _goBullets.Length ;i++) {
				_goBullets[i].GetComponent<CBulletTree>().iDamageShootAttack = strEnemyConfig.iDamage;
			}
		}
		
		// The behavior is created once and respawned on later configs, and the attack object is
		// also created only once. Both must exist before Update, setState or pause use them.
		if(behavior == null)
			behavior = CBehaviorFactory.createBehavior(this, strEnemyConfig.behaviorNode);
		else
			behavior.Respawn();
		
		if(attack == null)
			attack = CAttackFactory.createAttack(this, getType(), strEnemyConfig.behaviorNode);
		
		// Read after the behavior exists so that giant mode can double this speed.
		_fNavigationSpeed = behavior.GetNavigationSpeed();
	}
	
	public void setMoveSpeed(float moveSpeed)
	{
		fCurrentMoveSpeed = moveSpeed;
	}
	
	/// <summary>
	/// Fat zombie death: the body is hidden and the explosion mesh is shown in its place, carrying
	/// the freeze tint if the enemy is frozen. After 0.1 s the animation stops, and after 2 more
	/// seconds the object is hidden.
	/// </summary>
	IEnumerator waitAnimasion()
	{
		_bWaitingAnimasion = true;
		if(_bFrozen)
		{
			FatZombieExplodedRenderer.material.color = (Color)FreezeColor;
			FatZombieExplodedRenderer.material.SetFloat(ShaderIntensityNameID, FreezeIntensity);
		}

		_explosion.transform.position = EnemyTransform.position;
		_explosion.SetActive(true);
		EnemyRenderer.enabled= false;
		playAnimation("Spawn", 0.0f, 1.0f);
		yield return new WaitForSeconds(0.1f);
		AnimationComponent.Stop ();
		
		yield return new WaitForSeconds(2);
		_explosion.SetActive(false);
		gameObject.SetActive(false);
		EnemyRenderer.enabled= true;
		FatZombieExplodedRenderer.material.color = (Color)OriginalColor;
		FatZombieExplodedRenderer.material.SetFloat(ShaderIntensityNameID, OriginalIntensity);
		setState(CEnemyManager.ENEMY_STATE.ST_RELEASE);
		_bWaitingAnimasion = false;
	}
	
	/// <summary>
	/// Navigation stays off while frozen, and defreeze turns it back on.
	/// </summary>
	protected override void freeze()
	{
		base.freeze();
		behavior.DisableNavigationAgent ();
	}
	
	protected override void defreeze()
	{
		base.defreeze();
		behavior.EnableNavAgent ();
	}


	public override bool isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT statusEffect)
	{
		// Because _preUpdate keeps lowering the timers, an effect is active until its timer goes
		// below zero.
		return (_statusEffect[(int)statusEffect].fCurrentTime >= 0);
	}
	
	protected override void LevelStateChanged(CLevelManager.STATES State)
	{
		switch(State)
		{
			case CLevelManager.STATES.STATE_PAUSE:
			// Only living enemies pause or resume. The wave flag is set for every enemy.
			if(isAlive()){
				pause();
			}
			break;
			
			case CLevelManager.STATES.STATE_RESUME:
			if(isAlive()){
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
	
	public override void pause()
	{
		base.pause();
		behavior.StopNavigation();
	}
	
	public override void resume()
	{
		base.resume();
		// A frozen enemy stays still until defreeze turns its navigation back on.
		if(!_bFrozen)
			behavior.ResumeNavigation();
	}
	
	public override void setZone(CSpawnZone pZone)
	{
		hZone = pZone;
	}
	
	/// <summary>
	/// Shoots only at a target at least _fRadiusShootAttack away, after a heading check. It fires a
	/// single shot, or starts a burst when the burst flag is ready.
	/// </summary>
	void _updateShoot()
	{
		if(goTarget && TargetDistance >= _fRadiusShootAttack && _fTimeBetweenShots <= 0)
		{
			
			
			float _fXValue = 0;
			float _fZValue = 0;
			
			_fXValue = TargetTransform.position.x - EnemyTransform.position.x;
			_fZValue = TargetTransform.position.z - EnemyTransform.position.z;
			// Difference in radians between the enemy's heading and the direction to the target.
			// Facing +x with the target along +z gives -1.571, which squared is 2.47 and passes
			// against 180.
			float _fFactor = Mathf.Atan2(EnemyTransform.forward.z, EnemyTransform.forward.x) - Mathf.Atan2(_fZValue, _fXValue);
			
			if((_fFactor * _fFactor) < _fAngleMax)
			{
				_vTarget = TargetTransform.position - EnemyTransform.position;
				_vTarget.y = 0;
				_vTarget.Normalize();
				
				// A burst clears the ready flag, so no second burst starts until MultipleShoots
				// ends.
				if(!bMultipleShoots)
				{
					if(!shoot(EnemyTransform.position, _vTarget))
					{
						return;
					}
				}
				else if(_bMultipleShoots)
				{
					StartCoroutine(MultipleShoots(iNumberOfShoots));
					_bMultipleShoots = false;
				}

			}
		}
	}
	
	/// <summary>
	/// Plays the shot sound, then fires the first free bullet from one unit above the enemy. If
	/// every bullet is active, nothing is fired but the method still returns true.
	/// </summary>
	public bool shoot(Vector3 vPosition, Vector3 vDir)
	{
		PlayEnemySound(EnemyShootAC);
		for (int i = 0; i < _goBullets.Length; i++) {
			if(!_goBullets[i].activeInHierarchy)
			{
				_goBullets[i].transform.position = CUtil.setVectorYValue(EnemyTransform.position, EnemyTransform.position.y + 1);
				_goBullets[i].SetActive(true);
				_goBullets[i].GetComponent<Rigidbody>().velocity = vDir * _fBulletSpeed;
				break;
			}
		}
		// Side bullets turn the heading by fBulletAngle. For a heading of (1,0,0) and 0.4, they
		// fly along (0.921,0,-0.389) and (0.921,0,0.389) times the bullet speed.
		if(bThreeBullets)
		{
			
			for (int i = 0; i < _goBullets.Length; i++) {
				if(!_goBullets[i].activeInHierarchy)
				{
					float _fBulletAngle = Mathf.Atan2(vDir.z, vDir.x);
					_goBullets[i].transform.position = CUtil.setVectorYValue(EnemyTransform.position, EnemyTransform.position.y + 1);
					_goBullets[i].SetActive(true);
					_goBullets[i].GetComponent<Rigidbody>().velocity = new Vector3(Mathf.Cos(_fBulletAngle - fBulletAngle), 0, Mathf.Sin(_fBulletAngle- fBulletAngle)) * _fBulletSpeed;
					break;
				}
			}
			
			for (int i = 0; i < _goBullets.Length; i++) {
				if(!_goBullets[i].activeInHierarchy)
				{
					float _fBulletAngle = Mathf.Atan2(vDir.z, vDir.x);
					_goBullets[i].transform.position = CUtil.setVectorYValue(EnemyTransform.position, EnemyTransform.position.y + 1);
					_goBullets[i].SetActive(true);
					_goBullets[i].GetComponent<Rigidbody>().velocity = new Vector3(Mathf.Cos(_fBulletAngle + fBulletAngle), 0, Mathf.Sin(_fBulletAngle+ fBulletAngle)) * _fBulletSpeed;
					break;
				}
			}
		}
		// In burst mode the timer is reset once, when MultipleShoots finishes.
		if(!bMultipleShoots)
		{
			_fTimeBetweenShots = strEnemyConfig.fBetweenShots + UnityEngine.Random.Range (-1.0f, 1.0f);
		}
		return true;
	}

	/// <summary>
	/// The direction is captured when the burst starts, so every shot in it follows it. There is a
	/// wait before each shot: 3 shots 0.2 s apart fire at 0.2, 0.4 and 0.6 s.
	/// </summary>
	IEnumerator MultipleShoots(int numberOfShoots)
	{
		Vector3 enemyPosition = EnemyTransform.position;
		Vector3 shootTarget =_vTarget;


		for(int indShoot = 0; indShoot < numberOfShoots; indShoot++)
		{
			yield return new WaitForSeconds(fTimeBetweenMultipleShoots);
			shoot(enemyPosition, shootTarget);
		}
		_fTimeBetweenShots = strEnemyConfig.fBetweenShots + UnityEngine.Random.Range (-1.0f, 1.0f);
		_bMultipleShoots = true;
	}
	
	
	/// <summary>
	/// Waits in steps of 1.1 s for as long as the level stays paused. A living, unfrozen fat zombie
	/// then damages heroes and enemies within _fDamageRadiusFat and explodes. A frozen one waits
	/// out the freeze and goes back to walking.
	/// </summary>
	IEnumerator waitInmolate()
	{
		
		WaitForSeconds Wait = new WaitForSeconds(1.1f);
		do{
		yield return Wait;
			}while(levelManager.getState() == CLevelManager.STATES.STATE_PAUSE);
			
		if(isAlive())
		{
			if(!isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE))
			{
					
					CUtil.playParticles( _goExplosionParticles, EnemyTransform.position);
					PlayEnemySound(EnemyDeathAC);
				heroManager.addDamageAllHeroesInArea(
					EnemyTransform.position ,_fDamageRadiusFat, strEnemyConfig.iDamage , 
				                                    gameObject, this, Vector3.zero);
				enemyManager.addDamageAllEnemiesInArea(EnemyTransform.position, _fDamageRadiusFat, strEnemyConfig.iDamage, gameObject, this);
				
				setState(CEnemyManager.ENEMY_STATE.ST_EXPLODE);
			}
			else
			{
				yield return new WaitForSeconds(_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE].fCurrentTime);
				setState(CEnemyManager.ENEMY_STATE.ST_WALK);
			}
		}
	}
	
	public void deleteAllShoots()
	{
		// Calls deactivateAll on each pooled bullet's CBulletBone component.
		foreach(var _bullet in _goBullets)
			_bullet.GetComponent<CBulletBone>().deactivateAll();
	}
	
	public override void changeTarget()
	{
		// Only sets the flag; Update does the lookup in the next frame.
		bFindTarget = true;
	}

}
