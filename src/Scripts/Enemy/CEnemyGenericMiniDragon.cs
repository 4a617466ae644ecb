using UnityEngine;
using System.Collections;
using Xft;


public class CEnemyGenericMiniDragon : CEnemy
{
	const float _fRadiusShootAttack = 10.0f;
	const float _fAngleMax = 180.0f;

	[Header("Enemy Generic MiniDragon")]
	public float fIADistance;
	
	bool bFindTarget;
	
	//enumeraciones
	CEnemyManager.ENEMY_TYPE _type;
	
	// clases
	[System.NonSerialized]
	public CBehavior behavior;
	[System.NonSerialized]
	public CAttack attack;
	[System.NonSerialized]
	public float scaleIndex = 0.0f;
	[System.NonSerialized]
	public float scaleIndexB = 0.0f;
	[System.NonSerialized]
	public float fNextAttackTime;
	[System.NonSerialized]
	public CEventManager eventManager;
	[System.NonSerialized]
	public CLevelManager.STRENEMYCONFIG strEnemyConfig;
	[System.NonSerialized]
	public CEventHeroReceiveDamage hEventHeroReceiveDamage;
	[System.NonSerialized]
	public CSpawnZone hZone;

	//tipos
	float _fTimeBetweenShots;
	private Vector3 _vTarget;
	//gameObjects
	public GameObject _goBullet;
	GameObject[] _goBullets = new GameObject[10];
	Vector3 _initialTransform;


	//la IA miran a jugar y a siguir siguiendole
	CItemManager _hItemManager;
	CGameManager _gameManager;

	bool _canCharge = true;

	[SerializeField] bool _charging;
	bool _first;
	float _startTime;
	Vector3 _position;
	Vector3 _targetpos;

	public float radiusExplosion;

	public float chargeTime;
	[SerializeField]	GameObject _targetAux;
	public float distanceJump;
	bool bAttack;

	public float timeFirstStop;

	public float hopHeight;
	public float AttackRadius;

	NavMeshAgent _navAgent;

	public CSpiderDecoTrigger decoTrigger;

	public XWeaponTrail trailL;
	public XWeaponTrail trailR;

	int _iNavWaypoint;

	bool _bHeroIsTarget;

	public bool bFlameAttack;
	public GameObject flameTriggerDamage;
	private FlameTriggerDamage flameDmg;
	public ParticleSystem FlameParticles;

	public bool canCharge()
	{
		return _canCharge;
	}

	public int iNavWaypoint()
	{
		return _iNavWaypoint;
	}

	public bool bHeroIsTarget()
	{
		return _bHeroIsTarget;
	}
	
	//funciones
	protected override void Awake () 
	{
		base.Awake();
		timeBurn = ratioSecsBurn;
		//get the references to important game systems
		eventManager = CGameManager.instanceEventManager();
		_hItemManager = CGameManager.instanceItemManager();
		hEventHeroReceiveDamage = new CEventHeroReceiveDamage();
		_navAgent = GetComponent<NavMeshAgent>();
		_gameManager = GameObject.Find("Managers").GetComponent<CGameManager>();


		
		// instanciacion de los proyectiles, le damos al prefab la posicion y los dejamos ocultos
		for (int i = 0; i < _goBullets.Length; ++i)
		{
			// The bullet pool is filled once, with 10 hidden instances that shoot reuses.
			_goBullets[i] = (GameObject)Instantiate(_goBullet, EnemyTransform.position, Quaternion.Euler(Vector3.zero));
			_goBullets[i].SetActive(false);
		}
		//inicializacion de las variables
		_type = CEnemyManager.ENEMY_TYPE.TYPE_MAX;
		// setState is not called here, so no state side effects run until something else sets a
		// state.
		_state = CEnemyManager.ENEMY_STATE.ST_NULL;
		_statusEffect = new CStatusEfectManager.STRSTATUSEFFECT[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_MAX];
		_initialTransform = EnemyTransform.localScale;
		bFindTarget = true;
		_bLightened = false;

		fireEffect.GetComponent<ParticleSystem>().startSize = 7.0f;
		fireEffect.GetComponent<ParticleSystem>().startLifetime = LifeMultiplierByNumberOfPlayers;

		if(bFlameAttack){
			flameDmg = flameTriggerDamage.GetComponent<FlameTriggerDamage>();
			flameTriggerDamage.SetActive(false);
			FlameParticles.Stop();
		}
	}
	
