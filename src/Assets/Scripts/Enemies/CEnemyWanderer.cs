/*
 * Runs an enemy that wanders the level on a NavMeshAgent, as a state machine. setState does each
 * state's one-time work on entry, and Update does the per-frame work: _preUpdate handles dying,
 * fading and status-effect timers, then burning damage ticks and walking states pick new
 * destinations. setConfig sets health and the configuration that the spawn state's scale reads, so
 * it comes before ST_BORN_TO_KILL. Release tells the spawn zone and deactivates the object; reset
 * restores its scale, type and state for reuse.
 */
using UnityEngine;

//====================================================================
/// <summary>
///  Enemy that walks through the scene from one destination to the next
/// </summary>
public class CEnemyWanderer : CEnemy
{
	[Header("Enemy Wanderer")]
	public float						fMaxTimeToDestination = 8.0f;		//Seconds before looking for another destination when it can't get there

	protected NavMeshAgent				_navAgent;

	private CEnemyManager.ENEMY_TYPE	_type;
	private CLevelManager.STRENEMYCONFIG _strEnemyConfig;
	private CSpawnZone					_hZone;
	private CGameManager				_gameManager;
	private Vector3						_initialScale;
	/// <summary>
	/// Countdown to giving up on the current destination; set back to fMaxTimeToDestination
	/// whenever a new one is chosen.
	/// </summary>
	private float						_fTimeToDestination;

	protected override void Awake()
	{
		base.Awake();

		timeBurn = ratioSecsBurn;
		_navAgent = GetComponent<NavMeshAgent>();
		_gameManager = GameObject.Find("Managers").GetComponent<CGameManager>();

		// TYPE_MAX and ST_NULL mark an enemy not yet spawned: isAlive is false and _preUpdate does
		// nothing in ST_NULL.
		_type = CEnemyManager.ENEMY_TYPE.TYPE_MAX;
		_state = CEnemyManager.ENEMY_STATE.ST_NULL;
		_statusEffect = new CStatusEfectManager.STRSTATUSEFFECT[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_MAX];
		// Kept because ST_BORN_TO_KILL adds a random amount to the scale on each spawn; with scale
		// 1 and fScale 0.2 it becomes 1.2, and without reset the next spawn would grow from 1.2.
		_initialScale = EnemyTransform.localScale;
	}

	public override void reset()
	{
		base.reset();

		EnemyTransform.localScale = _initialScale;
		_type = CEnemyManager.ENEMY_TYPE.TYPE_MAX;
		_state = CEnemyManager.ENEMY_STATE.ST_NULL;
	}

