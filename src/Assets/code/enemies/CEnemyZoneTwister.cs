/*
 * Runs an enemy that, once its target is within fIADistance, moves through spawn, walk, idle and a
 * spinning "Twister" attack that fires pooled bullets at a fixed interval, then dies through
 * explode, fade-out and release. Awake builds a pool of 100 inactive bullets, and setConfig must
 * run before the enemy acts, since it sets health, timers, the scale range and bullet damage and
 * creates the behavior and attack objects that Update and setState call. Update refreshes the
 * target and distances, runs _preUpdate for status effects and death fading, then dispatches on
 * _state to the behavior or to _updateShoot. setState does each state's entry work, and ST_ATTACK1
 * leads _updateShoot to start the MultipleShoots coroutine, which keeps calling shoot until the
 * state changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Rewired;

public class CEnemyZoneTwister : CEnemy
{
	[Header("Zone Enemy")]
	public float fIADistance = 0.0f;

	/// <summary>
	/// Multiplied by trBulletOrigin.forward to give each fired bullet's Rigidbody velocity.
	/// </summary>
	public float _fBulletSpeed;
	
	/// <summary>
	/// Prefab cloned into the pool in Awake; whether it has a CBulletBone or a CBulletTree decides
	/// which damage field setConfig writes on the clones.
	/// </summary>
	public GameObject _goBullet;

	/// <summary>
	/// Each bullet starts at this transform and flies along its forward axis; Update copies
	/// trRefBone's yaw onto it every frame, so shots follow the bone as the Twister animation
	/// spins.
	/// </summary>
	public Transform trBulletOrigin;
	public Transform trRefBone;
	public AudioClip EnemyShootAC;

	/// <summary>
	/// When true, the next Update asks levelManager for a new target; Awake, reset and changeTarget
	/// set it.
	/// </summary>
	private bool bFindTarget;

	[System.NonSerialized]
	public CBehavior behavior;
	[System.NonSerialized]
	public CAttack attack;

	/// <summary>
	/// scaleIndex and scaleIndexB bound the random amount added to every scale axis when the enemy
	/// spawns.
	/// </summary>
	[System.NonSerialized]
	public float scaleIndex;
	[System.NonSerialized]
	public float scaleIndexB;
	
	private CEnemyManager.ENEMY_TYPE _type;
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

	/// <summary>
	/// Seconds left in the current ST_ATTACK1; reloaded from config on each entry, and when it runs
	/// out _updateShoot switches to walking.
	/// </summary>
	[System.NonSerialized]
	public float fAttackTime;
	[System.NonSerialized]
	public float fTwisterSpeed;
	/// <summary>
	/// Pool size, set to 100 in Awake just before the pool array is allocated.
	/// </summary>
	[System.NonSerialized]
	public int iTwisterBullets;

	private Vector3 _vTarget;
	private Vector3 _initialScale;
	private CItemManager _hItemManager;
	private float _fFactor;

	/// <summary>
	/// Compared with the squared heading difference in radians, so the angle limit is its square
	/// root, about 13.4 radians.
	/// </summary>
	private float _fAngleMax = 180.0f;
	private CGameManager _gameManager;

	/// <summary>
	/// Read in _preUpdate; while it is false, ST_EXPLODE moves to fade-out without waiting for a
	/// death clip.
	/// </summary>
	private bool _bWaitingAnimasion = false;

	[System.NonSerialized]
	public float _fDamageRadiusFat = 0.0f;

	[System.NonSerialized]
	public float _fDamageDurationFat = 0.0f;

	[System.NonSerialized]
	public CSpawnZone  hZone=null;

	Camera _cam;

	public Camera cam {get{ return _cam; } set { _cam = value; }} 

	int _iNavWaypoint;

	bool _bHeroIsTarget = false;

	/// <summary>
	/// Gate that lets only one MultipleShoots coroutine start; cleared when one starts and set
	/// again when it ends or when setConfig runs.
	/// </summary>
	bool _bMultipleShoots;
	float _fTimeBetweenBullets;
	GameObject[] _goBullets;

	Vector3 _ZoneCenter = Vector3.zero;
	float _fZoneRadius = 0;

	/// <summary>
	/// Checked by shoot; cleared while frozen and on death, set on spawn and defreeze.
	/// </summary>
	bool _bCanShoot;

	/// <summary>
	/// Set on death while burning so _preUpdate shrinks the fire particles each frame; cleared on
	/// release, where the particle sizes are restored.
	/// </summary>
	private bool _bFlameFadeOut;

	protected override void Awake(){
		base.Awake();

		fBetweenAttackTime = 0.0f;

		_bCanShoot = true;

		timeBurn = ratioSecsBurn;
		
		cam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
		
		enemyManager = CGameManager.instanceEnemyManager();
		eventManager = CGameManager.instanceEventManager();
		_hItemManager = CGameManager.instanceItemManager();
		// Determinar el tipo de enemigo que es para disparar el evento correspondiente
		hEventHeroReceiveDamage = new CEventHeroReceiveDamage();
		
		_gameManager = GameObject.Find("Managers").GetComponent<CGameManager>();
		
		_type = CEnemyManager.ENEMY_TYPE.TYPE_MAX;
		_state = CEnemyManager.ENEMY_STATE.ST_NULL;
		
		// One entry per status effect, indexed by the STATUS_EFFECT value; _preUpdate counts every
		// timer down.
		_statusEffect = new CStatusEfectManager.STRSTATUSEFFECT[ (int)(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_MAX)];
		// Captured once so reset can undo the random growth added on each spawn.
		_initialScale = EnemyTransform.localScale;
		bFindTarget = true;

		_bFlameFadeOut = false;
		fireEffect.GetComponent<ParticleSystem>().startSize = 7.0f;
		fireEffect.GetComponent<ParticleSystem>().startLifetime = LifeMultiplierByNumberOfPlayers;

		// Fix para que no se quede con la luz apagada, no deberia haber ninguno apagado nunca
		_bLightened = false;

		// The pool is built once here; this class only toggles bullets active and inactive and
		// never destroys them.
		iTwisterBullets = 100;
		_goBullets = new GameObject[iTwisterBullets];
		for (int i = 0; i < _goBullets.Length; i++)
		{
			_goBullets[i] = (GameObject)Instantiate(_goBullet, EnemyTransform.position, Quaternion.Euler(Vector3.zero));
			_goBullets[i].SetActive(false);
		}
	}

	// Resetear valores por defecto para ser reutilizado
	public override void reset(){
		base.reset();
		EnemyTransform.localScale = _initialScale;
		
		_type = CEnemyManager.ENEMY_TYPE.TYPE_MAX;
		_state = CEnemyManager.ENEMY_STATE.ST_NULL;
		bFindTarget = true;
		
		EnableCollider(false);
	}
	
	/// <summary>
	/// Work that runs every frame before the AI. Returning early from the frozen or burning checks
	/// only skips ResumeAnimations; Update itself goes on.
	/// </summary>
	protected void _preUpdate(){
		if (_bFlameFadeOut)
		{
			// Shrinks by 15 per second, so from the default 7 the size reaches zero after about
			// 0.47 seconds.
			fireEffect.GetComponent<ParticleSystem>().startSize -= Time.deltaTime *15.0f;
			fireEffect.GetComponent<ParticleSystem>().startLifetime -= Time.deltaTime * 25.0f;
		}

		// Los estados de animación prevalecen
		if(_state == CEnemyManager.ENEMY_STATE.ST_EXPLODE){

			// && binds tighter than ||, so this passes when DeadB exists and none of the three
			// death clips plays, when DeadB is missing and DeadA is not playing, or when
			// _bWaitingAnimasion is false.
			if(AnimationComponent["DeadB"] && !AnimationComponent.IsPlaying("DeadB") && !AnimationComponent.IsPlaying("DeadC")  && !AnimationComponent.IsPlaying("DeadA") ||
			   !AnimationComponent["DeadB"] && !AnimationComponent.IsPlaying("DeadA") || !_bWaitingAnimasion )
			{
				setState(CEnemyManager.ENEMY_STATE.ST_FADEOUT); 
			}
		}
		else if (_state == CEnemyManager.ENEMY_STATE.ST_FADEOUT)
		{
			EnemyRenderer.material.SetFloat(ShaderOpacityNameID, FadeOutShaderOpacity);
			
			if (ShadowRenderer != null)
			{
				ShadowRenderer.material.SetFloat(ShaderOpacityNameID, FadeOutShaderOpacity);
			}
			
			// Opacity falls 2 per second, so from 1.0 it reaches zero after about half a second
			// and the enemy is released.
			FadeOutShaderOpacity -= Time.deltaTime*2.0f;
			
			if (FadeOutShaderOpacity <= 0.0f)
			{
				setState(CEnemyManager.ENEMY_STATE.ST_RELEASE);
			}
		}
		else{
			// Status Effects - Lo primero, el tiempo
			for (int i = 0; i < (int)(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_MAX); i++)
			{
				// Timers keep going below zero after they expire; isStatusEffectActivate treats
				// zero or more as active.
				_statusEffect[i].fCurrentTime -= Time.deltaTime;
			}
			
			// Si esta congelado, al actualizar status effects se descongelará en teoría
			if (_bFrozen)
			{
				if (_statusEffect[(int)(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE)].fCurrentTime <= 0.0f)
				{
					defreeze();
				}
				else
				{
					return;
				}
			}
			
			if (_binFlames)
			{
				if (_statusEffect[(int)(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER)].fCurrentTime <= 0.0f)
				{
					deflame();
				}
				else
				{
					return;
				}
			}
			
			ResumeAnimations();
		}
	}
	
	protected override void Update(){
		if(_bPause)
		{			
			return;
		}

		base.Update();
		
		// Keeps the enemy's own pitch and roll but takes yaw from the reference bone; a Slerp with
		// t = 1 returns q, so the rotation is applied at once.
		Quaternion q = Quaternion.Euler(EnemyTransform.rotation.eulerAngles.x, trRefBone.rotation.eulerAngles.y, EnemyTransform.rotation.eulerAngles.z);
		trBulletOrigin.rotation = Quaternion.Slerp(trBulletOrigin.rotation, q,1);
		
		// Runs before the _bPauseWave check, so fading and status timers still advance while the
		// wave is paused.
		_preUpdate();

		// Si esta parado el juego
		if(_bPauseWave)
		{	
			return;
		}

		if(_binFlames)
		{
			// Each time the timer drops below zero, damageBurn is applied and the timer goes back
			// to 1, so burning deals one tick per second and credits a kill to the hero who set
			// the flames.
			if (timeBurn < 0.0f)
			{
				timeBurn = 1;

				// Causaremos el dano y comprobaremos si hemos matado al enemigo
				if (CauseDamage(damageBurn, this))
				{
					heroManager.addEnemyKilled(FlamesCausedByHeroIndex,1, EnemyTransform, _iMaxLife, _type);
				}
			}
			else
			{
				timeBurn-= Time.deltaTime;
			}
		}
		else
		{
			// Con esta asignacion nos aseguramos que si se quita a mitad de combustion lo mantenemos
			timeBurn = 1.0f;
		}

		// si no hay target forzamos la busqueda
		if(goTarget == null || bFindTarget || (goTarget != null && !goTarget.activeInHierarchy) ){

			// If no target comes back, TargetTransform keeps its old value; clearing bFindTarget
			// means the query repeats only while goTarget is missing or inactive, or after
			// changeTarget.
			goTarget = levelManager.getTarget(false, false, EnemyTransform.position);
			if(goTarget != null){
				TargetTransform = goTarget.transform;
			}

			bFindTarget = false;
		}
	
		if(goTarget){
			CheckDistanceTimer+= Time.deltaTime;
			// Every 0.15 seconds changeTarget sets bFindTarget so the next frame picks a target
			// again, and the target and per-hero distances are refreshed.
			if(CheckDistanceTimer>0.15){
				changeTarget();
				
				TargetDistance = Vector3.Distance(TargetTransform.position,EnemyTransform.position);
				for(int i= 0; i<heroManager.getNumPlayers(); i++){
					distanceToHeroes[i] = Vector3.Distance(heroManager.getHero(i).gameObject.transform.position, EnemyTransform.position);
				}

				CheckDistanceTimer = 0.0f;
			}
		}

		// TargetDistance can be up to 0.15 seconds old here; the result is exposed through
		// bHeroIsTarget.
		if (TargetDistance < 18.0f)
		{
			_bHeroIsTarget = true;
		}
		else
		{
			_bHeroIsTarget = false;
		}

		// si hay target y esta cerca del objetivo, hacemos IA y animaciones
		if(goTarget && TargetDistance <= fIADistance){
			
			// initUpdate runs every frame before the state-specific update.
			behavior.initUpdate();
			
			switch(_state){

				case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:
					if(!_bPause)
					{
						behavior.updateBornToKill();
					}
					break;

				case CEnemyManager.ENEMY_STATE.ST_CHASE:
					if(!_bFrozen && !_bPause){
						behavior.updateChase(goTarget);
					}
					break;
				case CEnemyManager.ENEMY_STATE.ST_WALK:
					if(!_bFrozen && !_bPause){
						behavior.updateWalk(goTarget);
					}
					break;
				case CEnemyManager.ENEMY_STATE.ST_LAUGH:
					if(!_bFrozen && !_bPause){
						behavior.updateIdle(goTarget);
					}
					break;

				case CEnemyManager.ENEMY_STATE.ST_ATTACK1:
					if(!_bFrozen && !_bPause){
						_updateShoot();
					}
					break;
				case CEnemyManager.ENEMY_STATE.ST_ATTACK2:
					break;
				case CEnemyManager.ENEMY_STATE.ST_ATTACK3:
					break;
			
			}
		}
	}

	public void SetZone(Vector3 center, float radius)
	{
		_ZoneCenter = center;
		_fZoneRadius = radius;
	}
	
	public Vector3 GetZoneCenter()
	{
		return _ZoneCenter;
	}

	public float GetRandomBetweenAttackTime()
	{
		// With a configured value of 3 this gives a wait between 2 and 7 seconds.
		return strEnemyConfig.fBetweenAttackTime + UnityEngine.Random.Range(-1.0f,4.0f);
	}

	public float GetZoneRadius()
	{
		return _fZoneRadius;
	}
		
	public int iNavWaypoint()
	{
		return _iNavWaypoint;
	}

	public bool bHeroIsTarget()
	{
		return _bHeroIsTarget;
	}

	public void makeAttack(GameObject target, float attackRadius){
		attack.makeAttack(target, attackRadius);
	}
	
	public void specialAttack(GameObject target, float attackRadius){
		attack.makeSpecialAttack(target, attackRadius);
	}
	
	/// <summary>
	/// Entry actions for each state; entering the same state again runs them again.
	/// </summary>
	public override void setState(CEnemyManager.ENEMY_STATE state){
		{
			_state = state;
			
			switch (_state)
			{
			case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:
				_bCanShoot = true;

				// The integer overload excludes the upper bound, so the waypoint is 1 to 4.
				_iNavWaypoint = UnityEngine.Random.Range(1,5);
				
				// Activar NavAgent
				behavior.EnableNavAgent();

				float fFactor = Random.Range(scaleIndex, scaleIndexB);
				// The factor is added, not multiplied: a scale of (1,1,1) with factor 0.3 becomes
				// (1.3,1.3,1.3); reset restores the initial scale so growth does not build up
				// across reuse.
				EnemyTransform.localScale = new Vector3(EnemyTransform.localScale.x + fFactor, EnemyTransform.localScale.y + fFactor, EnemyTransform.localScale.z + fFactor);

				// asignamos tamaño bala
				for (int i = 0; i < _goBullets.Length; i++)
				{
					_goBullets[i].transform.localScale = EnemyTransform.localScale;
				}
				
				// Desactivar colider
				EnableCollider(false);
				
				playAnimation("Spawn",0.0f,1.0f);
				break;
			case CEnemyManager.ENEMY_STATE.ST_ATTACK1:
				// Same formula as GetRandomBetweenAttackTime.
				fBetweenAttackTime = strEnemyConfig.fBetweenAttackTime + UnityEngine.Random.Range(-1.0f,4.0f);
				
				EnableCollider(true);

				behavior.StopNavigation();
				
				fAttackTime = strEnemyConfig.fAttackTime;

				// Twister starts only if it is not already playing, so entering ATTACK1 again does
				// not restart the spin; if the clip is missing, animations stop and the state
				// stays ATTACK1.
				if(AnimationComponent.GetClip("Twister") != null &&  !AnimationComponent.IsPlaying("Twister"))
				{
					AnimationComponent["Twister"].wrapMode = WrapMode.Loop;
					AnimationComponent["Twister"].speed = fTwisterSpeed;

					playAnimation("Twister", 0, 1.0f);
				}
				else if(AnimationComponent.GetClip("Twister") == null)
				{
					AnimationComponent.Stop();
					Debug.LogError("Missing: Twister animation");
				}
				
				break;
			case CEnemyManager.ENEMY_STATE.ST_ATTACK2:
				EnableCollider(true);
				
				if(fNextAttackTime <= 0.0f)
				{
					playAnimation("Attack2", 0.0f, 1.0f);	
				}
				break;
			case CEnemyManager.ENEMY_STATE.ST_ATTACK3:
				EnableCollider(true);
				
				if(fNextAttackTime <= 0.0f)
				{
					if(AnimationComponent["Attack1"])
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
				// Any later shoot call returns false, and the burst loop ends because the state
				// leaves ST_ATTACK1.
				_bCanShoot = false;

				if(_binFlames)
				{
					_bFlameFadeOut = true;
				}

				// Values 0 to 2; DeadB and DeadC fall back to DeadA when their clip is missing.
				int randomDeath = UnityEngine.Random.Range(0,3);
				switch(randomDeath)
				{
				case 0:
					playAnimation("DeadA", 0.0f, 1.0f);	
					break;
					
				case 1:
					if(AnimationComponent["DeadB"])
					{
						playAnimation("DeadB", 0.0f, 1.0f);	
					}
					else
					{
						playAnimation("DeadA", 0.0f, 1.0f);	
					}
					break;
					
				case 2:
					if(AnimationComponent["DeadC"])
					{
						playAnimation("DeadC", 0.0f, 1.0f);	
					}
					else
					{
						playAnimation("DeadA", 0.0f, 1.0f);	
					}
					break;
				}
				
				PlayEnemySound(EnemyDeathAC);
				// This nested call swaps in the fade-out shader with opacity 1 at once, before the
				// collider and navigation steps below run, so the state is ST_FADEOUT when this
				// case finishes.
				setState(CEnemyManager.ENEMY_STATE.ST_FADEOUT);
				
				EnableCollider(false);
				
				behavior.StopNavigation();
				behavior.DisableNavigationAgent();
				
				CUtil.playParticles(goDeathParticlesInstance,EnemyTransform.position);
				break;
			case CEnemyManager.ENEMY_STATE.ST_CHASE:
				EnableCollider(true);
				break;
			case CEnemyManager.ENEMY_STATE.ST_WALK:
				EnableCollider(true);
				
				if(!AnimationComponent["WalkB"])
				{
					AnimationComponent["Walk"].wrapMode = WrapMode.Loop;

					playAnimation("Walk", 0.0f, 1.0f);
				}
				else
				{
					// Elegir entre las 2 animaciones de marchar
					int randomWalk = UnityEngine.Random.Range(0,2);
					if(randomWalk == 0)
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
				
				playAnimation("Idle",0.0f,1.0f);
				
				break;
				
			case CEnemyManager.ENEMY_STATE.ST_FADEOUT:
				EnemyRenderer.material.shader = FadeOutShader;
				
				FadeOutShaderOpacity = 1.0f;
				
				break;
				
			case CEnemyManager.ENEMY_STATE.ST_RELEASE:
				// Fire is cleared and particle sizes restored before deactivation, so a reused
				// enemy starts with default fire settings.
				if(_binFlames)
				{
					_bFlameFadeOut = false;
					fireEffect.GetComponent<ParticleSystem>().startSize = 7.0f;
					fireEffect.GetComponent<ParticleSystem>().startLifetime = LifeMultiplierByNumberOfPlayers;
					// antes de actualizar status effect desactivamos lo del fuego y lo congelado
					deflame();
				}
				if(_bFrozen)
				{
					defreeze();
				}
				
				if(hZone != null)
				{
					hZone.enemyDead(_type);
				}
				
				{
					CLevelManager.STRREWARDCONFIG[] strWeaponDrop = levelManager.getRewardConf();
					// Roll from 0 to 99 against the first two reward entries. With chances 40 and
					// 10, a roll of 5 drops a coin half the time, a roll of 25 always drops one,
					// and a roll of 60 drops none.
					float coinparts = UnityEngine.Random.Range(0.0f, 99.0f);
					if(coinparts < strWeaponDrop[0].fChance)
					{
						if(coinparts < strWeaponDrop[1].fChance)
						{
							if(UnityEngine.Random.Range(0,2) == 0){
								
								_hItemManager.respawnReward(CItemManager.REWARD_TYPE.TYPE_COIN, strWeaponDrop[0], EnemyTransform.position);
							}
						}
						else
						{
							_hItemManager.respawnReward(CItemManager.REWARD_TYPE.TYPE_COIN, strWeaponDrop[0], EnemyTransform.position);
						}
					}
				}
				
				// Deactivating the object stops Update; reset prepares it for reuse.
				gameObject.SetActive(false);
				break;

			case CEnemyManager.ENEMY_STATE.ST_RUNAWAY:
				if (!AnimationComponent.IsPlaying("Walk"))
				{
					AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
					playAnimation("Walk", 0.0f, 1.0f);
				}

				behavior.ResumeNavigation();
				behavior.SetRunAwayTarget(getRunAwayTargetPos(10.0f));
				break;
			}
		}
	}
	
	public override bool isAlive(){
		// Needs positive health and a state outside the dying and inactive ones.
		return Health > 0  && _state != CEnemyManager.ENEMY_STATE.ST_EXPLODE
		&& _state != CEnemyManager.ENEMY_STATE.ST_NULL && _state != CEnemyManager.ENEMY_STATE.ST_RELEASE
		&& _state != CEnemyManager.ENEMY_STATE.ST_FADEOUT;
	}
	
	public override CEnemyManager.ENEMY_STATE getState(){
		return _state;
	}
	
	public override  CEnemyManager.ENEMY_TYPE getType(){
		return _type;
	}
	
	public override void setType(CEnemyManager.ENEMY_TYPE type){
		this._type = type;
	}

	/// <summary>
	/// Survival scales life by the survival factor; arcade multiplies it by 1, 1.4 or 2 for
	/// difficulty 0, 1 or 2, truncated to an int. Other cases leave Health as it was.
	/// </summary>
	public override void setConfig(CLevelManager.STRENEMYCONFIG strConf){

		strEnemyConfig = strConf;

		if(_gameManager.getMode() ==CGameManager.MODES.MODE_SURVIVAL_SP)
		{
			Health = (int)(strEnemyConfig.iLife * matchConfiguration.currentSurvivalFactorForEnemies);
			_iMaxLife = Health;
		}
		else if (_gameManager.getMode() ==CGameManager.MODES.MODE_ARCADE)
		{
			
			if(_hProfile.getDifficulty(false)==0){
				Health = strEnemyConfig.iLife;
				_iMaxLife = Health;
			}else if(_hProfile.getDifficulty(false)==1){
				
				Health = (int)(strEnemyConfig.iLife*1.4f);
				_iMaxLife = Health;
			}else if(_hProfile.getDifficulty(false)==2){
				
				Health = (int)(strEnemyConfig.iLife*2.0f);
				_iMaxLife = Health;
			}
			
		}
		
		// Raises only the maximum, not Health: max 100 with 3 players and a multiplier of 0.5
		// gives 100 + 2 × 0.5 × 100 = 200.
		_iMaxLife += (int)((matchConfiguration.getNumPlayers() - 1)*LifeMultiplierByNumberOfPlayers*_iMaxLife);
		iMaxLife = _iMaxLife;

		fRotationSpeed = strEnemyConfig.fRotationSpeed;
		fAttackTime = strEnemyConfig.fAttackTime;

		fTwisterSpeed = strEnemyConfig.fTwisterSpeed;
		_fTimeBetweenBullets	= strEnemyConfig.fBetweenBullets;

		scaleIndex = strEnemyConfig.fScaleIndex;
		scaleIndexB = strEnemyConfig.fScaleIndexB;
			
		// Lets the next ATTACK1 start a burst.
		_bMultipleShoots = true;

		if(strEnemyConfig.respawnType == CBehaviorFactory.RESPAWN_TYPE.CHANGE_ZONE){
			bChangeZone = true;
		}
		else {
			bChangeZone = false;
		}
		
		// The behavior is created once per instance and respawned on later configs; the attack
		// object is also created only once.
		if(behavior == null){
			behavior = CBehaviorFactory.createBehavior(this, strEnemyConfig.behaviorNode);
		}
		else {
			behavior.Respawn();
		}
		
		if(attack == null){
			attack = CAttackFactory.createAttack(this, getType(), strEnemyConfig.behaviorNode);
		}

		int i;
		// Damage goes to whichever bullet component the prefab carries; if it has neither, the
		// clones keep their damage.
		if (_goBullet.GetComponent<CBulletBone>() != null)
		{
			for (i = 0; i < _goBullets.Length; i++)
			{
				_goBullets[i].GetComponent<CBulletBone>().iDamageShootAttack = strEnemyConfig.iDamage;
			}
		}
		else if (_goBullet.GetComponent<CBulletTree>() != null)
		{
			for (i = 0; i < _goBullets.Length; i++)
			{
				_goBullets[i].GetComponent<CBulletTree>().iDamageShootAttack = strEnemyConfig.iDamage;
			}
		}
	}
	
	public void setMoveSpeed(float moveSpeed){
		fCurrentMoveSpeed = moveSpeed;
	}
	
	protected override void freeze(){
		base.freeze();

		// Freezing stops shooting and navigation; defreeze turns both back on.
		_bCanShoot = false;
		behavior.DisableNavigationAgent();
	}
	
	protected override void defreeze(){
		base.defreeze();

		_bCanShoot = true;
		behavior.EnableNavAgent();
	}
	
	// para consultar si activado el status effect
	public override bool isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT statusEffect){
		return _statusEffect[(int)(statusEffect)].fCurrentTime >= 0.0f;
	}
	
	/*********
	 * Pause
	 *********/
	protected override void LevelStateChanged(CLevelManager.STATES State)
	{
		// Pause and resume apply only to living enemies; STATE_GAME and STATE_COMPLETE_MISSION
		// toggle _bPauseWave, which stops Update after _preUpdate.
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
	public override void pause()
	{
		base.pause();
		behavior.StopNavigation();
	}
	
	public override void resume()
	{
		base.resume();
		
		// No dejamos que el resume active el navmesh si estaba congelado o atacando
		if (!_bFrozen && _state != CEnemyManager.ENEMY_STATE.ST_ATTACK1)
		{
			behavior.ResumeNavigation();
		}
	}

	public override void setZone(CSpawnZone pZone)
	{
		hZone = pZone;
	}

	/// <summary>
	/// Counts down the attack time and, once the enemy faces the target closely enough, starts the
	/// burst coroutine if none is running.
	/// </summary>
	void _updateShoot()
	{
		// Si hay target lo miraremos
		if(goTarget){
			if(!_bPause && !_bFrozen && !_bPauseWave && !isTargetDead())
			{
				if(fAttackTime > 0)
				{
					fAttackTime-=Time.deltaTime;
				}
				else{
					setState(CEnemyManager.ENEMY_STATE.ST_WALK);
				}

				//Calcular el Ángulo entre los vectores Enemigo->Objetivo y la mirada del enemigo
				// Vectores: Posición del personaje a mirar (target) - posición del enemigo
				float fVx = (TargetTransform.position.x - EnemyTransform.position.x);
				float fVz = (TargetTransform.position.z - EnemyTransform.position.z);
				
				// Vector: hacia donde mira el personaje actualmente (enemyDirection)
				// Como mira el enemigo en X - Como lo tiene que mirar en X
				float fAngle =  Mathf.Atan2 (EnemyTransform.forward.z,EnemyTransform.forward.x) - Mathf.Atan2(fVz, fVx);
				
				// Si está dentro de su tolerancia, miramos al objetivo
				if(fAngle*fAngle < _fAngleMax)
				{	
					// Flattened, normalized direction to the target, which MultipleShoots reads on
					// every cycle.
					_vTarget = TargetTransform.position - EnemyTransform.position;
					_vTarget.y = 0.0f;
					_vTarget.Normalize();

					if(_bMultipleShoots)
					{
						StartCoroutine(MultipleShoots());
						_bMultipleShoots = false;
					}
				}
			}
		}
		else {
			Debug.LogError("Target missing");
		}
	}

	// Instanciar bala y dispararla
	public bool shoot(Vector3 vPosition, Vector3 vDir)
	{
		// A bullet fires only while the Twister clip plays. If all pooled bullets are active, none
		// fires, but the sound still plays and true is returned.
		if(_bCanShoot && !_bPause && AnimationComponent.IsPlaying("Twister"))
		{
			PlayEnemySound(EnemyShootAC);

			// disparo, buscar bala disponible
			for (int i = 0; i < _goBullets.Length; i++)
			{
				if(!_goBullets[i].activeInHierarchy)
				{
					_goBullets[i].transform.position = trBulletOrigin.position;
					_goBullets[i].SetActive(true);

					_goBullets[i].GetComponent<Rigidbody>().velocity = trBulletOrigin.forward * _fBulletSpeed;

					break;
				}
			}
			
			return true;
		}
		return false;
	}

	// Disparos a ráfaga
	IEnumerator MultipleShoots()
	{
		Vector3 enemyPosition = Vector3.zero;
		Vector3 shootTarget = Vector3.zero;

		// Waits _fTimeBetweenBullets and then shoots, so 0.2 seconds gives five attempts per
		// second; after the state leaves ATTACK1 the gate reopens, and a non-dying enemy goes back
		// to walking.
		while (_state == CEnemyManager.ENEMY_STATE.ST_ATTACK1)
		{
			enemyPosition = EnemyTransform.position;
			shootTarget = _vTarget;

			yield return new WaitForSeconds(_fTimeBetweenBullets);
			shoot(enemyPosition, shootTarget);
		}

		_bMultipleShoots = true;

		if (_state != CEnemyManager.ENEMY_STATE.ST_EXPLODE && _state != CEnemyManager.ENEMY_STATE.ST_FADEOUT)
		{
			setState(CEnemyManager.ENEMY_STATE.ST_WALK);
		}
	}

	/// <summary>
	/// Calls deactivateAll on the CBulletBone of every pooled bullet.
	/// </summary>
	public void deleteAllShoots()
	{
		foreach (GameObject gobullet in _goBullets)
		{
			gobullet.GetComponent<CBulletBone>().deactivateAll();
		}
	}

	public override void changeTarget()
	{
		// Picked up on the next Update, which asks levelManager for a target again.
		bFindTarget = true;
	}
}