	protected override void Start()
	{	
		base.Start();

		if(trailL != null && trailR != null)
		{
			trailL.Deactivate();
			trailR.Deactivate();
		}
	}

	//la posicion y la escala que contenga en el momento que aparece en cualquier lado y la vida que sea\
	public override void reset()
	{
		base.reset();
		EnemyTransform.localScale = _initialTransform;
	
		_type = CEnemyManager.ENEMY_TYPE.TYPE_MAX;
		_state = CEnemyManager.ENEMY_STATE.ST_NULL;
		bFindTarget = true;
		EnableCollider(true);
		// _first is set so the next charge recomputes its path.
		_first = true;
	}

	//actualizacion previa: fin de la muerte, desvanecimiento y efectos de estado
	protected void _preUpdate()
	{
		switch(_state)
		{
		case CEnemyManager.ENEMY_STATE.ST_EXPLODE:
			if((AnimationComponent["DeadB"] && !AnimationComponent.IsPlaying("DeadB") && !AnimationComponent.IsPlaying("DeadA")) ||
			   (!AnimationComponent["DeadB"] && !AnimationComponent.IsPlaying("DeadA")))
			{
				setState(CEnemyManager.ENEMY_STATE.ST_FADEOUT);
			}
			break;
		case CEnemyManager.ENEMY_STATE.ST_FADEOUT:
			if(fireEffect.activeSelf)
			{
				fireEffect.GetComponent<ParticleSystem>().startSize -= Time.deltaTime * 15.0f;
				fireEffect.GetComponent<ParticleSystem>().startLifetime -= Time.deltaTime * 25.0f;
			}
			EnemyRenderer.material.SetFloat(ShaderOpacityNameID, FadeOutShaderOpacity);
			if(ShadowRenderer != null)
			{
				ShadowRenderer.material.SetFloat(ShaderOpacityNameID, FadeOutShaderOpacity);
			}
			// Opacity starts at 1 in setState and drops 2 per second. The enemy is released at -1,
			// so the fade lasts about one second.
			FadeOutShaderOpacity -= Time.deltaTime * 2.0f;
			if(FadeOutShaderOpacity <= -1.0f)
			{
				setState(CEnemyManager.ENEMY_STATE.ST_RELEASE);
			}
			break;
		default:
			// All status timers count down every frame and keep going below zero.
			// isStatusEffectActivate treats any negative value as inactive.
			for(int i = 0; i < (int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_MAX; ++i)
			{
				_statusEffect[i].fCurrentTime -= Time.deltaTime;
			}
			// While a freeze or flame timer still runs, the method returns early so
			// ResumeAnimations is skipped.
			if(_bFrozen)
			{
				if(_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE].fCurrentTime <= 0.0f)
					defreeze();
				else
					return;
			}
			if(_binFlames)
			{
				if(_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER].fCurrentTime <= 0.0f)
					deflame();
				else
					return;
			}
			ResumeAnimations();
			break;
		}
	}

	//actualizacion de lo que hay que mirar en cada fotograma del enemigo
	protected override void Update () 
	{
		if(_bPause)
		{
			return;
		}

		//llamamos al update del padre
		base.Update();

		//llamamos al padre preUpdate
		_preUpdate();

		// decoTrigger must be assigned. It is read every frame.
		_canCharge = decoTrigger.canCharge();
		if(_binFlames)
		{
			// Burning deals damageBurn once the timer drops below zero, then waits 1 s before the
			// next tick. The kill is credited to the hero who set the flames.
			if(timeBurn < 0.0f)
			{
				timeBurn = 1.0f;
				if(CauseDamage(damageBurn, this))
					heroManager.addEnemyKilled((int)FlamesCausedByHeroIndex, 1, EnemyTransform, _iMaxLife, _type);
			}
			else if (timeBurn >= 0.0f)
				timeBurn -= Time.deltaTime;
		}
		else
		{
			timeBurn = 1.0f;
		}
		if(_charging)
		{
			float dist = Vector3.Distance(_targetAux.transform.position, EnemyTransform.position);
			// The charge hits once within AttackRadius+2. _charging is cleared so the same charge
			// cannot hit twice.
			if(dist <= AttackRadius+2.0f)
			{
				attack.makeAttack(_targetAux, AttackRadius+2.0f);
				_charging = false;
			}
		}

		//actualizacion del enfriamiento de la bala si no esta muerto
		if(_state != CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL &&
		   _state != CEnemyManager.ENEMY_STATE.ST_RELEASE &&
		   _state != CEnemyManager.ENEMY_STATE.ST_EXPLODE &&
		   _state != CEnemyManager.ENEMY_STATE.ST_FADEOUT)
			_fTimeBetweenShots = _fTimeBetweenShots - Time.deltaTime;

		//si han llegado al objetivo o se ha muerto se sigue buscando el objetivo
		if(goTarget == null || bFindTarget || (goTarget != null && !goTarget.activeInHierarchy ))
		{
			// A new target is requested when there is none, when it is inactive, or when a change
			// was flagged.
			goTarget = levelManager.getTarget(false, false, EnemyTransform.position);
			if(goTarget != null)
				TargetTransform = goTarget.transform;
			bFindTarget = false;
		}
		
		if(goTarget)
		{
			CheckDistanceTimer += Time.deltaTime;			
			// Distances are refreshed at most every 0.15 s. changeTarget sets bFindTarget, so the
			// target is picked again on the next frame.
			if(CheckDistanceTimer > 0.15)
			{
				changeTarget ();				
				TargetDistance = Vector3.Distance(TargetTransform.position, EnemyTransform.position);
				for(int i = 0; i< heroManager.getNumPlayers(); ++i)
				{
					distanceToHeroes[ i ] = Vector3.Distance( heroManager.getHero(i).gameObject.transform.position ,EnemyTransform.position);
				}
				CheckDistanceTimer = 0.0f;
			}
		}
		if(TargetDistance < 18f)
		{
			_bHeroIsTarget = true;
		}
		else
		{
			_bHeroIsTarget = false;
		}

		//	================== Si el objetivo es mas cercano a la distancia entonces se mira que hacer ==============
		if(goTarget && TargetDistance <= fIADistance)
		{	
			//	========================  INICIALIZACION DEL UPDATE DEL CEREBRO ==============================
			behavior.initUpdate();
			//	========================  NODO DE DECISION ====================================================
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
				
				if( Health <= 0)
				{
					setState(CEnemyManager.ENEMY_STATE.ST_EXPLODE);
				}
				break;
			case CEnemyManager.ENEMY_STATE.ST_WALK:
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
				
			case CEnemyManager.ENEMY_STATE.ST_ATTACK1:
				
				if(Health <= 0)
				{
					setState(CEnemyManager.ENEMY_STATE.ST_EXPLODE);
				}
				if(!_bFrozen && !_bPause)
				{
					LogicCharge();
				}
				
				break;
			case CEnemyManager.ENEMY_STATE.ST_ATTACK2:
				if(Health <= 0)
				{
					setState(CEnemyManager.ENEMY_STATE.ST_EXPLODE);
				}
				if(!_bFrozen && !_bPause)
				{
					behavior.updateAttack2(goTarget);
					attack.makeAttack(goTarget, AttackRadius);
				}
				break;
			case CEnemyManager.ENEMY_STATE.ST_ATTACK3:
				break;
			}
		}
	}

	public void makeStayAttack (GameObject target)
	{
		_targetAux = target;
		_first = true;
		bAttack = false;
		// A charge may have left the agent disabled, so it is turned back on before navigation is
		// stopped.
		_navAgent.enabled = true;
		behavior.StopNavigation();
		setState(CEnemyManager.ENEMY_STATE.ST_ATTACK2);
	}

	void LogicCharge()
	{

		if(bAttack)
		{
			if(_first)
			{
				_charging = true;
				// The start point, landing point and start time are fixed once per charge. _first
				// is set again by makeAttack and reset.
				_position = EnemyTransform.position;
				Vector3 direction = TargetTransform.position - EnemyTransform.position;
				float distance = direction.magnitude;
				direction = direction/distance;
				// The landing point is distanceJump along the direction to the target, not the
				// target's own position.
				_targetpos =  EnemyTransform.position+direction*distanceJump;
				_startTime = Time.time;
				_first = false;
			}
			
			if (goTarget != null)
			{		
				float distCovered = (Time.time - _startTime);
				float fracJourney = distCovered / chargeTime;
				
				// The hop follows a half sine wave. It is zero at the start, peaks at hopHeight
				// halfway through and returns to zero at the end. With chargeTime 0.5 and 0.25 s
				// elapsed, fracJourney is 0.5 and height equals hopHeight. Once fracJourney passes
				// 1 the sine turns negative and height is replaced by the start y.
				float height = Mathf.Sin(Mathf.PI * fracJourney) * hopHeight;
				if(height < 0) height = _position.y;
				
				// The nav agent is turned off so the Rigidbody moves along the arc by itself.
				// returnCharge turns the agent back on.
				_navAgent.enabled = false;
				
				GetComponent<Rigidbody>().MovePosition (Vector3.Lerp(_position, _targetpos, fracJourney) + Vector3.up * height);
				
				if(fracJourney >= 1.0f)
				{	
					StartCoroutine(returnCharge(0.0f));
				}
			}
		}
	}

	IEnumerator returnCharge(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		_navAgent.enabled = true;
		EnableCollider(true);
		if( Health <= 0)
		{
			setState(CEnemyManager.ENEMY_STATE.ST_EXPLODE);
		}
		else if(!_bFrozen && !_bPause)
		{
			behavior.ResumeNavigation();
			setState(CEnemyManager.ENEMY_STATE.ST_WALK);
		}
		
		_charging = false;
	}

	public void makeAttack (GameObject target)
	{
		_targetAux = target;
		_first = true;
		bAttack = false;
		// A charge may have left the agent disabled, so it is turned back on before navigation is
		// stopped.
		_navAgent.enabled = true;
		behavior.StopNavigation();
		
		setState(CEnemyManager.ENEMY_STATE.ST_ATTACK1);
		// bAttack stays false for timeFirstStop seconds, so LogicCharge waits while Attack1 plays
		// before the hop starts.
		StartCoroutine(activeAttack(timeFirstStop));
	}

	IEnumerator activeAttack(float timeFirstStop)
	{

		playAnimation("Attack1", 0.0f, 1.0f);
		yield return new WaitForSeconds(timeFirstStop);
		bAttack = true;
	}

	public void EnableFlameAttack(){
		flameTriggerDamage.SetActive(true);
		FlameParticles.Play();
	}

	public void DisableFlameAttack(){
		flameTriggerDamage.SetActive(false);
		FlameParticles.Stop();
	}

	//funcion que cambia el estado y lo actualica en el motor de animación y cada cambio de estado lo lanza
	public override void setState(CEnemyManager.ENEMY_STATE state)
	{
		_state = state;
		
		switch(_state)
		{

		case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:
			behavior.EnableNavAgent();
			// The integer overload excludes the upper bound, giving 1 to 4.
			_iNavWaypoint = Random.Range(1,5);
			decoTrigger.decorationCount = 0;
			// The random growth is added to every axis of the current scale. reset restores
			// _initialTransform first, so growth does not pile up across respawns.
			float f = Random.Range(scaleIndex, scaleIndexB);
			EnemyTransform.localScale = new Vector3(EnemyTransform.localScale.x + f, EnemyTransform.localScale.y + f, EnemyTransform.localScale.z + f);
			OnBornToKill(true);
			playAnimation("Spawn", 0.0f, 1.0f);
			break;

		case CEnemyManager.ENEMY_STATE.ST_ATTACK1:
			EnableCollider(false);
			// Trails turn on 0.15 s after the attack starts and fade out 0.35 s later.
			StartCoroutine(_manageTrails(0.15f, 0.35f));
			break;
		case CEnemyManager.ENEMY_STATE.ST_ATTACK2:
			AnimationComponent["Attack1"].wrapMode = WrapMode.Loop;
			playAnimation("Attack1", 0.0f, 1.0f);
			break;
		case CEnemyManager.ENEMY_STATE.ST_ATTACK3:
			flameTriggerDamage.SetActive(true);
			FlameParticles.Play();
			break;
		
		case CEnemyManager.ENEMY_STATE.ST_EXPLODE:
			if(bFlameAttack)
			{
				DisableFlameAttack();
			}
			// This gives 0, 1 or 2, one for each death clip.
			int value = Random.Range(0, 3);
			if(trailL != null && trailR != null && trailL.isActiveAndEnabled && trailR.isActiveAndEnabled)
			{
				trailL.StopSmoothly(0.3f);
				trailR.StopSmoothly(0.3f);
			}
			switch(value)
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
			behavior.DisableNavigationAgent();
			CUtil.playParticles(goDeathParticlesInstance ,EnemyTransform.position);
			break;
		case CEnemyManager.ENEMY_STATE.ST_CHASE:
			EnableCollider(true);//hack to know if the hero is closer to that enemy, may be better (but more expensive) to use Collisions
			break;
		
		case CEnemyManager.ENEMY_STATE.ST_WALK:
			if(bFlameAttack)
			{
				DisableFlameAttack();
			}
			EnableCollider(true);
			
			// Within 3 units Walk is always used. Otherwise WalkB is picked half the time, but
			// only when that clip exists.
			if (TargetDistance <= 3.0F)
			{
				AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
				playAnimation("Walk");
			}
			else if (!AnimationComponent["WalkB"])
			{
				AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
				playAnimation("Walk");	
			}
			else
			{
				int idx = Random.Range(0, 2);
				if(idx == 0)
				{
					AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
					playAnimation("Walk");
				}
				else
				{
					AnimationComponent["WalkB"].wrapMode = WrapMode.Loop;
					playAnimation("WalkB");
				}
			}
			break;
		case CEnemyManager.ENEMY_STATE.ST_LAUGH:
			EnableCollider(true);
			playAnimation("Idle", 0.0f, 1.0f);
			break;
		case CEnemyManager.ENEMY_STATE.ST_FADEOUT:
			EnemyRenderer.material.shader = FadeOutShader;
			FadeOutShaderOpacity = 1.0f;
			break;
		case CEnemyManager.ENEMY_STATE.ST_RELEASE:
			if(_binFlames)
			{
				// The fade shrinks the fire particles, so their spawn values are restored before
				// the object goes back to the pool.
				fireEffect.GetComponent<ParticleSystem>().startSize = 7.0f;
				fireEffect.GetComponent<ParticleSystem>().startLifetime = LifeMultiplierByNumberOfPlayers;
				deflame();
			}
			if(_bFrozen)
			{
				defreeze();
			}
			//avisamos a la zona de que un enemigo se ha muerto
			if(hZone)
				hZone.enemyDead(_type);
			// lanzamos el objeto de recompensa
			CLevelManager.STRREWARDCONFIG[] strRewardConfiguration = levelManager.getRewardConf();
			// The reward roll is from 0 to 99 and needs at least two reward entries. Say chance[0]
			// is 30 and chance[1] is 10. A roll of 5 drops a coin half the time, a roll of 20
			// always drops one, and a roll of 50 drops nothing. Both drops use entry 0.
			float fRand = UnityEngine.Random.Range(0.0f, 99.0f);
			if(fRand < strRewardConfiguration[0].fChance)
			{
				if (fRand < strRewardConfiguration[1].fChance)
				{
					if (UnityEngine.Random.Range(0, 2) == 0)
					_hItemManager.respawnReward(CItemManager.REWARD_TYPE.TYPE_COIN, strRewardConfiguration[0], EnemyTransform.position);        
				}
				else{
					_hItemManager.respawnReward(CItemManager.REWARD_TYPE.TYPE_COIN, strRewardConfiguration[0], EnemyTransform.position);        
				}			
			}			
			// Deactivating the object returns it to the pool. reset prepares it for reuse.
			gameObject.SetActive(false);
			break;
		case CEnemyManager.ENEMY_STATE.ST_RUNAWAY:
			if(!AnimationComponent.IsPlaying("Walk"))
			{
				AnimationComponent["Walk"].wrapMode = WrapMode.Loop;
				playAnimation("Walk");
			}
			behavior.SetRunAwayTarget(getRunAwayTargetPos(_fRadiusShootAttack));
			break;
		}
	}

	IEnumerator _manageTrails(float waitTime, float duration)
	{
		yield return new WaitForSeconds(waitTime);
		if(trailL != null && trailR != null)
		{
			trailL.Activate();
			trailR.Activate();
		}
		yield return new WaitForSeconds(duration);
		if(trailL != null && trailR != null)
		{
			trailL.StopSmoothly(0.1f);
			trailR.StopSmoothly(0.1f);
		}
	}
	//Funciones Get y Set
	//funcion que nos devuelve si el enemigo esta vivo
	public override bool isAlive()
	{
		// A state whose value is 0 counts as not alive.
		return Health > 0 && 
		       (int)_state != 0 && 
		       _state != CEnemyManager.ENEMY_STATE.ST_EXPLODE &&
		       _state != CEnemyManager.ENEMY_STATE.ST_RELEASE &&
		       _state != CEnemyManager.ENEMY_STATE.ST_FADEOUT;
	}
	//funcion que nos devuelve el estado en el que esta
	
	public override CEnemyManager.ENEMY_STATE getState()
	{
		return _state;
	}
	//funcion que nos devuelve el tipo del enemigo que es
	public override CEnemyManager.ENEMY_TYPE getType()
	{
		return _type;
	}
	

	//funcion para actualizar a que tipo de enemigo estamos
	public override void setType(CEnemyManager.ENEMY_TYPE type)
	{
		_type = type;
	}

	public override void setConfig(CLevelManager.STRENEMYCONFIG strConf)
	{
		strEnemyConfig = strConf;
		//if survival enemy has the live multiplied by factor
		if(_gameManager.getMode() == CGameManager.MODES.MODE_SURVIVAL_SP)
		{
			Health = _iMaxLife = (int)(strEnemyConfig.iLife * matchConfiguration.currentSurvivalFactorForEnemies);
		}
		else if(_gameManager.getMode() == CGameManager.MODES.MODE_ARCADE)
		{
			if(_hProfile.getDifficulty() == CProfile.DIFFICULTY.DIFFICULTY_NORMAL)
			{
				Health = _iMaxLife = strEnemyConfig.iLife;
			}
			else if(_hProfile.getDifficulty() == CProfile.DIFFICULTY.DIFFICULTY_HARD)
			{
				Health = _iMaxLife = (int)(strEnemyConfig.iLife * 1.4f);
			}
			else if(_hProfile.getDifficulty() == CProfile.DIFFICULTY.DIFFICULTY_NIGHTMARE)
			{
				Health = _iMaxLife = (int)(strEnemyConfig.iLife * 2.0f);
			}
		}

		// Each extra player adds LifeMultiplierByNumberOfPlayers times the difficulty-scaled life.
		// For example, iLife 100 on HARD gives 140, and 3 players with a multiplier of 0.5 give
		// 140 + 2*0.5*140 = 280. In any other mode, or at any other difficulty, the previous
		// _iMaxLife is the base.
		_iMaxLife += (int)((matchConfiguration.getNumPlayers() - 1) * LifeMultiplierByNumberOfPlayers * _iMaxLife);
		Health = _iMaxLife;
		iMaxLife = _iMaxLife; //get the final enemy life to show it in the life bar

		_fTimeBetweenShots = strEnemyConfig.fBetweenShots;
		scaleIndex = strEnemyConfig.fScaleIndex;
		scaleIndexB = strEnemyConfig.fScaleIndexB;

		// behavior is built once and only respawned after that. attack is built once, so a later
		// config with a different behaviorNode does not change it. Update uses both, so setConfig
		// must run before the first brain update.
		if(behavior == null){
		behavior = CBehaviorFactory.createBehavior (this, strEnemyConfig.behaviorNode);
		}else{
			behavior.Respawn();
		}

		if(attack == null)
		{
			attack = CAttackFactory.createAttack(this, getType(), strEnemyConfig.behaviorNode);
		}

		if(bFlameAttack){
			flameDmg.setDamage (strEnemyConfig.iDamage);
		}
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
		// A timer of exactly zero still counts as active.
		return _statusEffect[(int)statusEffect].fCurrentTime < 0.0f ? false : true;
	}

	// funcion que se llama pausando el juego
	protected override void LevelStateChanged(CLevelManager.STATES State)
	{
		switch(State)
		{
		case CLevelManager.STATES.STATE_PAUSE:
			// Only living enemies are paused or resumed, so dying ones finish their fade.
			if(isAlive())
				pause();
			break;
		case CLevelManager.STATES.STATE_RESUME:
			if(isAlive())
				resume();
			break;
		case CLevelManager.STATES.STATE_GAME:
			_bPauseWave = false;
			break;
		case CLevelManager.STATES.STATE_COMPLETE_MISSION:
			_bPauseWave = true;
			break;
		}
	}
	//pausa osea se para el update
	public override void pause()
	{
		base.pause();
		_navAgent.enabled = true;
		behavior.StopNavigation();
	}
	//resume osea se activa la actualizacion
	public override void resume()
	{
		base.resume();
		// A frozen enemy stays stopped. defreeze brings navigation back.
		if(!_bFrozen)
		{
			behavior.ResumeNavigation();
		}
	}
	//actualizacion de la zona
	public override void setZone(CSpawnZone pZone)
	{
		hZone = pZone;
	}

	//disparar logica
	void _updateShoot()
	{
		//chequeamos si el Target esta en el rango de distancia y si ha pasado el tiempo de enfriamiento
		if(goTarget && TargetDistance >= _fRadiusShootAttack && _fTimeBetweenShots <= 0.0f)
		{
			// obtenemos el angulo entre el player y el enemigo para saber si el player esta en el rango de ataque
			float fTargetDir = TargetTransform.position.x - EnemyTransform.position.x;
			float fMyDir = TargetTransform.position.z - EnemyTransform.position.z;
			// This is the difference between the enemy's facing and the bearing to the target, in
			// radians. Each atan2 lies within ±π, so the square of the difference is at most about
			// 39.5.
			float atan2 = Mathf.Atan2(EnemyTransform.forward.z, EnemyTransform.forward.x) - Mathf.Atan2(fMyDir, fTargetDir);
			
			// si el player esta en el rango de ataque
			if(atan2 * atan2 < _fAngleMax)
			{
				_vTarget = TargetTransform.position - EnemyTransform.position;
				_vTarget.y = 0.0f;
				_vTarget.Normalize();
				//nos creamos la verctor entre el player y el enemigo y se lo pasamos a shoot para que vaya dirigido hacia el player
				shoot(EnemyTransform.position, _vTarget);
			}
		}
	}

	//funcion que se encarga de decidir que proyectil puede lanzar ya que los distingue por discos desactivados y activados
	public bool shoot(Vector3 vPosition, Vector3 vDir)
	{
		// buscamos el proyectil desactivado para usarlo
		for(int i = 0; i < _goBullets.Length; ++i)
		{
			// lo cogemos y nos creamos un vector con la posicion de la nave mas un y para que se lance hacia arriba
			if(!_goBullets[i].activeInHierarchy)
			{
				// pasamos la posicio del enemigo con la y con un valor mas para que salga desde la boca
				_goBullets[i].transform.position = CUtil.setVectorYValue(EnemyTransform.position
				                                                         ,EnemyTransform.position.y+1.0f);
				// lo activamos
				_goBullets[i].SetActive(true);
				// salimos del bucle
				break;
			}
		}
		// le pasamos la velocidad de disparo que tiene al enemigo
		_fTimeBetweenShots = strEnemyConfig.fBetweenShots;
		return true;
	}
	//Funcion que te busca un nuevo target
	public override void changeTarget()
	{
		bFindTarget = true;
	}
}
