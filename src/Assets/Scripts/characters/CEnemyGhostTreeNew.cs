/*
 * Drives a stationary shooting enemy that comes as a plant, a tree or a statue: it registers with
 * the level manager, keeps a pool of bullets, fires at the nearest target inside a radius and view
 * cone, takes damage and freeze, flame or lightning effects, then dies and respawns. Each unpaused
 * frame, Update calls _preUpdate, which counts down the status timers and picks standby or shoot,
 * then applies burn ticks, turns the rotator and runs the handler for the current state. A lethal
 * CauseDamage sets STATE_DEATH, _updateDeath counts down and blinks the renderers, and then
 * setState(BORN) starts the born coroutine, which returns the enemy to STANDBY. Level pause and
 * resume arrive through the LevelStateChanged event.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;


public class CEnemyGhostTreeNew : CCharacter
{

	/// <summary>
	/// STATE_MAX is only the serialized starting value of _state, until Start calls
	/// setState(STATE_STANDBY).
	/// </summary>
	public enum GHOST_TREE_STATE
	{

		STATE_STANDBY = 0,
		STATE_SHOOT,   
		STATE_DEATH,  
		STATE_BORN,
		STATE_MAX
	}

	/// <summary>
	/// Selects the per-variant branches: PLANT plays spawn and attack clips on EnemyAnimation, TREE
	/// opens a jaw animation on EnemyRenderers[1], and STATUE swaps the statue and statueRuin
	/// objects.
	/// </summary>
	public enum GHOST_TREE_TYPE
	{
		TYPE_PLANT,
		TYPE_TREE,
		TYPE_STATUE
	}

	public Animation EnemyAnimation;
	public Renderer[] EnemyRenderers;


	public GameObject rotator;
	public GameObject statue;
	public GameObject statueRuin;
	public GameObject statueParticleDestruction;

	public ExclamationHud exclamationHudPrefab; // verlo en caso que de problemas con los atlas
	protected ExclamationHud exclamationHud;
	/// <summary>
	/// Indexed by (int)STATUS_EFFECT with 16 slots; each fCurrentTime is a remaining duration that
	/// _preUpdate lowers every frame.
	/// </summary>
	private CStatusEfectManager.STRSTATUSEFFECT[] _statusEffect;

	public LifeBarManager lifeBarManagerPrefab; // verlo en caso que de problemas con los atlas
	protected LifeBarManager lifeBarManager;

	public int damageBurned = 1;
	/// <summary>
	/// Starts as damageBurned * 30 in Start, but flame() replaces it with a weapon's bullet damage
	/// whenever burning begins.
	/// </summary>
	protected int damageBurn;
	public float ratioSecsBurn = 1.0f;

	protected bool _bFrozen = false;
	protected bool _binFlames = false;
	protected bool _bLightened = false;
	private bool _bAnimStopped = false;
	/// <summary>
	/// Seconds until the next burn tick; Update resets it to 1.0 after each tick, so burning hurts
	/// about once per second.
	/// </summary>
	protected float timeBurn = 0.0f;

	public GameObject fireEffect;
	public GameObject lightningEffect;

	public GHOST_TREE_TYPE type;
	public float fieldOfViewAngle = 45f;
	/// <summary>
	/// Fixed pool of 20 bullets filled in Start; shoot() reuses whichever one is inactive.
	/// </summary>
	private GameObject[] _goBullets = new GameObject[20];


	public int iMaxLife = 5;

	private MatchConfiguration matchConfiguration;

	public GameObject goBullet;
	public float bulletHeightOffset;
	public GameObject bonePosition;
	public Material mAlphaTree;
	public Material mTree;
	private bool bDead = false;
	private bool bShooting = false;
	/// <summary>
	/// Death countdown in seconds; the renderers blink only during its last 2 seconds, and at zero
	/// the enemy is reborn and the value is reset to 10.
	/// </summary>
	private float fTimeToRespawn = 10.0f;
	/// <summary>
	/// Ensures the rebirth sound in _updateDeath plays once per death; setState(DEATH) sets it back
	/// to true.
	/// </summary>
	private bool bOnce = true;

	public float fRadiusShootAttack = 3.0f;
	public float fBetweenShootAttackTime = 1.0f;
	public float fBetweenDamageTime = 0.0f;


	public float fCriticalDamageMin = 1.0f;
	public float fCriticalDamageMax = 2.0f;
	public float fCriticalChance = 0.0f;
	public float fRage = 1.0f;


	public float fDuration = 1.0f;
	public float fBulletDuration = 1.0f;

	public float fBulletSpeed = 10.0f;

	public bool bThroughHeroes = false;
	public bool bThroughEnemies = false;
	public bool bThroughBigDecorations = false;
	public bool bHurtHeroes = false;
	public Bounds collisionBox;

	public CStatusEfectManager.STATUS_EFFECT statusEffect;
	public float fStatusEffectDuration;

	public float fStandbyTime = 0.1f;
	public bool bDebug = false;

	[HeaderAttribute("Audio Clips")]
	public AudioClip ACRebirth;
	public AudioClip ACDeath;
	public AudioClip ACAttack;
	public AudioClip ACBolt;

	[SerializeField]
	private GHOST_TREE_STATE _state = GHOST_TREE_STATE.STATE_MAX;

	private bool _bPause = false;
	private bool _CanLookAtHero = true;

	/// <summary>
	/// Name and time of the clip to resume after a freeze or pause; only Awake and _playAnimation
	/// update the name, not the direct Play calls.
	/// </summary>
	private string _sCurrentAnimation;
	private float _fAnimationTime;
	/// <summary>
	/// Shot cooldown; while it is above zero _preUpdate and _updateShoot force standby, and shoot()
	/// sets it back to fBetweenShootAttackTime.
	/// </summary>
	private float _fNextAttackTime = 0;
	private float _fWaitTime = 0.0f;
	private GameObject _goTarget;
	private Vector3 _vTarget;

	private float _fNextSoundTime = 0.0f;

	private CGameManager _gameManager = null;
	private CLevelManager _hLevelManager = null;
	private CHeroManager _hHeroManager = null;
	private AudioSource EnemyAudioSource;
	private CProfile _hProfile = null;
	private Color32 _colorShine;
	private int FlamesCausedByHeroIndex;

	void Awake()
	{
		matchConfiguration = CoreSingleton.instance.matchConfiguration;

		_hLevelManager = CGameManager.instanceLevelManager();
		// The LevelStateChanged subscription below is removed in OnDestroy.
		_hLevelManager.addGhostTree(this);

		_hHeroManager = CGameManager.instanceHeroManager();

		_gameManager = GameObject.Find("Managers").GetComponent<CGameManager>();
		EnemyAudioSource = GetComponent<AudioSource>();

		_hLevelManager.LevelStateChanged += LevelStateChanged;

		_statusEffect = new CStatusEfectManager.STRSTATUSEFFECT[16];
		// Clones mTree once, at the first child with a Renderer (setting i to childCount ends the
		// loop), so this instance gets a private material; the next loop gives that copy to every
		// child renderer, so the _Intensity change in CauseDamage affects only this enemy.
		for (int i = 0; i < this.transform.childCount; i++) {
			if (transform.GetChild(i).GetComponent<Renderer>()) {
                mTree = (Material)Instantiate(mTree);
                i = transform.childCount;
			}
		}
		for (int i = 0; i < this.transform.childCount; i++) {
			if (transform.GetChild(i).GetComponent<Renderer>()) {
				transform.GetChild(i).GetComponent<Renderer>().material = mTree;
			}
		}

		_hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
		_bAnimStopped = false;
		_bPause = false;

		if (type == GHOST_TREE_TYPE.TYPE_STATUE && statueParticleDestruction != null) {
            // Replaces the prefab reference with an own hidden instance, which setState(DEATH)
            // plays at the enemy's position.
            statueParticleDestruction = (GameObject)Instantiate(statueParticleDestruction);
			statueParticleDestruction.SetActive(false);
		}

		// Needs EnemyAnimation.clip, at least one entry in EnemyRenderers, a ParticleSystem on
		// fireEffect and a CapsuleCollider on this object.
		_sCurrentAnimation = EnemyAnimation.clip.name;
		// Base colour that damager() restores after its white hit flash.
		_colorShine = (Color32)EnemyRenderers[0].material.color;
		fireEffect.GetComponent<ParticleSystem>().startSize = 7.0f;
		collisionBox = GetComponent<CapsuleCollider>().bounds;

	}

	void Start()
	{
		Vector3 bulletInitialPosition = bonePosition.transform.position + new Vector3(0.0f, bulletHeightOffset, 0.0f);
		// All pooled bullets are parented under one new scene object rather than under the enemy.
		Transform TreeBulletInstances = new GameObject("Tree Bullet Instances").transform;
		for (int i = 0; i < _goBullets.Length; i++)
		{
            _goBullets[i] = (GameObject)Instantiate(goBullet, bulletInitialPosition, Quaternion.Euler(Vector3.zero));
			_goBullets[i].transform.parent = TreeBulletInstances;
			_goBullets[i].SetActive(false);
		}

        // Own copy of the translucent material used while dead, so setting its _Opacity to 0.5
        // does not change the shared asset.
        mAlphaTree = (Material)Instantiate(mAlphaTree);
		mAlphaTree.SetFloat("_Opacity", 0.5f);

		// Scales iMaxLife by game mode and difficulty with truncation; for example NIGHTMARE with
		// iMaxLife 5 gives (int)(5 * 2.0) = 10.
		if (_gameManager.getMode() == CGameManager.MODES.MODE_SURVIVAL_SP)
		{
			Health = iMaxLife = (int)(iMaxLife * matchConfiguration.currentSurvivalFactorForEnemies);
		}
		else if (_gameManager.getMode() == CGameManager.MODES.MODE_ARCADE)
		{
			if (_hProfile.getDifficulty() == CProfile.DIFFICULTY.DIFFICULTY_NORMAL)
			{
				Health = iMaxLife;
			}
			else if (_hProfile.getDifficulty() == CProfile.DIFFICULTY.DIFFICULTY_HARD)
			{
				Health = iMaxLife = (int)(iMaxLife * 1.4f);
			}
			else if (_hProfile.getDifficulty() == CProfile.DIFFICULTY.DIFFICULTY_NIGHTMARE)
			{
				Health = iMaxLife = (int)(iMaxLife * 2.0f);
			}
		}
		_fNextSoundTime = fBetweenShootAttackTime;
		// Health is set again from the per-difficulty table times the already-scaled iMaxLife, so
		// this value is the one in effect at start.
		Health = (int)(CEnemyManager.vfMaxLife[CProfile.config.difficulty] * iMaxLife);
		setState(GHOST_TREE_STATE.STATE_STANDBY);
		damageBurn = damageBurned * 30;

		if (lifeBarManagerPrefab != null) {
			GameObject goLifeBar = GameObject.Instantiate(lifeBarManagerPrefab.gameObject) as GameObject;
			lifeBarManager = goLifeBar.GetComponent<LifeBarManager>();
			if (lifeBarManager != null) {
				lifeBarManager.Init(gameObject);
			}
		}

		if (exclamationHudPrefab != null) {
			GameObject goExclamationHud = GameObject.Instantiate(exclamationHudPrefab.gameObject) as GameObject;
			exclamationHud = goExclamationHud.GetComponent<ExclamationHud>();
			if (exclamationHud != null) {
				exclamationHud.Init(gameObject);
			}
		}

		// The first shot waits one full cooldown after spawning.
		_fNextAttackTime = fBetweenShootAttackTime;



	}

	void OnDestroy()
	{
		_hLevelManager.LevelStateChanged -= LevelStateChanged;
	}

	public void exclamation()
	{
		if (exclamationHud != null) {
			exclamationHud.Show();
		}
	}
	/// <summary>
	/// Converts health to the fraction left for the life bar; for example max 10 and current 7 give
	/// oldLife 0.3 and newLife 0.7.
	/// </summary>
	protected void CalculateLife(int maxLife, int currentLife) {
		if (lifeBarManager != null) {
			float oldLife = (float)(maxLife - currentLife) / maxLife;
			float newLife = 1.0f - oldLife;
			lifeBarManager.Damage(newLife);
		}
	}

	protected void _preUpdate()
	{
		// Lowers all 16 effect timers every frame, whether or not the effect is active.
		for (int i = 0; i < 16; i++)
			_statusEffect[i].fCurrentTime -= Time.deltaTime;

		GameObject target = _hLevelManager.getTarget(true, false, transform.position);
		// Chooses between STANDBY and SHOOT each frame while alive; BORN is never interrupted, so
		// the born coroutine can finish. Calling setState(STANDBY) repeatedly is cheap because
		// that state has no entry actions.
		if (target && !this.isDead())
		{
			Vector3 HeroDir = target.transform.position - transform.position;
			float fAttackAngle = Vector3.Angle(HeroDir, transform.forward);

			if ((Vector3.Distance(target.transform.position, transform.position) > fRadiusShootAttack) || _fNextAttackTime > 0)
			{
				if (_state != GHOST_TREE_STATE.STATE_BORN)
				{
					setState(GHOST_TREE_STATE.STATE_STANDBY);
				}
			}
			else
			{
				if (fAttackAngle < fieldOfViewAngle && _state != GHOST_TREE_STATE.STATE_BORN)
				{
					setState(GHOST_TREE_STATE.STATE_SHOOT);
				}
			}
		}

		// While frozen this returns early, which also skips the flame expiry check and the
		// animation restore until the freeze ends; Update still carries on after this method
		// returns.
		if (_bFrozen)
		{
			if (_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE].fCurrentTime <= 0.0f)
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
			if (_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER].fCurrentTime <= 0.0f)
			{
				deflame();
			}
		}

		// Resumes the clip that addStatusEffect stopped on freeze, from the saved time.
		if (_bAnimStopped)
		{
			_playAnimation(_sCurrentAnimation, _fAnimationTime);
			_bAnimStopped = false;
		}
	}

	void Update()
	{
		// Check when is paused make nothin
		if (_bPause)
			return;

		// Check the simple things first
		// ----------------------------------

		_preUpdate();

		// Burn ticks go through CauseDamage with this object as Source, so the kill is credited
		// here to the hero who lit the flames, not inside CauseDamage.
		if (_binFlames)
		{
			if (timeBurn < 0.0f)
			{
				timeBurn = 1.0f;
				if (CauseDamage(damageBurn, this))
				{
					_hHeroManager.addEnemyKilled(FlamesCausedByHeroIndex, 1, transform, iMaxLife, CEnemyManager.ENEMY_TYPE.TYPE_MAX);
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

		// Only PLANT and STATUE turn the rotator. _goTarget is looked up only while it is null, so
		// the first target found stays the aim point.
		if (type == GHOST_TREE_TYPE.TYPE_PLANT || type == GHOST_TREE_TYPE.TYPE_STATUE)
		{
			if (rotator != null)
			{
				if (_goTarget == null )
				{
					_goTarget = _hLevelManager.getTarget(true, false, transform.position);		
				}

				if (_goTarget != null && !_bFrozen && _CanLookAtHero)
				{
					Vector3 HeroDir = _goTarget.transform.position - transform.position;
					float fAttackAngle = Vector3.Angle(HeroDir,transform.forward);

					if (fAttackAngle < fieldOfViewAngle)
					{
						rotator.transform.LookAt(_goTarget.transform.position);
					}
				}
			}
		}

		// Check states second
		// ----------------------------------
		_fNextAttackTime -= Time.deltaTime;
		_fNextSoundTime -= Time.deltaTime;
		_fWaitTime -= Time.deltaTime;
		switch (_state)
		{
			case GHOST_TREE_STATE.STATE_STANDBY:
				{
					_updateStandby();
				}
				break;

			case GHOST_TREE_STATE.STATE_BORN:
				{

				}
				break;

			case GHOST_TREE_STATE.STATE_SHOOT:
				{
					// Fires only when not frozen and the tracked clip name is "Idle"; STATUE fires
					// from any clip.
					if(!_bFrozen)
					{
						if (_sCurrentAnimation.Equals("Idle"))
						{
							_updateShoot();
						}
						else
						{
							if (type == GHOST_TREE_TYPE.TYPE_STATUE)
							{
								_updateShoot();
							}
						}
					}
				}
				break;

			case GHOST_TREE_STATE.STATE_DEATH:
				{
					_updateDeath();
				}
				break;
		}
	}

	/// <summary>
	/// PLANT waits for its Spawn clip, then every type waits 0.1 s, and the state returns to
	/// STANDBY only if nothing else changed it meanwhile.
	/// </summary>
	private IEnumerator born()
	{
		if(type == GHOST_TREE_TYPE.TYPE_PLANT)
		{
			EnemyAnimation.Play("Spawn");
			yield return new WaitForSeconds(EnemyAnimation["Spawn"].length);			
		}
		yield return new WaitForSeconds(0.1f);
		if (_state == GHOST_TREE_STATE.STATE_BORN) setState(GHOST_TREE_STATE.STATE_STANDBY);
		
	}

	/// <summary>
	/// Blinks the renderers in 0.25 s steps from 2 s down to 0.1 s. Non-plant types play the
	/// rebirth sound once here, while PLANT plays it on entering BORN. Between 0.1 s and 0 no
	/// branch runs, so the renderers stay visible until rebirth restores mTree and health.
	/// </summary>
	private void _updateDeath()
	{
		if(fTimeToRespawn < 2.0f && fTimeToRespawn >= 1.75f){
			for (int i = 0; i < EnemyRenderers.Length; i++) {
				EnemyRenderers[i].enabled = false;
			}
		}else if(fTimeToRespawn < 1.75f && fTimeToRespawn >= 1.5f){
			if (bOnce){
				if (type != GHOST_TREE_TYPE.TYPE_PLANT) {
					PlayEnemySound(ACRebirth);
					bOnce = false;
				}

			}
			for (int i = 0; i < EnemyRenderers.Length; i++) {
				EnemyRenderers[i].enabled = true;
			}
		}else if(fTimeToRespawn < 1.5f && fTimeToRespawn >= 1.25f){
			for (int i = 0; i < EnemyRenderers.Length; i++) {
				EnemyRenderers[i].enabled = false;
			}
		}else if(fTimeToRespawn < 1.25f && fTimeToRespawn >= 1.0f){
			for (int i = 0; i < EnemyRenderers.Length; i++) {
				EnemyRenderers[i].enabled = true;
			}
		}else if(fTimeToRespawn < 1.0f && fTimeToRespawn >= 0.75f){
			for (int i = 0; i < EnemyRenderers.Length; i++) {
				EnemyRenderers[i].enabled = false;
			}
		}else if(fTimeToRespawn < 0.75f && fTimeToRespawn >= 0.5f){
			for (int i = 0; i < EnemyRenderers.Length; i++) {
				EnemyRenderers[i].enabled = true;
			}
		}else if(fTimeToRespawn < 0.5f && fTimeToRespawn >= 0.25f){
			for (int i = 0; i < EnemyRenderers.Length; i++) {
				EnemyRenderers[i].enabled = false;
			}
		}else if(fTimeToRespawn < 0.25f && fTimeToRespawn >= 0.1f){
			for (int i = 0; i < EnemyRenderers.Length; i++) {
				EnemyRenderers[i].enabled = true;
			}
		}
		else if(fTimeToRespawn <= 0.0f){
			for (int i = 0; i < EnemyRenderers.Length; i++) {
				EnemyRenderers[i].material = mTree;
			}
			setState(GHOST_TREE_STATE.STATE_BORN);
			fTimeToRespawn = 10.0f;
			// Respawn restores health to iMaxLife itself, without the difficulty-table multiplier
			// used in Start.
			Health = iMaxLife;
			bDead = false;
		}
		fTimeToRespawn -= Time.deltaTime;
	}
	private void _playAnimation(string anim, float fAnimationTime = 0)
	{
		// Crossfades over 0.2 s and then jumps to the saved time; the clip name must exist in
		// EnemyAnimation.
		EnemyAnimation.CrossFade(anim, 0.2f);
		EnemyAnimation[anim].time = fAnimationTime;
		_sCurrentAnimation = anim;
	}

	private void _updateStandby()
	{
		// Non-statues replay Idle every fStandbyTime seconds once _fWaitTime drops below zero.
		if (type != GHOST_TREE_TYPE.TYPE_STATUE)
		{
			if (_fWaitTime < 0.0f)
			{
				EnemyAnimation.Play("Idle");
				_fWaitTime = fStandbyTime;
			}
		}
	}

	private void _updateShoot()
	{

		GameObject target = _hLevelManager.getTarget(true, false, transform.position);
		CHero hero = target ? target.GetComponent<CHero> () : null;
		// A blocked or dead hero stops the rotator from tracking (_CanLookAtHero) and prevents
		// firing.
		if (target && !hero.isHeroBlocked () && !hero.isStatusEffectActivate (CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DEATH))
		{
			_CanLookAtHero = true;
			Vector3 HeroDir = target.transform.position - transform.position;
			float fAttackAngle = Vector3.Angle(HeroDir, transform.forward);

			if ((Vector3.Distance(target.transform.position, transform.position) > fRadiusShootAttack) || _fNextAttackTime > 0)
			{
				if (_state != GHOST_TREE_STATE.STATE_BORN)
				{
					setState(GHOST_TREE_STATE.STATE_STANDBY);
				}
			}
			else
			{
				// bShooting stops a new Shoot coroutine from starting while one is still running
				// its waits.
				if (fAttackAngle < fieldOfViewAngle && !bShooting)
				{
					StartCoroutine(Shoot(target));
				}
			}
		}
		else
		{
			_CanLookAtHero = false;
		}
	}
	private IEnumerator Shoot(GameObject goTarget)
	{
		bShooting = true;

		bool next = false;

		// Fires only inside a fixed 45° cone; the aim is flattened to the horizontal plane and
		// normalized, so bullet speed depends only on fBulletSpeed.
		if (Vector3.Angle(transform.forward, goTarget.transform.position - transform.position) < 45)
		{
			_vTarget = goTarget.transform.position - transform.position;
			_vTarget.y = 0.0f;
			_vTarget.Normalize();
			next = true;
		}

		Vector3 bulletInitialPosition = bonePosition.transform.position + new Vector3(0.0f, bulletHeightOffset, 0.0f);
		// TREE opens the jaw, fires after 0.1 s and closes it 0.25 s later, so bShooting stays
		// true for about 0.35 s; PLANT fires 0.3 s into Attack1; STATUE fires at once.
		if (type == GHOST_TREE_TYPE.TYPE_TREE)
		{
			if (next)
			{
				EnemyRenderers[1].GetComponent<Animation>().Play("JawOpen");

				yield return new WaitForSeconds(0.1f);
				shoot(bulletInitialPosition, _vTarget);
				yield return new WaitForSeconds(0.25f);
				EnemyRenderers[1].GetComponent<Animation>().Play("JawClosed");

			}
		}
		else if (type == GHOST_TREE_TYPE.TYPE_PLANT)
		{
			if (next)
			{
				EnemyAnimation.Play("Attack1");

				yield return new WaitForSeconds(0.3f);
				shoot(bulletInitialPosition, _vTarget);
			}
		}
		else if (type == GHOST_TREE_TYPE.TYPE_STATUE)
		{
			if (next)
			{
				shoot(bulletInitialPosition, _vTarget);
				EnemyAnimation.Play("Attack");
			}
		}
		bShooting = false;
	}

	/// <summary>
	/// Activates the first inactive pooled bullet. When all 20 are active no bullet is fired and
	/// false is returned, but the sound plays and both cooldowns reset anyway.
	/// </summary>
	public bool shoot(Vector3 vPosition, Vector3 vDir)
	{
		bool bOk = false;
		PlayEnemySound(ACAttack);
		for (int i = 0; i < _goBullets.Length; i++)
		{
			if (!_goBullets[i].activeInHierarchy)
			{
				_goBullets[i].SetActive(true);
				_goBullets[i].transform.position = vPosition;
				_goBullets[i].GetComponent<Rigidbody>().velocity = vDir * fBulletSpeed;
				bOk = true;
				break;
			}
		}
		_fNextAttackTime = fBetweenShootAttackTime;
		_fNextSoundTime = fBetweenShootAttackTime;
		return bOk;
	}

	public GameObject getBullet()
	{
		return goBullet;
	}

	public bool canShoot()
	{
		return (_fNextAttackTime < 0.0f);
	}

	/// <summary>
	/// Ignored while dead. Freeze saves the current clip time before stopping it so _preUpdate can
	/// resume it; lightning applies only once per life, because _bLightened is cleared only on
	/// death.
	/// </summary>
	public override void addStatusEffect(int HeroIndex, CStatusEfectManager.STATUS_EFFECT statusEffect, float fTime)
	{
		if (_state != GHOST_TREE_STATE.STATE_DEATH)
		{
			_statusEffect[(int)statusEffect].fCurrentTime = fTime;
			switch (statusEffect)
			{
				case CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE:
					_fAnimationTime = EnemyAnimation[_sCurrentAnimation].time;
					EnemyAnimation.Stop();
					_bAnimStopped = true;
					freeze();
					break;
				case CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER:
					flame(HeroIndex);
					break;
				case CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_LIGHTNINGWAVE:
					if (!_bLightened)
						lightningwave(HeroIndex);
					break;
			}
		}
	}

	private void freeze()
	{
		for (int i = 0; i < EnemyRenderers.Length; i++)
		{
			EnemyRenderers[i].material.color = new Color32(0, 100, 255, 255);
			EnemyRenderers[i].material.SetFloat("_Intensity", 0.0f);
		}
		_bFrozen = true;
		// Frozen enemies get every position and rotation axis locked; defreeze goes back to
		// locking only Y position and all rotation axes.
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
	}

	private void defreeze()
	{
		for (int i = 0; i < EnemyRenderers.Length; i++)
		{
			EnemyRenderers[i].material.color = new Color32(130, 130, 130, 255);
			EnemyRenderers[i].material.SetFloat("_Intensity", 0.7f);
		}
		_bFrozen = false;
		_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE].fCurrentTime = 0.0f;
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
	}

	private void lightningwave(int HeroIndex)
	{
		_bLightened = true;

		PlayEnemySound(ACBolt);
		for (int i = 0; i < EnemyRenderers.Length; i++)
		{
			EnemyRenderers[i].material.color = new Color32(0, 0, 0, 255);
			EnemyRenderers[i].material.SetFloat("_Intensity", 0.0f);
		}
		lightningEffect.gameObject.SetActive(true);

		// Lightning deals damage equal to iMaxLife, which kills whenever current health is at most
		// that value; the kill is credited to HeroIndex here because Source is this object.
		if (CauseDamage(iMaxLife, this))
		{
			_hHeroManager.addEnemyKilled(HeroIndex, 1, transform, iMaxLife, CEnemyManager.ENEMY_TYPE.TYPE_MAX);
		}

		StartCoroutine(lightningwaveOff(0.3f));
	}

	private IEnumerator lightningwaveOff(float wait)
	{
		yield return new WaitForSeconds(wait);
		lightningEffect.gameObject.SetActive(false);
	}

	private void flame(int HeroIndex)
	{
		// Burn damage per tick comes from the bullet damage of weapon 12 in the weapon manager.
		damageBurn = CGameManager.instanceWeaponManager().getWeapon(12).getBulletDmg();

		for (int i = 0; i < EnemyRenderers.Length; i++)
		{
			EnemyRenderers[i].material.color = new Color32(255, 0, 0, 255);
			EnemyRenderers[i].material.SetFloat("_Intensity", 0.0f);
		}
		fireEffect.gameObject.SetActive(true);
		_binFlames = true;

		FlamesCausedByHeroIndex = HeroIndex;
	}

	private void deflame()
	{
		for (int i = 0; i < EnemyRenderers.Length; i++)
		{
			EnemyRenderers[i].material.color = new Color32(130, 130, 130, 255);
			EnemyRenderers[i].material.SetFloat("_Intensity", 0.7f);
		}
		fireEffect.gameObject.SetActive(false);
		_statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER].fCurrentTime = 0.0f;
		_binFlames = false;
	}

	public override bool isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT statusEffect)
	{
		return false;
	}

	public void setState(GHOST_TREE_STATE state)
	{
		// _state is set before the entry actions run, so born() and CauseDamage already see the
		// new state.
		_state = state;
		switch (state)
		{
			case GHOST_TREE_STATE.STATE_BORN:
				{
					StartCoroutine(born());

					if (type == GHOST_TREE_TYPE.TYPE_PLANT)
					{
						PlayEnemySound(ACRebirth);
						Animation CarnivorousBaseAnim = transform.FindChild("CarnivorousBase").GetComponent<Animation>();
						CarnivorousBaseAnim.Play("Idle");
					}
					else if (type == GHOST_TREE_TYPE.TYPE_STATUE)
					{
						statue.SetActive(true);
						statueRuin.SetActive(false);
					}
				}
				break;

			case GHOST_TREE_STATE.STATE_SHOOT:
				{
					if (type == GHOST_TREE_TYPE.TYPE_PLANT)
					{
					}
				}
				break;
			case GHOST_TREE_STATE.STATE_DEATH:
				{
					if (_binFlames)
						deflame();
					if (_bLightened)
						_bLightened = false;
					bOnce = true;
					if (type == GHOST_TREE_TYPE.TYPE_TREE)
					{
						EnemyAnimation.Play("Death");
					}
					else if (type == GHOST_TREE_TYPE.TYPE_PLANT)
					{
						// Random.Range with integers excludes the upper bound, so this gives 1 or
						// 2, and every branch plays DeadA.
						int rndAnim = UnityEngine.Random.Range(1, 3);
						switch (rndAnim)
						{
							case 1 :
								EnemyAnimation.Play("DeadA");
								break;
							case 2 :
								EnemyAnimation.Play("DeadA");
								break;
							default:
								EnemyAnimation.Play("DeadA");
								break;
						}
						Animation CarnivorousBaseAnim = transform.FindChild("CarnivorousBase").GetComponent<Animation>();
						CarnivorousBaseAnim.Stop();
					}
					else if (type == GHOST_TREE_TYPE.TYPE_STATUE)
					{
                       if (statueParticleDestruction != null) CUtil.playParticles(statueParticleDestruction, transform.position);
						statue.SetActive(false);
						statueRuin.SetActive(true);
					}
					// Dead enemies use the half-opacity mAlphaTree until _updateDeath puts mTree
					// back.
					for (int i = 0; i < EnemyRenderers.Length; i++)
					{
						EnemyRenderers[i].material = mAlphaTree;
					}
					PlayEnemySound(ACDeath);
				}
				break;
		}
	}

	public override bool CauseDamage(int Damage, MonoBehaviour Source)
	{
		// Damage is ignored while BORN or DEATH. It returns true only for the killing hit, and the
		// kill is credited here only when Source is a CHero.
		if (_state != GHOST_TREE_STATE.STATE_BORN && _state != GHOST_TREE_STATE.STATE_DEATH)
		{
			Health -= Damage;
			if (Health <= 0)
			{
				CHero hero = Source as CHero;
				if (hero != null) {
					_hHeroManager.addEnemyKilled(hero.identifier, 1, transform, iMaxLife, CEnemyManager.ENEMY_TYPE.TYPE_MAX);
				}
				setState(GHOST_TREE_STATE.STATE_DEATH);
				bDead = true;
				return true;
			}

			CalculateLife (iMaxLife, Health);
			mTree.SetFloat("_Intensity", 1.0f);
			StartCoroutine(damager());
			return false;
		}
		return false;
	}

	public bool isDead()
	{
		return bDead;
	}

	void OnDrawGizmosSelected()
	{
		if (bDebug)
			debugIAGhostTree();
	}

	public void debugIAGhostTree()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.position, fRadiusShootAttack);
	}

	public IEnumerator damager()
	{
		// The flash lasts 0.1 s. When not burning the colour goes back to _colorShine; when
		// burning it goes back to the colour read before the flash, so the red burn tint survives.
		if (!_binFlames)
		{
			for (int i = 0; i < EnemyRenderers.Length; i++)
			{
				EnemyRenderers[i].material.color = Color.white;
			}
			yield return new WaitForSeconds(0.1f);
			for (int i = 0; i < EnemyRenderers.Length; i++)
			{
				EnemyRenderers[i].material.color = _colorShine;
			}
		}
		else
		{
			Color32 colorAux = (Color32)EnemyRenderers[0].material.color;

			for (int i = 0; i < EnemyRenderers.Length; i++)
			{
				EnemyRenderers[i].material.color = new Color32(255, 100, 0, 255);
			}
			yield return new WaitForSeconds(0.1f);
			for (int i = 0; i < EnemyRenderers.Length; i++)
			{
				EnemyRenderers[i].material.color = colorAux;
			}
		}
	}

	/// <summary>
	/// PAUSE and COMPLETE_MISSION stop the clip and save its time; GAME and RESUME replay it from
	/// that time. Other states change nothing.
	/// </summary>
	private void LevelStateChanged(CLevelManager.STATES State)
	{
		switch (State)
		{
			case CLevelManager.STATES.STATE_PAUSE:
			case CLevelManager.STATES.STATE_COMPLETE_MISSION:
				_bPause = true;
				_fAnimationTime = EnemyAnimation[_sCurrentAnimation].time;
				EnemyAnimation.Stop();
				break;
			case CLevelManager.STATES.STATE_GAME:
			case CLevelManager.STATES.STATE_RESUME:
				_bPause = false;
				_playAnimation(_sCurrentAnimation, _fAnimationTime);
				_bAnimStopped = false;
				break;
			default:
				break;
		}
	}

	public bool isAlive()
	{
		return _state != GHOST_TREE_STATE.STATE_DEATH;
	}

	private void PlayEnemySound(AudioClip Clip)
	{
		float factor = 1.0f;
		// At mission end or game over, the death sound is quieter when more enemies are alive; for
		// example 4 alive gives 0.25 × profile volume, and 0 alive counts as 1.
		if (_hLevelManager.getState() == CLevelManager.STATES.STATE_COMPLETE_MISSION || _hLevelManager.getState() == CLevelManager.STATES.STATE_GAMEOVER)
		{
			if (Clip == ACDeath)
			{
				int enemies = CGameManager.instanceEnemyManager().EnemiesAlive;
				if (enemies == 0)
					enemies = 1;
				factor /= enemies;
			}
		}

		// Uses one AudioSource, so a new clip cuts off the one already playing.
		EnemyAudioSource.clip = Clip;
		EnemyAudioSource.volume = _hProfile.getSoundVol() * factor;
		EnemyAudioSource.Play();
	}
}