	protected override void Update()
	{
		// A paused enemy skips base.Update and _preUpdate too, so its status timers stop.
		if (_bPause)
		{
			return;
		}

		base.Update();
		_preUpdate();

		// _preUpdate has already run, so a frozen enemy's freeze timer still runs out; only
		// burning and walking wait.
		if (_bFrozen || _bPauseWave)
		{
			return;
		}

		if (_binFlames)
		{
			// One damageBurn hit each time timeBurn drops below zero, then a 1 s wait, so about
			// one hit per second; a hit that kills credits the hero who set the flames.
			if (timeBurn < 0.0f)
			{
				timeBurn = 1.0f;
				if (CauseDamage(damageBurn, this))
				{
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

		switch (_state)
		{
			case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:
				if (!isPlaying("Spawn"))
				{
					setState(CEnemyManager.ENEMY_STATE.ST_WALK);
				}
				break;

			case CEnemyManager.ENEMY_STATE.ST_WALK:
			case CEnemyManager.ENEMY_STATE.ST_RUNAWAY:
				_fTimeToDestination -= Time.deltaTime;
				// A new destination comes when the timer runs out, as when the enemy is stuck, or
				// when it is close enough: with stoppingDistance 1, within 1.5 units.
				if (_fTimeToDestination <= 0.0f || Vector3.Distance(_navAgent.destination, EnemyTransform.position) <= _navAgent.stoppingDistance + 0.5f)
				{
					FindNewDestination();
					_fTimeToDestination = fMaxTimeToDestination;
				}
				break;
		}
	}

	///\brief Status effect timers, freeze and burn ends, death and fade out
	protected virtual void _preUpdate()
	{
		switch (_state)
		{
			case CEnemyManager.ENEMY_STATE.ST_EXPLODE:
				// If there is no DeadA clip, isPlaying is false and the fade begins on the next
				// frame.
				if (!isPlaying("DeadA"))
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

				// Opacity starts at 1 and drops 2 per second, so the fade takes about half a
				// second before release.
				FadeOutShaderOpacity -= Time.deltaTime * 2.0f;
				if (FadeOutShaderOpacity <= 0.0f)
				{
					setState(CEnemyManager.ENEMY_STATE.ST_RELEASE);
				}
				break;

			case CEnemyManager.ENEMY_STATE.ST_NULL:
			case CEnemyManager.ENEMY_STATE.ST_RELEASE:
				break;

			default:
				// Status timers run only in living states; when freeze or flames run out the
				// effect ends, and an enemy that stops burning walks again.
				for (int i = 0; i < (int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_MAX; i++)
				{
					_statusEffect[i].fCurrentTime -= Time.deltaTime;
				}

				if (_bFrozen && _statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE].fCurrentTime <= 0.0f)
				{
					defreeze();
				}

				if (_binFlames && _statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER].fCurrentTime <= 0.0f)
				{
					deflame();
					setState(CEnemyManager.ENEMY_STATE.ST_WALK);
				}
				break;
		}
	}

	///\brief Find next destination for the enemy: a random place of the level
	protected virtual void FindNewDestination()
	{
		SetDestination(levelManager.GetRandomPosition(), true);
	}

	///\brief Called when the enemy is released, before it is put away
	protected virtual void OnRelease()
	{
	}

	///\brief Sets where the enemy walks to; with BeginImmediately it starts walking now, otherwise it keeps still until resumed
	protected void SetDestination(Vector3 Destination, bool BeginImmediately)
	{
		// Nothing happens while the agent is disabled; ST_BORN_TO_KILL enables it.
		if (!_navAgent.enabled)
		{
			return;
		}

		_navAgent.SetDestination(Destination);

		if (BeginImmediately)
		{
			_navAgent.Resume();
		}
	}

	bool isPlaying(string anim)
	{
		// A missing clip counts as not playing, so states waiting on it move on.
		return AnimationComponent.GetClip(anim) != null && AnimationComponent.IsPlaying(anim);
	}

	void playLoop(string anim)
	{
		if (AnimationComponent.GetClip(anim) != null)
		{
			AnimationComponent[anim].wrapMode = WrapMode.Loop;
			playAnimation(anim, 0.0f, 1.0f);
		}
	}

	public override void setState(CEnemyManager.ENEMY_STATE state)
	{
		_state = state;

		switch (_state)
		{
			case CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL:
				_navAgent.enabled = true;
				// Enabled but stopped while spawning; entering ST_WALK resumes it through
				// FindNewDestination.
				_navAgent.Stop();

				// Uses the configuration given by setConfig.
				float fScale = Random.Range(_strEnemyConfig.fScaleIndex, _strEnemyConfig.fScaleIndexB);
				EnemyTransform.localScale = new Vector3(EnemyTransform.localScale.x + fScale, EnemyTransform.localScale.y + fScale, EnemyTransform.localScale.z + fScale);

				OnBornToKill(false);
				if (AnimationComponent.GetClip("Spawn") != null)
				{
					playAnimation("Spawn", 0.0f, 1.0f);
				}
				break;

			case CEnemyManager.ENEMY_STATE.ST_WALK:
			case CEnemyManager.ENEMY_STATE.ST_RUNAWAY:
				EnableCollider(true);
				playLoop("Walk");
				FindNewDestination();
				_fTimeToDestination = fMaxTimeToDestination;
				break;

			case CEnemyManager.ENEMY_STATE.ST_EXPLODE:
				EnableCollider(false);
				_navAgent.Stop();
				PlayEnemySound(EnemyDeathAC);
				CUtil.playParticles(goDeathParticlesInstance, EnemyTransform.position);
				if (AnimationComponent.GetClip("DeadA") != null)
				{
					playAnimation("DeadA", 0.0f, 1.0f);
				}
				break;

			case CEnemyManager.ENEMY_STATE.ST_FADEOUT:
				EnemyRenderer.material.shader = FadeOutShader;
				FadeOutShaderOpacity = 1.0f;
				break;

			case CEnemyManager.ENEMY_STATE.ST_RELEASE:
				if (_binFlames)
				{
					deflame();
				}
				if (_bFrozen)
				{
					defreeze();
				}
				// The zone learns of the death, with the type, before OnRelease and deactivation.
				if (_hZone != null)
				{
					_hZone.enemyDead(_type);
				}

				OnRelease();

				gameObject.SetActive(false);
				break;
		}
	}

	public override bool isAlive()
	{
		// Dying, fading, released and not-yet-spawned enemies are not alive even with health left.
		return Health > 0 && _state != CEnemyManager.ENEMY_STATE.ST_EXPLODE
			&& _state != CEnemyManager.ENEMY_STATE.ST_NULL && _state != CEnemyManager.ENEMY_STATE.ST_RELEASE
			&& _state != CEnemyManager.ENEMY_STATE.ST_FADEOUT;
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

	public override void setConfig(CLevelManager.STRENEMYCONFIG strConf)
	{
		_strEnemyConfig = strConf;

		// Arcade health by difficulty: iLife 100 gives 140 at difficulty 1, 200 at 2 and 100
		// otherwise.
		if (_gameManager.getMode() == CGameManager.MODES.MODE_ARCADE)
		{
			if (_hProfile.getDifficulty(false) == 1)
			{
				Health = (int)(strConf.iLife * 1.4f);
			}
			else if (_hProfile.getDifficulty(false) == 2)
			{
				Health = (int)(strConf.iLife * 2.0f);
			}
			else
			{
				Health = strConf.iLife;
			}
		}
		else if (_gameManager.getMode() == CGameManager.MODES.MODE_SURVIVAL_SP)
		{
			Health = (int)(strConf.iLife * matchConfiguration.currentSurvivalFactorForEnemies);
		}
		else
		{
			Health = strConf.iLife;
		}

		_iMaxLife = Health;
		// Each player beyond the first adds LifeMultiplierByNumberOfPlayers of the health: 140
		// with two players and a multiplier of 0.5 gives 140 + 70 = 210, truncated to int.
		_iMaxLife += (int)((matchConfiguration.getNumPlayers() - 1) * LifeMultiplierByNumberOfPlayers * _iMaxLife);
		iMaxLife = _iMaxLife;
		Health = _iMaxLife;
	}

	public override void setZone(CSpawnZone hZone)
	{
		_hZone = hZone;
	}

	///\brief Wanderers follow no target
	public override void changeTarget()
	{
	}

	public override bool isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT statusEffect)
	{
		// An effect is active while its timer is above zero.
		return _statusEffect[(int)statusEffect].fCurrentTime > 0.0f;
	}

	protected override void freeze()
	{
		base.freeze();
		_navAgent.Stop();
	}

	protected override void defreeze()
	{
		base.defreeze();
		// Only a living enemy walks again after thawing.
		if (isAlive())
		{
			_navAgent.Resume();
		}
	}

	/*********
	 * Pause
	 *********/
	protected override void LevelStateChanged(CLevelManager.STATES State)
	{
		switch (State)
		{
			case CLevelManager.STATES.STATE_PAUSE:
				if (isAlive())
				{
					pause();
					_navAgent.Stop();
				}
				break;
			case CLevelManager.STATES.STATE_RESUME:
				if (isAlive())
				{
					resume();
					// A frozen enemy stays stopped after resume; defreeze restarts the agent
					// later.
					if (!_bFrozen)
					{
						_navAgent.Resume();
					}
				}
				break;
			case CLevelManager.STATES.STATE_GAME:
				// _bPauseWave holds enemies between waves: set when a mission completes, cleared
				// when play resumes.
				_bPauseWave = false;
				break;
			case CLevelManager.STATES.STATE_COMPLETE_MISSION:
				_bPauseWave = true;
				break;
		}
	}
}
