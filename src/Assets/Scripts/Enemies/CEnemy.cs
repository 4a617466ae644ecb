/*
 * Abstract base for every enemy, holding the behaviour its subclasses share; the subclasses supply
 * the state machine through the abstract members. Awake caches the managers and subscribes to
 * level-state and blood-colour events, which OnDestroy removes. It also creates the enemy's own
 * particle instances and records its baseline material colour and intensity. Damage flows from
 * CauseDamage to addLife, which updates the life bar and starts a highlight flash that Update and
 * Damager fade back. When health reaches zero, die switches the enemy to ST_EXPLODE. The freeze,
 * flame, lightning and giant effects tint the same material and restore it to the baseline, while
 * the pause and freeze paths share one saved animation clip and time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//====================================================================
/// <summary>
///  Represents the behaviour of the enemy
/// </summary>

public abstract class CEnemy : CCharacter
{
	[Header("Properties")]
	public float		ratioSecsBurn = 1.0f;
	public int			damageBurned = 1;
	/// <summary>
	/// When a hit starts a flash, intensity jumps to OriginalIntensity times this value. With a
	/// baseline of 1 the flash starts at 6.
	/// </summary>
	public float 		DamageIntensityMultiplier = 6.0f;
	/// <summary>
	/// Intensity units removed per second by Damager. A flash from 6 back to a baseline of 1 lasts
	/// 0.5 s.
	/// </summary>
	public float		DamageIntensityFadeSpeed = 10.0f;

	[Header("Appearance")]
	public Renderer						EnemyRenderer;
	public Renderer						ShadowRenderer;
	/// <summary>
	/// ResetMaterials picks one of these at random on every reset, so the array must hold at least
	/// one material.
	/// </summary>
	public Material[] 					mSkinMaterials;

	[Header("Effects")]
	public ParticleSystem				SpawnParticles;
	public GameObject					goDeathParticles;
	public GameObject 					fireEffect;
	public GameObject 					lightningEffect;

	[Header("Sounds")]
	public AudioClip                    EnemyDeathAC;
	public AudioClip					BoltAC;

	[Header("Prefabs")]
	public LifeBarManager               lifeBarManagerPrefab;
	public ExclamationHud				exclamationHudPrefab;

	[Header("Achievements")]
    public bool                         IsGhost;
    public bool                         IsSkeleton;
    public bool                         IsSpider;
    public bool                         IsArmor;
    public bool                         IsTroll;

	public const float LifeMultiplierByNumberOfPlayers = 0.75f;

	[System.NonSerialized]
	public int 							iMaxLife;			///< number of points to be destroyed

	protected MatchConfiguration        matchConfiguration;

	protected bool 						_bPause;
	protected bool 						_bPauseWave;
	
	protected Vector3					ScreenToWorldPosition;
	
	protected Vector3					preLocalScale;
	protected bool 						giant;
	protected float						timeBurn;
	protected int						damageBurn;
	
	protected ParticleSystem			SpawnParticlesInstance;
	protected GameObject				goDeathParticlesInstance;

	protected GameObject				goTarget;
	protected Transform 				TargetTransform;

	protected float						CheckDistanceTimer;
	[System.NonSerialized]
	public float 						TargetDistance;				//Distance from the nearest hero
	
	[System.NonSerialized]
	public float[] 						distanceToHeroes = new float[4];	//Distance of enemies from the hero

	[System.NonSerialized]
	public Transform					EnemyTransform;
    /// <summary>
    /// Filled in Awake from every Collider on this object. isCollisionable reads only the first
    /// one.
    /// </summary>
    protected Collider[]				EnemyColliders;

	protected LifeBarManager			lifeBarManager;
	protected ExclamationHud			exclamationHud;

	protected CLevelManager				levelManager;

	[System.NonSerialized]
	public CHeroManager					heroManager;

	protected CProfile					_hProfile;
	protected CSoundManager				_hSoundManager;

	protected Shader        			FadeOutShader;
	protected float						FadeOutShaderOpacity;

	protected int           			ShaderOpacityNameID;
	protected int						ShaderIntensityNameID;

	protected Color32       			OriginalColor;
	protected float						OriginalIntensity;

	protected Color32       			FreezeColor;
	protected float						FreezeIntensity;

	protected Color32       			BurnedColor;
	protected float						BurnedIntensity;

	protected float						DamageIntensity;

	protected CStatusEfectManager.STRSTATUSEFFECT[]	_statusEffect;

	protected CEnemyManager.ENEMY_STATE _state;

	protected int						_iMaxLife;                       ///< to know number of life when restarted

	protected bool						_bFrozen;
	protected bool						_binFlames;
	protected bool						_bLightened;
	protected int						FlamesCausedByHeroIndex;

	protected bool						_bAnimStopped;
	protected float						fAnimationTime;
	protected string					sCurrentAnimation;

	private   AudioSource               EnemyAudioSource;

	[System.NonSerialized]
	public Animation					AnimationComponent;

	public bool IsFrozen
	{
		get { return _bFrozen; }
	}

	/// <summary>
	/// Set by addLife when a hit starts a flash and cleared by Damager once intensity is back at
	/// the baseline.
	/// </summary>
	protected bool IsBeingDamaged;

	protected virtual void Awake()
	{
		// Scale the giant effect returns to.
		preLocalScale = this.transform.localScale;

		matchConfiguration = CoreSingleton.instance.matchConfiguration;

		levelManager = CGameManager.instanceLevelManager();
		// Both subscriptions are removed in OnDestroy, so neither manager keeps a reference to a
		// destroyed enemy.
		levelManager.LevelStateChanged += LevelStateChanged;
		heroManager = CGameManager.instanceHeroManager();
		_hSoundManager = CGameManager.instanceSoundManager();
		// An object named Profile with a CProfile must be in the scene; otherwise Find returns
		// null and the next line throws.
		_hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
		_hProfile.OnBloodColorChange += SetBloodColor;
		
		AnimationComponent = GetComponent<Animation>();
		_bAnimStopped = false;

		FadeOutShader = Shader.Find("Custom/Mobile/Diffuse ExtraLit Opacity");

		ShaderOpacityNameID = Shader.PropertyToID("_Opacity");
		ShaderIntensityNameID = Shader.PropertyToID("_Intensity");
		
		// Read once from the starting material, so these baselines stay the same when
		// ResetMaterials later swaps skins.
		OriginalColor = EnemyRenderer.material.color;
		OriginalIntensity = EnemyRenderer.material.GetFloat(ShaderIntensityNameID);

		FreezeColor = new Color32(0, 100, 255, 255);
		FreezeIntensity = 0.0f;

		BurnedColor = new Color32(255, 0, 0, 255);
		BurnedIntensity = 0.0f;
		
		// Each enemy owns separate copies of the spawn and death effects, so pausing or
		// recolouring one enemy leaves the others alone.
		SpawnParticlesInstance = Instantiate(SpawnParticles);
		goDeathParticlesInstance = Instantiate(goDeathParticles);
		
		// Must follow the death-particle instantiation, because SetBloodColor reads
		// goDeathParticlesInstance.
		SetBloodColor(_hProfile.getBloodColor());
		
		goDeathParticlesInstance.SetActive(false);

		EnemyTransform = transform;
		EnemyColliders = GetComponents<Collider>();

		EnemyAudioSource = GetComponent<AudioSource>();
	}

	protected virtual void Start()
	{
		// Both HUD prefabs are optional. Each instance is a separate object that is given this
		// enemy through Init.
		if (lifeBarManagerPrefab != null)
		{
			var lifeBarManagerGameObject = (GameObject)Instantiate(lifeBarManagerPrefab.gameObject);
			lifeBarManager = lifeBarManagerGameObject.GetComponent<LifeBarManager>();

			if (lifeBarManager != null)
			{
				lifeBarManager.Init(gameObject);
			}
		}

		if (exclamationHudPrefab != null)
		{
			var exclamationHudGameObject = (GameObject)Instantiate(exclamationHudPrefab.gameObject);
			exclamationHud = exclamationHudGameObject.GetComponent<ExclamationHud>();

			if (exclamationHud != null)
			{
				exclamationHud.Init(gameObject);
			}
		}
	}

	protected virtual void OnDestroy()
	{
		levelManager.LevelStateChanged -= LevelStateChanged;
		_hProfile.OnBloodColorChange -= SetBloodColor;
	}

	protected virtual void Update()
	{
		// Advances the damage flash once per frame until Damager clears the flag.
		if (IsBeingDamaged)
		{
			Damager();
		}
	}

	protected abstract void LevelStateChanged(CLevelManager.STATES State);

	public abstract void setState(CEnemyManager.ENEMY_STATE state);

	public abstract bool isAlive();

	public abstract CEnemyManager.ENEMY_STATE getState();

	public abstract CEnemyManager.ENEMY_TYPE getType();
	public abstract void setType(CEnemyManager.ENEMY_TYPE type);

	public abstract void setConfig(CLevelManager.STRENEMYCONFIG strConf);
	public abstract void setZone(CSpawnZone hZone);

	public abstract void changeTarget();

	public bool isCollisionable()
	{
		return EnemyColliders[0].enabled;
	}

	protected bool isTargetDead()
	{
		// A missing target or a target without CHero counts as not dead.
		CHero hTargetHero = goTarget ? goTarget.GetComponent<CHero>() : null;
		return hTargetHero != null && hTargetHero.isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DEATH);
	}

	public virtual void reset()
	{
		ResetMaterials();

		if (ShadowRenderer != null)
		{
			// Makes the shadow fully opaque again for the reused enemy.
			ShadowRenderer.material.SetFloat(ShaderOpacityNameID, 1);
		}

		_bAnimStopped = false;
		_bPause = false;
		_bFrozen = false;
		// Scale is restored only if a giant effect is active; giant is then cleared so a pending
		// giantOffEnemy skips its shrink.
		if (giant)
		{
			transform.localScale = preLocalScale;
		}
		giant = false;
	}

	public void giantEnemy(float scale, float time)
	{
		// Ignored while already giant, and while inactive, because coroutines cannot start on an
		// inactive object.
		if (!giant)
		{
			if (gameObject.activeInHierarchy)
			{
				StartCoroutine(giantOnEnemy(scale, time));
				giant = true;
			}
		}
	}

	IEnumerator giantOnEnemy(float scale, float time)
	{
		EnemyRenderer.material.color = BurnedColor;
		EnemyRenderer.material.SetFloat(ShaderIntensityNameID, BurnedIntensity);
		
		Vector3 GiantScale = transform.localScale * scale;
		// Grows 5% per frame until x reaches the target, so it can overshoot by up to 5%. For
		// scale 2 from 1 it takes 15 frames and ends near 2.08.
		while (transform.localScale.x < GiantScale.x)
		{
			transform.localScale *= ( 1.05f );
			yield return null;
		}
		
		if (gameObject.activeInHierarchy)
		{
			// The shrink is started only if the object is still active.
			StartCoroutine(giantOffEnemy(time));
		}
	}

	IEnumerator giantOffEnemy(float time)
	{
		yield return new WaitForSeconds(time);
		// Skipped if reset cleared giant during the wait.
		if (giant)
		{
			while (transform.localScale.x > preLocalScale.x)
			{
				// Shrinks 5% per frame until it reaches or passes the saved scale, then snaps back
				// to it exactly and restores the baseline material.
				transform.localScale *= ( 0.95f );
				yield return null;
			}
			transform.localScale = preLocalScale;
			EnemyRenderer.material.color = OriginalColor;
			EnemyRenderer.material.SetFloat(ShaderIntensityNameID, OriginalIntensity);
			
			giant = false;
		}
	}

	public void SetBloodColor(bool ViolenceEnabled)
	{
		// The death-particle prefab must carry a DeathParticles component.
		goDeathParticlesInstance.GetComponent<DeathParticles>().SetParticlesColor(ViolenceEnabled);
	}
	
	public override bool CauseDamage(int Damage, MonoBehaviour Source)
	{
		bool HasDied;

		// A frozen enemy loses all remaining health whatever the incoming damage.
		if (isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE))
		{
			HasDied = addLife(-Health);
		}
		else
		{
			HasDied = addLife(-Damage);
		}

		if (HasDied)
		{
			// Kills from sources other than a hero, such as the lightning path passing this, count
			// toward no achievement.
			if (Source is CHero)
			{
				if (IsGhost)
				{
					Achievements.AddGhostsKilled();
				}
				else if (IsSkeleton)
				{
					Achievements.AddSkeletonsKilled();
				}
				else if (IsSpider)
				{
					Achievements.AddSpidersKilled();
				}
				else if (IsArmor)
				{
					Achievements.AddArmorsKilled();
				}
				else if (IsTroll)
				{
					Achievements.AddTrollsKilled();
				}
			}
		}

		return HasDied;
	}

	public virtual void pause()
	{			
		_bPause = true;
		if( SpawnParticlesInstance.isPlaying )
			SpawnParticlesInstance.Pause();

		// Death particles are paused here, but resume does not restart them.
		CUtil.pauseParticles(goDeathParticlesInstance);	
		PauseAnimations();
	}
	
	public virtual void resume()
	{		
		_bPause = false;
		// Spawn particles restart only if pause actually paused them.
		if( SpawnParticlesInstance.isPaused )
			SpawnParticlesInstance.Play();
		
		ResumeAnimations();
	}
	
	public virtual bool addLife(int iLife)
	{
		// An enemy already at zero health, or inactive, ignores further changes and reports false.
		// A kill is therefore reported only once.
		if (Health <= 0)
		{
			return false;
		}
		
		if (!gameObject.activeSelf)
		{
			return false;
		}

		Health += iLife;

		// Updates the life bar against the restart maximum _iMaxLife.
		CalculateLife(_iMaxLife, Health);

		if (!IsBeingDamaged)
		{
			IsBeingDamaged = true;
			// The flash starts only when none is running, so hits during a flash do not restart
			// it.
			DamageIntensity = OriginalIntensity * DamageIntensityMultiplier;
			SetMaterialDamageIntensity();
		}

		if (Health <= 0.0f)
		{
			// die moves the enemy to ST_EXPLODE through the subclass setState.
			die();
			return true;
		}
		
		return false;
	}

	public virtual void die()
	{
		setState(CEnemyManager.ENEMY_STATE.ST_EXPLODE);
	}

	protected virtual void Damager()
	{
		DamageIntensity -= Time.deltaTime * DamageIntensityFadeSpeed;

		// Clamps to the baseline on the last step, so the material is never left below
		// OriginalIntensity.
		if (DamageIntensity < OriginalIntensity)
		{
			DamageIntensity = OriginalIntensity;
			SetMaterialDamageIntensity();
			IsBeingDamaged = false;
		}
		else
		{
			SetMaterialDamageIntensity();
		}
	}

	protected void SetMaterialDamageIntensity()
	{
		EnemyRenderer.material.SetFloat(ShaderIntensityNameID, DamageIntensity);
	}

	public override void addStatusEffect(int HeroIndex, CStatusEfectManager.STATUS_EFFECT statusEffect, float fTime)
	{
		// Indexed by the effect's enum value. _statusEffect is not allocated here and must be
		// sized for every effect before this call.
		_statusEffect[(int)statusEffect].fCurrentTime = fTime;

		switch( statusEffect )
		{
		case CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE:
			// Freeze is refused while spawning, exploding or fading out.
			if( _state != CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL &&
			    _state != CEnemyManager.ENEMY_STATE.ST_EXPLODE &&
			    _state != CEnemyManager.ENEMY_STATE.ST_FADEOUT )
			{
				freeze();
			}
			break;
		case CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER:
			if( _state != CEnemyManager.ENEMY_STATE.ST_EXPLODE && _state != CEnemyManager.ENEMY_STATE.ST_FADEOUT )
			{
				flame(HeroIndex);
			}
			break;
		case CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_LIGHTNINGWAVE:
			// Lightning has no state check here; lightningwave itself allows it once per spawn.
			lightningwave(HeroIndex);
			break;
		default:
			break;
		}
	}

	protected virtual void flame(int HeroIndex)
	{
		// Burn damage is the bullet damage of the weapon the weapon manager returns for index 12.
		CWeapon hWeapon = CGameManager.instanceWeaponManager().getWeapon(12);
		hWeapon.start(false);
		damageBurn = hWeapon.getBulletDmg();
		
		// set material for burn
		EnemyRenderer.material.color = BurnedColor;
		EnemyRenderer.material.SetFloat(ShaderIntensityNameID, BurnedIntensity);
		
		fireEffect.SetActive(true);
		
		// A burning enemy switches to its run-away state.
		setState(CEnemyManager.ENEMY_STATE.ST_RUNAWAY);
		
		_binFlames = true;
		
		FlamesCausedByHeroIndex = HeroIndex;
	}

	protected virtual void deflame()
	{
		// restore material for burn
		EnemyRenderer.material.color = OriginalColor;
		EnemyRenderer.material.SetFloat(ShaderIntensityNameID, OriginalIntensity);
		
		fireEffect.SetActive(false);
		
		// Clears the remaining flame time so the effect is no longer counted as active.
		_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER].fCurrentTime = 0f;
		
		_binFlames = false;
	}

	protected virtual void freeze()
	{
		if( !_bFrozen )
		{
			// The _bFrozen guard makes repeated freezes no-ops, so the saved animation time is not
			// overwritten.
			PauseAnimations();

			EnemyRenderer.material.color = FreezeColor;
			EnemyRenderer.material.SetFloat(ShaderIntensityNameID, FreezeIntensity);
			
			_bFrozen = true;
		}
	}
	
	protected virtual void defreeze()
	{
		if( _bFrozen )
		{
			EnemyRenderer.material.color = OriginalColor;
			EnemyRenderer.material.SetFloat(ShaderIntensityNameID, OriginalIntensity);
			
			// Must be cleared before ResumeAnimations, which does nothing while _bFrozen is true.
			_bFrozen = false;
			
			_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE].fCurrentTime = 0f;

			// Animation stays stopped for enemies being released or fading out.
			if( _state != CEnemyManager.ENEMY_STATE.ST_RELEASE && _state != CEnemyManager.ENEMY_STATE.ST_FADEOUT )
			{
				ResumeAnimations();
			}
		}
	}

	protected virtual void lightningwave(int HeroIndex)
	{
		// Fires at most once until OnBornToKill clears the flag.
		if( !_bLightened )
		{
			_bLightened = true;
			
			PlayEnemySound(BoltAC);

			// set material for lightning
			EnemyRenderer.material.color = new Color32(0, 0, 0, 255);
			EnemyRenderer.material.SetFloat(ShaderIntensityNameID, 0.0f);
			
			lightningEffect.gameObject.SetActive(true);

			// Deals the full remaining health. Because the source is this enemy and not a hero,
			// the kill is credited on the next line instead.
			CauseDamage(Health, this);
			heroManager.addEnemyKilled(HeroIndex, 1, EnemyTransform, _iMaxLife, getType());
			
			// The lightning effect is hidden again after 0.3 s.
			StartCoroutine(lightningwaveOff(0.3f));
		}
	}
	
	IEnumerator lightningwaveOff(float wait)
	{
		yield return new WaitForSeconds(wait);
		lightningEffect.gameObject.SetActive(false);
	}

	///\brief Change enemy skin (to make reuse of enemy prefabs)
	protected virtual void ResetMaterials()
	{
		// Random.Range with int bounds excludes the maximum, so any index from 0 to Length - 1 can
		// be chosen.
		EnemyRenderer.material = mSkinMaterials[UnityEngine.Random.Range(0, mSkinMaterials.Length)];
	}

	///\brief Calculate new target destination
	///\param Distance The distance from where the enemy is to the new target destination
	///\return The Vector3 position for the new target destination
	protected virtual Vector3 getRunAwayTargetPos(float Distance)
	{
		// Points straight away from the target and runs Distance units along that line.
		var Direction = (EnemyTransform.position - TargetTransform.position).normalized;

		var TargetPosition = EnemyTransform.position + (Direction * Distance);

		NavMeshHit navMeshHit;
		
		// Searches within 5 units of that point on area mask 1. If nothing is found, the target's
		// own position is used.
		bool foundArea = NavMesh.SamplePosition (TargetPosition, out navMeshHit, 5.0f, 1);
		
		return (foundArea ? navMeshHit.position : TargetTransform.position);
	}

	///\brief Enemy and crystal colliders have different layers, so OnTriggerEnter isn't called
	protected virtual void OnCollisionEnter(Collision c)
	{
		// Contact with a hero kills a frozen enemy and credits the kill to that hero's identifier.
		if( _bFrozen )
		{
			CHero hHero = c.gameObject.GetComponent<CHero>();
			if( hHero != null )
			{
				addLife(-Health);									//Kill enemy
				
				heroManager.addEnemyKilled(hHero.identifier, 1, EnemyTransform, _iMaxLife, getType());
			}
		}
	}

	///\brief Updates the life bar
	///\param maxLife The max life of the enemy
	///\param currentLife The current life on the enemy
	protected void CalculateLife(int maxLife, int currentLife)
	{
		if (lifeBarManager != null)
		{
			// Equals currentLife / maxLife. Example: max 10 and current 4 give ratio 0.6 and a bar
			// at 0.4.
			float ratio = (((float)maxLife - (float)currentLife) / maxLife);
			
			float currentRatio = 1 - ratio;

			lifeBarManager.Damage(currentRatio);
		}
	}

	protected void PauseAnimations()
	{
		if( ! _bAnimStopped )
		{
			if (sCurrentAnimation != null)
			{
				// Saves the clip's time before Stop. The flag keeps a second pause from
				// overwriting that time.
				fAnimationTime = AnimationComponent[sCurrentAnimation].time;
				
				AnimationComponent.Stop();
				
				_bAnimStopped = true;
			}
		}
	}
	
	protected void ResumeAnimations()
	{
		// Never resumes while frozen. It replays the saved clip from the saved time at speed 1.
		if( _bAnimStopped && !_bFrozen )
		{
			if (sCurrentAnimation != null)
			{
				playAnimation(sCurrentAnimation, fAnimationTime, 1.0f);

				_bAnimStopped = false;
			}
		}
	}

	public void playAnimation(string anim, float fAnimationTime = 0f, float speed = 1.0f)
	{
		// Blends over 0.2 s, then sets speed and start time, and records the clip for pause and
		// resume.
		AnimationComponent.CrossFade(anim, 0.2f);
		AnimationComponent[anim].speed = speed;
		AnimationComponent[anim].time = fAnimationTime;
		
		sCurrentAnimation = anim;
	}

	public void exclamation()
	{
		if (exclamationHud != null)
		{
			exclamationHud.Show(1.0f);
		}
	}
	
	public void DestroyMe()
	{
		if (lifeBarManager != null)
		{
			// The life bar is a separate object, so it must be destroyed on its own.
			Destroy(lifeBarManager.gameObject);
		}
		Destroy(gameObject);
    }

	protected void PlayEnemySound(AudioClip Clip)
	{
		float Vol = 1.0f;
		
		// After mission complete or game over, the death sound is split across the alive enemies.
		// With 4 alive the volume is 0.25, and 0 alive counts as 1.
		if (levelManager.getState() == CLevelManager.STATES.STATE_COMPLETE_MISSION || levelManager.getState() == CLevelManager.STATES.STATE_GAMEOVER)
		{
			if (Clip == EnemyDeathAC)
			{
				int AliveEnemies = CGameManager.instanceEnemyManager().EnemiesAlive;
				if (AliveEnemies == 0)
				{
					AliveEnemies = 1;
				}
				Vol = Vol / AliveEnemies;
			}
		}
		
		EnemyAudioSource.clip = Clip;
		EnemyAudioSource.volume = _hProfile.getSoundVol() * Vol;
		EnemyAudioSource.Play();
	}

	protected virtual void OnBornToKill(bool CollidersEnabled)
	{
		_bLightened = false;
		
		EnableCollider(CollidersEnabled);
		
		// Places the spawn effect at the enemy's x and z, 3 units up.
		SpawnParticlesInstance.transform.position = new Vector3(EnemyTransform.position.x, 3.0f, EnemyTransform.position.z);
		SpawnParticlesInstance.Play();
	}

	protected void EnableCollider(bool Enabled)
	{
		// Applies to every collider, unlike isCollisionable, which reads only the first.
		for (var ColliderIndex = 0; ColliderIndex < EnemyColliders.Length; ColliderIndex++)
		{
			EnemyColliders[ColliderIndex].enabled = Enabled;
		}
	}
}
