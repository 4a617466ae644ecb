/*
 * Runs a boss enemy as a timed state machine. Awake pools particles, 21 barrier skeletons and six
 * bone bullets, and calls setConfig to read life, timings and damage from a level XML asset; Start
 * seeds the countdowns and enters the intro. Each unpaused frame Update lowers every countdown and
 * calls the current state's handler, which advances through numbered phases when _fWaitTime runs
 * out, while setState resets the phase and reloads that state's timers. Most tables are indexed by
 * _iCurrentAngry, which climbs from 0 to 2 as health drops below 80% and then 60%. CauseDamage and
 * addLife flash the model, redraw the HUD hearts and trigger death at zero.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Globalization;
using Random = UnityEngine.Random;

/*******************************************************************************
 * CONSTANTS
 ******************************************************************************/

public class CEnemySarkon : CCharacter
{
	/// <summary>
	/// Size of the skeleton ring built by _regenerateBarrier, which spaces members 0.3 rad apart:
	/// indices 0..20 cover 0 to 6.0 rad, so the ring closes to within about 0.28 rad of a full
	/// turn.
	/// </summary>
	private const int NUM_SKELETON_BARRIER = 21;
	/// <summary>
	/// Each player beyond the first adds this fraction of the base life in setConfig; with base
	/// 1000 and three players, 1000 + (3 - 1) * 0.25 * 1000 = 1500.
	/// </summary>
	private const float LifeMultiplierByNumberOfPlayers = 0.25f;
	/// <summary>
	/// Spawn points the boss teleports between. Both teleporting states draw a random index over
	/// the whole array, and lookTomb reads indices 0 to 3, so crawling needs at least four entries.
	/// </summary>
	public GameObject[] vgoHoles = null;
	public AudioClip acSarkonRoar = null;
	public AudioClip acSarkonOutHole = null;
	public AudioClip acSarkonMeleeAttack = null;
	public AudioClip acSarkonAngry = null;
	public AudioClip acSarkonRangeAttack = null;
	public GameObject goOutHoleParticles = null;
	public GameObject goBreathParticles = null;
	public GameObject goDustWaveAttackParticles = null;
	public GameObject goCrawlParticles = null;
	public Transform tBreathParticlesPosition = null;
	public Transform tCrawlParticlesPosition = null;
	/// <summary>
	/// Life after the player-count scaling in setConfig; every health threshold and every HUD heart
	/// band is a fraction of this value.
	/// </summary>
	[NonSerialized] public int iMaxLife;
	
	/// <summary>
	/// Three-entry tables indexed by _iCurrentAngry (0, 1, 2). setConfig fills them from the XML
	/// child nodes in order, so a node with more than three children would run past the array.
	/// </summary>
	[NonSerialized] public float[] vfChangeHoleTime = new float[3];
	[NonSerialized] public float[] vfRegenerateBarrierTime = new float[3];	
	/// <summary>
	/// A single crawl interval shared by all anger levels, reloaded on entering STATE_ANGRY or
	/// STATE_CRAWL.
	/// </summary>
	[NonSerialized] public float fCrawlTime;
	
	/// <summary>
	/// Damage per anger level; the melee value is applied by _updateMeleeAttack, the range value is
	/// copied onto the bone bullets, and the angry value is used by the shockwave in _updateAngry.
	/// </summary>
	[NonSerialized] public int[] viDamageMeleeAttack = new int[3];
	[NonSerialized] public int[] viDamageRangeAttack = new int[3];
	[NonSerialized] public int[] viDamageAngryAttack = new int[3];
	/// <summary>
	/// Distance from the target that makes standby pick melee over range; it is checked again when
	/// the melee blow lands.
	/// </summary>
	[NonSerialized] public float fRadiusMeleeAttack;
	[NonSerialized] public float fBetweenTimeMeleeAttack;
	[NonSerialized] public float fBetweenTimeRangeAttack;
	[NonSerialized] public float fVelRangeAttack;
	/// <summary>
	/// Radius of the damage area placed 10 units in front of the boss, used by both the angry
	/// shockwave and the melee hit.
	/// </summary>
	[NonSerialized] public float fRadiusAngryAttack;
	[NonSerialized] public float[] vfBetweenAttackMeleeTime = new float[3];
	[NonSerialized] public float[] vfBetweenAttackRangeTime = new float[3];
	
	/// <summary>
	/// Indexed by _iCurrentAngry when _regenerateBarrier configures each skeleton.
	/// </summary>
	[NonSerialized] public int[] viSkeletonBarrierLife = new int[3]; // per difficulty
	/// <summary>
	/// One config object reused for every barrier skeleton; iLife is refreshed from
	/// viSkeletonBarrierLife just before each setConfig call.
	/// </summary>
	private CLevelManager.STRENEMYCONFIG strBarrierConfig;
	
	/// <summary>
	/// States dispatched by Update; STATE_MAX has no handler there and only marks the count.
	/// </summary>
	public enum SARKON_STATE
	{
		STATE_INTRO = 0,
		STATE_STANDBY,
		STATE_MELEE_ATTACK,
		STATE_RANGE_ATTACK,
		STATE_ANGRY,
		STATE_CHANGE_HOLE,
		STATE_CRAWL,
		STATE_DEATH,
		STATE_MAX
	};
	
	/// <summary>
	/// Global pause request; Update compares it with the per-instance _bPause each frame and calls
	/// pauseBoss or resumeBoss when the two differ.
	/// </summary>
	public static bool bPause = false;
	/// <summary>
	/// Per-instance pause flag set by pauseBoss/resumeBoss; _preUpdate does nothing while it is
	/// true.
	/// </summary>
	private bool _bPause = false;
	
	// states
	private float _fStateTime = 0f;
	/// <summary>
	/// Countdown that gates phase changes: handlers act only once it reaches zero or below (intro)
	/// or drops below zero (other states), then set it again for the next phase.
	/// </summary>
	private float _fWaitTime = 0f;
	/// <summary>
	/// Step within the current state, reset to 0 by setState.
	/// </summary>
	private int _iStatePhase = 0;
	/// <summary>
	/// Name and playback time saved by pauseBoss so resumeBoss and _preUpdate can restart the same
	/// clip where it stopped.
	/// </summary>
	private string _sCurrentAnimation;
	private float _fAnimationTime = 0f;
	
	// variables
	private int _iCurrentAngry; // current number of angry
	/// <summary>
	/// Countdowns lowered every unpaused frame by Update; they may go negative, and standby or
	/// setState reload them.
	/// </summary>
	private float _fNextMeleeAttackTime;
	private float _fNextRangeAttackTime;
	private float _fNextCrawl;
	private float _fNextChangeHole;
	private float _fNextRegenerateBarrierTime;
	/// <summary>
	/// Hero the boss turns toward and attacks; refreshed on each entry to standby.
	/// </summary>
	private GameObject _goTarget = null;
	
	private SARKON_STATE _state = SARKON_STATE.STATE_INTRO;
	
	// bone
	public GameObject goBullet;
	/// <summary>
	/// Bone bullet pool; one volley uses one bullet at anger 0 and three at higher levels, so at
	/// most two full volleys can be in flight.
	/// </summary>
	private GameObject[] _goBullets = new GameObject[6];

	public GameObject goSkeletonBarrier;
	/// <summary>
	/// Barrier skeleton pool, created inactive in Awake and revived by _regenerateBarrier.
	/// </summary>
	private GameObject[] _vgoSkeletonBarrier;

	private CLevelManager _hLevelManager = null;
	private CHeroManager _hHeroManager = null;
	private CInputManager _hInputManager = null;
	private CHud _hHud = null;
	private CHero[] _hHeroes = null;
	
	private Animation _animation;
	
	/// <summary>
	/// When true, _preUpdate replays the saved animation from its saved time and clears the flag.
	/// </summary>
	private bool _bAnimStopped = false;

	/// <summary>
	/// Index into vgoHoles of the hole the boss currently occupies; lookTomb uses it to pick the
	/// hole to crawl toward.
	/// </summary>
	[NonSerialized] public int holePosition;

	void Awake()
	{
		bossAudio = GetComponent<AudioSource>();
		// Renderer whose material intensity CauseDamage and damager flash on hits.
		_currentRenderer = transform.FindChild("CH_Sarkon_Wii").GetComponent<Renderer>();
		
		_hInputManager = CGameManager.instanceInputManager();
		_hLevelManager = CGameManager.instanceLevelManager();
		// Registers this boss with the level manager.
		_hLevelManager.addSarkon(this);
		
		_hHeroManager = CGameManager.instanceHeroManager();
		
		// Replaces the prefab reference with a scene instance, so later particle calls and pauses
		// act on that instance.
		goOutHoleParticles = (GameObject)Instantiate(goOutHoleParticles);
		goOutHoleParticles.SetActive(false);

		goDustWaveAttackParticles = (GameObject)Instantiate(goDustWaveAttackParticles);
		goDustWaveAttackParticles.SetActive(false);
		
		// Builds the barrier pool up front, so regenerating the barrier later only repositions and
		// reactivates objects.
		_vgoSkeletonBarrier = new GameObject[NUM_SKELETON_BARRIER];
		for( int i = 0; i < NUM_SKELETON_BARRIER; ++ i )
		{
			_vgoSkeletonBarrier[i] = (GameObject)Instantiate(goSkeletonBarrier);
			_vgoSkeletonBarrier[i].SetActive(false);
		}

		_animation = GetComponent<Animation>();
		
		_bAnimStopped = false;
        // Profile supplies the sound volume for every clip this class plays.
        _hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
        _hHud = GameObject.Find("Hud").GetComponent<CHud>();
		
		// Must run before the bullets are cloned below, because setConfig writes the range damage
		// onto the goBullet prefab and Instantiate copies that value into each clone; Start also
		// reads the arrays it fills.
		setConfig();
		
		for( int i = 0; i < _goBullets.Length; ++ i )
		{
			_goBullets[i] = (GameObject)Instantiate(goBullet, transform.position, Quaternion.Euler(new Vector3(0,0,0)));
			_goBullets[i].SetActive(false);
		}
		
		_colliderDamage = transform.gameObject.transform.FindChild("DamageCollider")
			.GetComponent<BoxCollider>();
		
		// Captures the damage collider's bounds at spawn; the teleporting states empty and restore
		// this box.
		collisionBox = _colliderDamage.bounds;
	}
			
	void Start()
	{
		// Starts in hole 0 at anger level 0.
		holePosition = 0;
		_iCurrentAngry = 0;
		setSarkonHud();
		
		// Seeds every countdown from the anger-0 entries loaded by setConfig in Awake.
		_fNextCrawl = fCrawlTime;
		_fNextMeleeAttackTime = vfBetweenAttackMeleeTime[_iCurrentAngry];
		_fNextRangeAttackTime = vfBetweenAttackRangeTime[_iCurrentAngry];
		_fNextChangeHole = vfChangeHoleTime[_iCurrentAngry];
		_fNextRegenerateBarrierTime = vfRegenerateBarrierTime[_iCurrentAngry];
		
		// One hero slot per configured player, filled by index from the hero manager.
		_hHeroes = new CHero[CoreSingleton.instance.matchConfiguration.getNumPlayers()];
		for (int i = 0; i < _hHeroes.Length; i ++)
		{
			_hHeroes[i] = _hHeroManager.getHero(i);
		}
		
		setState (SARKON_STATE.STATE_INTRO);
		
		trailL.Deactivate();
		trailR.Deactivate();
		// Baseline shader intensity that CauseDamage and damager restore after each hit flash.
		OriginalMaterialIntensity = _currentRenderer.material.GetFloat("_Intensity");
	}

	public void setConfig()
	{
		// config
		TextAsset txasset = (TextAsset)Resources.Load("Data/Levels/SinglePlayer/World_1/Level_1_9", typeof(TextAsset));			
		XmlDocument doc = new XmlDocument();
		doc.LoadXml( txasset.text );
		XmlNode boss = doc.SelectSingleNode("level/missions/mission/zones/zone/bosses");
		XmlNode sarkon = boss.SelectSingleNode("boss");
		
		// life
		iMaxLife = Int32.Parse(sarkon.SelectSingleNode("life").InnerText);
		// Integer truncation applies: base 1000 with two players gives 1000 + (int)(1 * 0.25 *
		// 1000) = 1250.
		iMaxLife += (int)((CoreSingleton.instance.matchConfiguration.getNumPlayers() - 1) * LifeMultiplierByNumberOfPlayers * iMaxLife);
		Health = iMaxLife;
		
		// behavior
		XmlNode behaviour = sarkon.SelectSingleNode("behavior");
		fCrawlTime = Single.Parse(behaviour.SelectSingleNode("crawlTime").InnerText, CultureInfo.InvariantCulture);
		fRadiusMeleeAttack = Single.Parse(behaviour.SelectSingleNode("radiusMeleeAttack").InnerText, CultureInfo.InvariantCulture);
		fVelRangeAttack = Single.Parse(behaviour.SelectSingleNode("velRangeAttack").InnerText, CultureInfo.InvariantCulture);
		fRadiusAngryAttack = Single.Parse(behaviour.SelectSingleNode("radiusAngryAttack").InnerText, CultureInfo.InvariantCulture);
		
		// skeleton barrier
		XmlNode skeletonBarrier = sarkon.SelectSingleNode("skeletonBarrier");	
		strBarrierConfig = new CLevelManager.STRENEMYCONFIG();
		strBarrierConfig.fRotationSpeed = Single.Parse(skeletonBarrier.SelectSingleNode("rotationSpeed").InnerText, CultureInfo.InvariantCulture);
		int i = 0;
		// Reads the children in document order, so the first child feeds anger level 0.
		foreach( XmlNode typeLife in skeletonBarrier.SelectSingleNode("skeletonLife") )
		{
			viSkeletonBarrierLife[i] = Int32.Parse(typeLife.InnerText);
			++ i;
		}
	    // Starts the barrier at anger-0 life; _regenerateBarrier overwrites iLife for the current
	    // level each time.
	    strBarrierConfig.iLife = viSkeletonBarrierLife[_iCurrentAngry];
		
		// change hole time
		i = 0;
		foreach( XmlNode node in behaviour.SelectSingleNode("changeHoleTime") )
		{
			vfChangeHoleTime[i] = Single.Parse(node.InnerText, CultureInfo.InvariantCulture);
			++ i;
		}
		// regenerate barrier time
		i = 0;
		foreach( XmlNode node in behaviour.SelectSingleNode("regenerateBarrierTime") )
		{
			vfRegenerateBarrierTime[i] = Single.Parse(node.InnerText, CultureInfo.InvariantCulture);
			++ i;
		}
		// melee attack
		i = 0;
		foreach( XmlNode node in behaviour.SelectSingleNode("damageMeleeAttack") )
		{
			viDamageMeleeAttack[i] = Int32.Parse(node.InnerText);
			++ i;
		}		
		// range attack
		i = 0;
		foreach( XmlNode node in behaviour.SelectSingleNode("damageRangeAttack") )
		{
			viDamageRangeAttack[i] = Int32.Parse(node.InnerText);
			++ i;
		}

		// Sets damage on the prefab, so the clones made later in Awake start with anger-0 damage;
		// setRangeDamageAttack updates the pooled clones when the anger level rises.
		goBullet.GetComponent<CBulletBone>().iDamageShootAttack = viDamageRangeAttack[_iCurrentAngry];


		// angry attack
		i = 0;
		foreach( XmlNode node in behaviour.SelectSingleNode("damageAngry") )
		{
			viDamageAngryAttack[i] = Int32.Parse(node.InnerText);
			++ i;
		}
		// between melee attack time
		i = 0;
		foreach( XmlNode node in behaviour.SelectSingleNode("betweenMeleeAttackTime") )
		{
			vfBetweenAttackMeleeTime[i] = Single.Parse(node.InnerText, CultureInfo.InvariantCulture);
			++ i;
		}
		// between range attack time
		i = 0;
		foreach( XmlNode node in behaviour.SelectSingleNode("betweenRangeAttackTime") )
		{
			vfBetweenAttackRangeTime[i] = Single.Parse(node.InnerText, CultureInfo.InvariantCulture);
			++ i;
		}
	}

    /// <summary>
    /// Restores full life and anger 0 and enters standby, which reloads the melee and range timers;
    /// the hole-change, crawl and regeneration countdowns keep their running values.
    /// </summary>
    public void reset()
    {
        Health = iMaxLife;
        _iCurrentAngry = 0;
        _bAnimStopped = false;
        _bPause = false;
        setState(SARKON_STATE.STATE_STANDBY);
	}
	
	private AudioSource bossAudio;
	/// <summary>
	/// All clips share one AudioSource, so a new clip cuts off whichever one is playing.
	/// </summary>
	private void PlaySoundClip(AudioClip clip, float volume)
	{
		bossAudio.clip = clip;
		bossAudio.volume = volume;
		bossAudio.Play();
	}
				
	/// <summary>
	/// Skipped while paused; otherwise restarts the saved clip if _bAnimStopped asks for it.
	/// </summary>
	private void _preUpdate()
	{
		if(_bPause)
		{
			return;
		}
		if( _bAnimStopped == true){
			_playAnimation(_sCurrentAnimation,_fAnimationTime, 1.0f);
			_bAnimStopped = false;
		}	
	}
	
	void Update()
	{
		_preUpdate();
		// Acts only on a change of the global flag, so pauseBoss and resumeBoss run once per
		// transition rather than every frame.
		if(bPause!=_bPause)
		{
			if(bPause)
			{
				pauseBoss();
			}else{
				resumeBoss();
			}
		}
		// Returning here freezes every countdown and phase while paused.
		if(bPause)
			return;
		
        // Timers tick before the handler runs, so a handler sees this frame's decrement.
        _fStateTime += Time.deltaTime;
        _fWaitTime -= Time.deltaTime;

        _fNextMeleeAttackTime -= Time.deltaTime;
        _fNextRangeAttackTime -= Time.deltaTime;
        _fNextChangeHole -= Time.deltaTime;
        _fNextCrawl -= Time.deltaTime;
        _fNextRegenerateBarrierTime -= Time.deltaTime;
        
         switch( _state ) {
	         case SARKON_STATE.STATE_INTRO:
	             if(_bPause==false)
	             {
		             _updateIntro();
	             }
	             break;
	         case SARKON_STATE.STATE_STANDBY:
	             if(_bPause==false)
	             {
		             // Keeps both weapon trails fading out for as long as the boss idles.
		             trailL.StopSmoothly(0.3f);
					 trailR.StopSmoothly(0.3f);
		             _updateStandby();
	             }
	             break;
	         case SARKON_STATE.STATE_MELEE_ATTACK:
	             if(_bPause==false)
	             {
		             _updateMeleeAttack();
	             }
	             break;
	         case SARKON_STATE.STATE_RANGE_ATTACK:
	             if(_bPause==false)
	             {
		             _updateRangeAttack();
	             }
	             break;
	         case SARKON_STATE.STATE_ANGRY:
	         	if(_bPause==false)
	             {
		             _updateAngry();
	             }
	             break;
	         case SARKON_STATE.STATE_CHANGE_HOLE:
	         	if(_bPause==false)
	             {
		             _updateChangeHole();
	             }
	             break;
	         case SARKON_STATE.STATE_CRAWL:
	         	if(_bPause==false)
	             {
		             _updateCrawl();
	             }
	             break;
	         case SARKON_STATE.STATE_DEATH:
			 	if(_bPause==false)
	             {
		             _updateDeath();
	             }
	             break;
         } 
	}
	
	/// <summary>
	/// Intro in three phases. Phase 0 shows the heroes, locks player 0's joysticks and starts
	/// IntroB at 0.6 speed; phase 1 runs the HUD Ready-Go, roar and breath; phase 2 unlocks play,
	/// spawns the barrier and enters standby. Waits use the clip length, not the slowed playback
	/// time: a 4 s clip takes about 6.7 s at 0.6 speed, so phase 1 starts after 2 s and phase 2
	/// follows 6 s later.
	/// </summary>
	private void _updateIntro()
	{
		if( _fWaitTime <= 0 ){
            switch (_iStatePhase) {
	            case 0:
	            {
					// hero configuration
					for(int i = 0; i < _hHeroes.Length; i++)
					{
						_hHeroes[i].setActiveHero(true);
						_hHeroes[i].setHeroRender(true);
						// Hero shields stay paused until the intro finishes.
						_hHeroes[i].pauseHeroShield(true);
					}
					
					// Only player controller 0 is locked during the intro.
					_hInputManager.getPlayerController(0).setActiveLeftJoystick(false);
					_hInputManager.getPlayerController(0).setActiveRightJoystick(false);
	                        
	                _playAnimation("IntroB", 0, 0.600f);

                    CUtil.playParticles( goOutHoleParticles,
                        gameObject.transform.position );
						
			       	PlaySoundClip(acSarkonOutHole, _hProfile.getSoundVol());
             		
	                _fWaitTime = _animation["IntroB"].length / 2;
	                ++ _iStatePhase;
	                break;
	            }
	            case 1:
	            {
					StartCoroutine( _hHud.ReadyGo() );

			       	PlaySoundClip(acSarkonRoar, _hProfile.getSoundVol());
	                CUtil.playParticles( goBreathParticles, tBreathParticlesPosition.position );
	                
	                _fWaitTime = _animation["IntroB"].length + 2;
	                 ++ _iStatePhase;
	                break;
	            }
	            case 2:
	            {
    				  // activam controles
					_hInputManager.getPlayerController(0).setActiveLeftJoystick(true);
					_hInputManager.getPlayerController(0).setActiveRightJoystick(true);
					
					// Unblocks the level and switches it to gameplay once the intro ends.
					_hLevelManager.setBlockedAll(false, false, false, false);
					_hLevelManager.setState(CLevelManager.STATES.STATE_GAME);
					
					_regenerateBarrier();
		
					for(int i = 0; i < _hHeroes.Length; i++)
					{
						_hHeroes[i].pauseHeroShield(false);
					}

					setState(SARKON_STATE.STATE_STANDBY);
	                break;
	            }
			}
		}
	}
	
	/// <summary>
	/// Checks for an anger step first, then faces the target, picks melee or range by distance, and
	/// finally runs at most one of crawl, hole change or barrier regeneration.
	/// </summary>
	private void _updateStandby()
	{
		// With iMaxLife 1000, health 799 at level 0 triggers level 1 and health 599 at level 1
		// triggers level 2; at level 2 no further step exists. The barrier is killed before the
		// angry state raises the level.
		if((_iCurrentAngry == 1 && Health < iMaxLife * 0.6f) || (_iCurrentAngry == 0 && Health < iMaxLife * 0.8f))
		{
			_killBarrier();
			setState(SARKON_STATE.STATE_ANGRY);
		}else{
			if( !_goTarget ){
				// Fetches a target while none is held; this frame then skips movement and attacks.
				_goTarget = _hLevelManager.getTarget(true, false, transform.position);
			}else
			{
                // Turns gradually by adding a small step toward the target to the current forward
                // vector. The step grows with distance and frame time, so distant targets are
                // faced faster.
                Vector3 vdir = _goTarget.transform.position - gameObject.transform.position;
                vdir = gameObject.transform.forward + vdir * (0.5f * Time.deltaTime);
                vdir.y = 0;
                vdir.Normalize();
                // Converts the flat direction to a yaw: Atan2 measures from +x counterclockwise
                // while Unity yaw runs clockwise from +z, hence 90 minus the angle in degrees. For
                // direction (1,0,0), Atan2 gives 0 and the yaw is 90, facing +x.
                gameObject.transform.rotation = Quaternion.Euler(
                    0, Mathf.Atan2(vdir.z, vdir.x) * -57.29578f + 90, 0); 
	                
                // Within melee radius only the melee timer matters; outside it only the range
                // timer does.
                if( Vector3.Distance(transform.position, _goTarget.transform.position) < fRadiusMeleeAttack )
				{
                    if( _fNextMeleeAttackTime <= 0 )
					{
                        setState(SARKON_STATE.STATE_MELEE_ATTACK);
					}
				}else{
                    if( _fNextRangeAttackTime <= 0 )
					{
                        setState(SARKON_STATE.STATE_RANGE_ATTACK);
					}
				}
				
				// These checks run even when an attack was chosen above, so a crawl or hole change
				// due this frame replaces that attack. Crawl needs level 2, hole changes need
				// level 1 or higher, and regeneration happens only below level 2 and does not
				// change state.
				if(_iCurrentAngry > 1 && _fNextCrawl < 0)
				{
					setState(SARKON_STATE.STATE_CRAWL);
				}else if(_iCurrentAngry > 0 && _fNextChangeHole < 0)
				{
					setState(SARKON_STATE.STATE_CHANGE_HOLE);
				}else if(_iCurrentAngry < 2 && _fNextRegenerateBarrierTime < 0)
				{
					_regenerateBarrier();
				}
			}
		}
	}
	
    /// <summary>
    /// Melee in three phases: swing, hit check halfway through the clip, then return to standby.
    /// </summary>
    private void _updateMeleeAttack()
    {
        if (_fWaitTime < 0) {
            switch (_iStatePhase) {
            case 0: {
                    // Random.Range with ints excludes the maximum, giving 1..99: the 49 even
                    // values swing left and the 50 odd ones swing right.
                    if (Random.Range(1, 100) % 2 == 0) {
                        _playAnimation("AttackL",
                            0, 0.86f);
						StartCoroutine(_activateTrails(0, 0.5f, 0.5f));
                    } else {
                        _playAnimation("AttackR",
                            0, 0.86f);
						StartCoroutine(_activateTrails(1, 0.5f, 0.5f));
                    }
					++ _iStatePhase;
                    // Always waits on AttackL's length, even when the right swing plays; at 0.86
                    // speed the clip is still playing when the hit lands.
                    _fWaitTime = _animation["AttackL"].length / 2.0f;
                    break;
                }
            case 1: {
                    ++ _iStatePhase;
	                	
					PlaySoundClip(acSarkonMeleeAttack, _hProfile.getSoundVol());

	                // The same clip also plays as a one-shot at the boss position, in addition to
	                // the boss's own source.
	                AudioSource.PlayClipAtPoint( acSarkonMeleeAttack,
	                    transform.position,
	                    _hProfile.getSoundVol() );
	                	
                    // Damage lands only if the target is still inside melee range; the blow then
                    // hits every hero in the area 10 units ahead, not just the target.
                    if( Vector3.Distance(_goTarget.transform.position,
                        transform.position) <= fRadiusMeleeAttack ){
                        _hHeroManager.addDamageAllHeroesInArea(
                            transform.position + transform.forward * 10,
                            fRadiusAngryAttack,
                            viDamageMeleeAttack[_iCurrentAngry],
                            gameObject,
                            this,
                            Vector3.zero );
                    }
                    _fWaitTime = _animation["AttackL"].length - 0.5f;
                    break;
                }
            case 2: {
                    setState(SARKON_STATE.STATE_STANDBY);
                    break;
                }
            }
        }
    }
		
    /// <summary>
    /// Trail 0 is the left trail, 1 the right and 2 both; any other value lights none. A duration
    /// of zero or less leaves the trails on, and the timed stop fades both trails whichever was
    /// lit.
    /// </summary>
    private IEnumerator _activateTrails( int trail, float waitTime, float duration )
    {
		yield return new WaitForSeconds(waitTime);
        switch( trail ){
			case 0:
            	trailL.Activate();
			break;
			case 1:
            	trailR.Activate();
			break;
			case 2:
            	trailL.Activate();
            	trailR.Activate();
			break;
		}
		if( duration > 0 )
		{
                yield return new WaitForSeconds(duration);
				trailL.StopSmoothly(0.3f);
			    trailR.StopSmoothly(0.3f);                
		}
    }
    /// <summary>
    /// Range attack in four phases: windup animation (0.55 s), roar (0.5 s), volley, then standby
    /// on the next frame because _fWaitTime is set to 0 and goes negative after one more tick.
    /// </summary>
    private void _updateRangeAttack()
    {
        if (_fWaitTime < 0) {
            switch (_iStatePhase) {
            case 0: {
                    _playAnimation("AttackBone",
                        0, 1.00f);
                    StartCoroutine(_activateTrails(1, 0.75f, 1.1f));
                    ++ _iStatePhase;
                    _fWaitTime = 0.55f;
                    break;
                }
            case 1: {
                    ++ _iStatePhase;
					PlaySoundClip(acSarkonRangeAttack, _hProfile.getSoundVol());

                    _fWaitTime = 0.5f;
                    break;
                }
            case 2: {
                    ++ _iStatePhase;

                    // center
                    Vector3 vdir = gameObject.transform.forward;
                    // Stores the facing as an angle on the XZ plane so the side shots can be
                    // rebuilt with Cos and Sin.
                    float angle = Mathf.Atan2(vdir.z, vdir.x);
                    for (int i = 0; i < _goBullets.Length; ++ i) {
                        // Each shot takes the first inactive bullet in the pool; when all six are
                        // out, that shot is skipped.
                        if (!_goBullets[i].activeInHierarchy) {
                            _goBullets[i].transform.position = new Vector3(transform.position.x,
                                transform.position.y + 1, transform.position.z);
                            _goBullets[i].SetActive(true);
                            _goBullets[i].GetComponent<Rigidbody>().velocity =
                                vdir * fVelRangeAttack;
                            break;
                        }
                    }
                    // From anger level 1 the volley adds two bullets 0.4 rad (about 23 degrees) to
                    // either side of the centre shot.
                    if (_iCurrentAngry > 0) {
                        for (int i = 0; i < _goBullets.Length; ++ i) {
                            if (!_goBullets[i].activeInHierarchy) {
                                _goBullets[i].transform.position = new Vector3(transform.position.x,
                                    transform.position.y + 1, transform.position.z);
                                _goBullets[i].SetActive(true);
                                vdir = new Vector3(Mathf.Cos(angle - 0.4f),
                                    0,
                                    Mathf.Sin(angle - 0.4f) );
                                _goBullets[i].GetComponent<Rigidbody>().velocity =
                                    vdir * fVelRangeAttack;
                                break;
                            }
                        }

                        for (int i = 0; i < _goBullets.Length; ++ i) {
                            if (!_goBullets[i].activeInHierarchy) {
                                _goBullets[i].transform.position = new Vector3(transform.position.x,
                                    transform.position.y + 1, transform.position.z);
                                _goBullets[i].SetActive(true);
                                vdir = new Vector3(Mathf.Cos(angle + 0.4f),
                                    0,
                                    Mathf.Sin(angle + 0.4f) );
                                _goBullets[i].GetComponent<Rigidbody>().velocity =
                                    vdir * fVelRangeAttack;
                                break;
                            }
                        }
                    }
                    
                    _fWaitTime = 0;
                    break;
                }
            case 3: {
                    setState(SARKON_STATE.STATE_STANDBY);
                    break;
                }
            }
        }
    }
    
    /// <summary>
    /// The anger level was already raised by setState. Phase 0 plays the roar with both trails for
    /// 1.5 s and updates the pooled bullets' damage; 0.9 s later phase 1 fires the shockwave and
    /// returns to standby.
    /// </summary>
    private void _updateAngry()
    {
        if (_fWaitTime < 0) {
            switch (_iStatePhase) {
            case 0: {
                    _playAnimation("Phase",
                        0, 1.00f);
                    StartCoroutine(_activateTrails(2, 0, 1.5f));

						PlaySoundClip(acSarkonRoar, _hProfile.getSoundVol());
  
                    // Pushes the new level's range damage onto every pooled bullet.
                    setRangeDamageAttack();

                    ++ _iStatePhase;
                    _fWaitTime = 0.900f;
			                        
                    break;
                }
            case 1: {
                    // Shockwave centred 10 units in front of the boss, hitting every hero within
                    // fRadiusAngryAttack.
                    CUtil.playParticles( goDustWaveAttackParticles,
                        transform.position + transform.forward * 10);
                    _hHeroManager.addDamageAllHeroesInArea(
                        transform.position + transform.forward * 10,
                        fRadiusAngryAttack,
                        viDamageAngryAttack[_iCurrentAngry],
                        gameObject,
                        this,
                        Vector3.zero );
                    setState(SARKON_STATE.STATE_STANDBY);
                    break;
                }
            }
        }
    }

	/// <summary>
	/// Hole change in three phases: sink (play Appear backwards, untouchable), resurface at a
	/// random hole, then restore collision and return to standby.
	/// </summary>
	private void _updateChangeHole()
	{
        if( _fWaitTime < 0 ){
			switch( _iStatePhase ){
			    case 0:
			    {
			    	// Disables the damage collider and empties the bounds box while underground.
			    	_colliderDamage.enabled = false;
			    	collisionBox = new Bounds();
			    	_killBarrier();
			        // Starting at the clip's end with speed -1 plays Appear in reverse, sinking
			        // the boss.
			        _playAnimation("Appear",
			            _animation["Appear"].length, -1);		
			        ++ _iStatePhase;
					
			       	PlaySoundClip(acSarkonOutHole, _hProfile.getSoundVol());

			        CUtil.playParticles( goOutHoleParticles, transform.position );
					_fWaitTime = _animation["Appear"].length + 1;
			        break;				
			    }
			    case 1:
					// Int Random.Range excludes the maximum, so any hole, including the current
					// one, may be chosen.
					int index = Random.Range(0,vgoHoles.Length);
                    holePosition = index;
                    gameObject.transform.position = vgoHoles[index].transform.position;
                    // Surfaces facing the world origin.
                    transform.LookAt(Vector3.zero);
		                
			        _playAnimation("Appear",
			            0, 1.000f);
					       	
			       	PlaySoundClip(acSarkonOutHole, _hProfile.getSoundVol());
			                     
			        CUtil.playParticles( goOutHoleParticles, transform.position );
					
					_iStatePhase ++;
					     
			        _fWaitTime = _animation["Appear"].length;				
			    break;
			    
			    case 2:
			    	_colliderDamage.enabled = true;
			    	collisionBox = _colliderDamage.bounds;
			    	// The barrier returns only below anger level 2.
			    	if(_iCurrentAngry < 2)
			    	{
						_regenerateBarrier();
			    	}
			        setState(SARKON_STATE.STATE_STANDBY);
			    	
					break;
			}
		}    
	}

	/// <summary>
	/// Crawl in three phases: turn toward the paired hole and crawl (clip length plus 2 s),
	/// resurface at a random hole, then restore collision and go to standby. Unlike the hole
	/// change, no barrier is rebuilt.
	/// </summary>
	private void _updateCrawl()
	{
        if( _fWaitTime < 0 ){
			switch( _iStatePhase )
			{
			    case 0:
			    {
			    	_colliderDamage.enabled = false;
			    	collisionBox = new Bounds();
	
			    	_killBarrier();
			    	
			       	PlaySoundClip(acSarkonOutHole, _hProfile.getSoundVol());

			        CUtil.playParticles( goOutHoleParticles, transform.position );
					// lookTomb gives the paired hole's position (0 with 1, 2 with 3).
					transform.LookAt(lookTomb(holePosition));
			        _playAnimation("Crawl",
			            0, 0.75f);		
			        ++ _iStatePhase;
			        
			        CUtil.playParticles(goCrawlParticles, tCrawlParticlesPosition.position);
			        
					_fWaitTime = _animation["Crawl"].length + 2;
			        break;				
			    }
			    case 1:
					CUtil.stopParticles(goCrawlParticles, false);
					
					int index = Random.Range(0,vgoHoles.Length);
					holePosition = index;
                    gameObject.transform.position = vgoHoles[index].transform.position;
                    transform.LookAt(Vector3.zero);
		                
			        _playAnimation("Appear",
			            0, 1.000f);
					
			       	PlaySoundClip(acSarkonOutHole, _hProfile.getSoundVol());

			        CUtil.playParticles( goOutHoleParticles, transform.position );
			                     
			        ++ _iStatePhase;
			        
			        _fWaitTime = _animation["Appear"].length;				
			    break;
			    
			    case 2:
			    	_colliderDamage.enabled = true;
			    	collisionBox = _colliderDamage.bounds;
			        setState(SARKON_STATE.STATE_STANDBY);
			    	
					break;
			}
		}    
	}
		
	/// <summary>
	/// Phase 0 starts the death clip and completes the level. Phase 1 never advances _iStatePhase,
	/// so its sound and particles repeat every 10 s for as long as the object keeps updating.
	/// </summary>
	private void _updateDeath()
	{
        if (_fWaitTime < 0) {
            switch (_iStatePhase) {
            case 0: {
                    ++ _iStatePhase;
                    _playAnimation("Death",
                        0, 0.61f);
                    _hLevelManager.dissapearAndKillAll();
                    _hLevelManager.setState(
                        CLevelManager.STATES.STATE_COMPLETE_LEVEL);
		
                    // Waits length * 0.61 while the clip plays at 0.61 speed: a 3 s clip plays for
                    // about 4.9 s, and phase 1 starts after 1.83 s, about 37% of the way through.
                    _fWaitTime = _animation["Death"].length * 0.61f;
                     
                    // Stops the trails only when both exist and are active and enabled.
                    if(trailL!=null && trailR!=null && trailL.isActiveAndEnabled && trailR.isActiveAndEnabled)
                    {
	                    trailL.StopSmoothly(0.3f);
						trailR.StopSmoothly(0.3f);
                    }
					break;
                }
            case 1: {

			       	PlaySoundClip(acSarkonOutHole, _hProfile.getSoundVol());
                    CUtil.playParticles( goOutHoleParticles, transform.position );                			                      
                    _fWaitTime = 10;
	                break;
	            }
			}
		}		
	}
	
	/// <summary>
	/// Crossfades over 0.2 s, then sets speed and start time; a start time equal to the clip length
	/// with a negative speed plays it backwards. The name is stored for pause and resume.
	/// </summary>
	private void _playAnimation(string anim, float fAnimationTime = 0, float speed = 1)
	{
		_animation.CrossFade(anim, 0.2f);
		_animation[anim].speed = speed;
		_animation[anim].time = fAnimationTime;
		_sCurrentAnimation = anim;
	}
		
	/**
     * CHARACTER
     */
    public override void addStatusEffect( int HeroIndex, 
		CStatusEfectManager.STATUS_EFFECT statusEffect, float fTime )
    {
    }
    
    /// <summary>
    /// Status effects never apply to this boss: adding does nothing and this check always reports
    /// none.
    /// </summary>
    public override bool isStatusEffectActivate(
		CStatusEfectManager.STATUS_EFFECT statusEffect )
    {
        return false;
    }
    
    /**
     * GETTERS
     */
	public SARKON_STATE getState()
	{
		return _state;
	}

	public int getCurrentAngry()
	{
		return _iCurrentAngry;
	}
		
    /**
     * SETTERS
     */
	public void setState(SARKON_STATE state)
	{
		_iStatePhase = 0;
		_fStateTime = 0;
		_state = state;
		
        switch (state) {
        case SARKON_STATE.STATE_INTRO:
            break;
        case SARKON_STATE.STATE_STANDBY:
			// Re-targets on every return to standby, so the boss may switch heroes after each
			// move.
			_goTarget = _hLevelManager.getTarget(true, false, transform.position);
			_animation["Standby"].wrapMode = WrapMode.Loop;
			_playAnimation("Standby", 0, 1.00f);
			_fNextRangeAttackTime = vfBetweenAttackRangeTime[_iCurrentAngry];
			_fNextMeleeAttackTime = vfBetweenAttackMeleeTime[_iCurrentAngry];
            break;
        case SARKON_STATE.STATE_MELEE_ATTACK:
            _fNextMeleeAttackTime = vfBetweenAttackMeleeTime[_iCurrentAngry];
            break;
        case SARKON_STATE.STATE_RANGE_ATTACK:
            // Float Random.Range includes both ends: with a base of 5 s the next range attack
            // comes after 3 to 8 s.
            _fNextRangeAttackTime = Random.Range(vfBetweenAttackRangeTime[_iCurrentAngry] - 2,
				vfBetweenAttackRangeTime[_iCurrentAngry] + 3);
	            break;
	     case SARKON_STATE.STATE_ANGRY:
	     	  // Raises the level before reading the tables; standby only enters this state from
	     	  // level 0 or 1, so the index stays within 0..2.
	     	  _iCurrentAngry += 1;
	          _fNextRangeAttackTime = vfBetweenAttackRangeTime[_iCurrentAngry];
			  _fNextMeleeAttackTime = vfBetweenAttackMeleeTime[_iCurrentAngry];
			  _fNextChangeHole = vfChangeHoleTime[_iCurrentAngry];
			  _fNextCrawl = fCrawlTime;
            break;
	     case SARKON_STATE.STATE_CHANGE_HOLE:
	     	_fNextChangeHole = vfChangeHoleTime[_iCurrentAngry];
	     break;
	     case SARKON_STATE.STATE_CRAWL:	_fNextCrawl = fCrawlTime;   break;
	     case SARKON_STATE.STATE_DEATH:
			Achievements.UnlockKillSarkonAchievement();
			break;
		 }
	}
	
	/**
     * DAMAGE
     */
	public override bool CauseDamage(int Damage, MonoBehaviour Source)
	{
		_currentRenderer.material.SetFloat("_Intensity", OriginalMaterialIntensity);
		Material[] mats = _currentRenderer.materials;
		mats[0].SetFloat("_Intensity", OriginalMaterialIntensity);
		mats[1].SetFloat("_Intensity", OriginalMaterialIntensity);
		_currentRenderer.materials = mats;
		StartCoroutine(damager());
		StartCoroutine(blinkLifeSarkon());
		return addLife(-Damage);
	}
	
	/// <summary>
	/// Ignored once health is at or below zero, so death is entered only once. Positive values heal
	/// and are not capped at iMaxLife.
	/// </summary>
	public bool addLife(int iLife)
	{
		if(Health <= 0)
		{
			return false;
		}
		Health += iLife;
		showSarkonLife();
		if(Health <= 0)
		{
			setState(SARKON_STATE.STATE_DEATH);
			return true;
		}
		return false;
	}
	
	/**
     * Barriers
     */
	private void _regenerateBarrier()
	{
		_fNextRegenerateBarrierTime = vfRegenerateBarrierTime[_iCurrentAngry];
		
		float angle = (float)0;
		Vector3 v = new Vector3();
		for( int i = 0; i < NUM_SKELETON_BARRIER; ++ i )
		{
			v.x = gameObject.transform.position.x - 10 * Mathf.Sin( angle + i * 0.3f );
			v.z = gameObject.transform.position.z - 10 * Mathf.Cos( angle + i * 0.3f );	
			CEnemy enemy = _vgoSkeletonBarrier[i].GetComponent<CEnemy>();
			if( !enemy.isAlive() )
			{
				// The vector's y is never set, so revived skeletons are placed at height 0.
				_vgoSkeletonBarrier[i].transform.position = v;	
				enemy.reset();
				enemy.setType( CEnemyManager.ENEMY_TYPE.TYPE_SKELETON_BARRIER );
				enemy.setState( CEnemyManager.ENEMY_STATE.ST_BORN_TO_KILL );
				// Barrier life follows the current anger level at the moment of regeneration.
				strBarrierConfig.iLife = viSkeletonBarrierLife[_iCurrentAngry];
				enemy.setConfig( strBarrierConfig );		
				_vgoSkeletonBarrier[i].SetActive(true);
			}
		}
	}
	
	private void _killBarrier()
	{
		for( int i = 0; i < NUM_SKELETON_BARRIER; ++ i )
		{
			// Subtracts 9999 life from every pooled skeleton, alive or not.
			_vgoSkeletonBarrier[i].GetComponent<CEnemy>().addLife( -9999 );
		}
	}
	
	private GameObject goSarkonFace;
    private GameObject goSarkonHitFace;
	private GameObject goLife1;
	private GameObject goLifeHit1;
	private GameObject goLife2;
	private GameObject goLifeHit2;
	private GameObject goLife3;
	private GameObject goLifeHit3;
	private GameObject goLife4;
	private GameObject goLifeHit4;
	private GameObject goLife5;
	private GameObject goLifeHit5;
	
    private UISprite heart1;
    private UISprite heart2;
    private UISprite heart3;
    private UISprite heart4;
    private UISprite heart5;
	private UISprite heartH1;
	private UISprite heartH2;
	private UISprite heartH3;
	private UISprite heartH4;
	private UISprite heartH5;
	
    private Renderer _currentRenderer;
    private CProfile _hProfile = null;
    
    /// <summary>
    /// Public damage box, emptied while the boss is underground and restored when it resurfaces.
    /// </summary>
    public Bounds collisionBox;
    private BoxCollider _colliderDamage;
    
    public Xft.XWeaponTrail trailR;
    public Xft.XWeaponTrail trailL;
    
    /// <summary>
    /// Shader intensity read in Start; hit flashes scale this value and then restore it.
    /// </summary>
    private float OriginalMaterialIntensity;
    
	/// <summary>
	/// Resolves the boss HUD by child index: child 0 holds the normal face (3) and hit face (4),
	/// and children 1 to 5 each hold a heart (0) and its hit version (1). Then it shows the HUD
	/// with the normal face and all five hearts.
	/// </summary>
	private void setSarkonHud()
	{
		goSarkonFace = _hHud.BossHUD.transform.GetChild(0).GetChild(3).gameObject;
		goSarkonHitFace = _hHud.BossHUD.transform.GetChild(0).GetChild(4).gameObject;
		goLife1 = _hHud.BossHUD.transform.GetChild(1).GetChild(0).gameObject;
		goLifeHit1 = _hHud.BossHUD.transform.GetChild(1).GetChild(1).gameObject;
		goLife2 = _hHud.BossHUD.transform.GetChild(2).GetChild(0).gameObject;
		goLifeHit2 = _hHud.BossHUD.transform.GetChild(2).GetChild(1).gameObject;
		goLife3 = _hHud.BossHUD.transform.GetChild(3).GetChild(0).gameObject;
		goLifeHit3 = _hHud.BossHUD.transform.GetChild(3).GetChild(1).gameObject;
		goLife4 = _hHud.BossHUD.transform.GetChild(4).GetChild(0).gameObject;
		goLifeHit4 = _hHud.BossHUD.transform.GetChild(4).GetChild(1).gameObject;
		goLife5 = _hHud.BossHUD.transform.GetChild(5).GetChild(0).gameObject;
		goLifeHit5 = _hHud.BossHUD.transform.GetChild(5).GetChild(1).gameObject;
		
		heart1 = goLife1.GetComponent<UISprite>();
		heart2 = goLife2.GetComponent<UISprite>();
		heart3 = goLife3.GetComponent<UISprite>();
		heart4 = goLife4.GetComponent<UISprite>();
		heart5 = goLife5.GetComponent<UISprite>();
		
		heartH1 = goLifeHit1.GetComponent<UISprite>();
		heartH2 = goLifeHit2.GetComponent<UISprite>();
		heartH3 = goLifeHit3.GetComponent<UISprite>();
		heartH4 = goLifeHit4.GetComponent<UISprite>();
		heartH5 = goLifeHit5.GetComponent<UISprite>();
		
		_hHud.BossHUD.SetActive(true);
		goSarkonFace.SetActive(true);
		goLife1.SetActive(true);
		goLife2.SetActive(true);
		goLife3.SetActive(true);
		goLife4.SetActive(true);
		goLife5.SetActive(true);
	}
	
	/// <summary>
	/// Pairs holes 0 with 1 and 2 with 3; any other index yields the world origin.
	/// </summary>
	private Vector3 lookTomb(int actual)
	{
		switch(actual)
		{
			case 0: return vgoHoles[1].transform.position;
			case 1: return vgoHoles[0].transform.position;
			case 2: return vgoHoles[3].transform.position;
			case 3: return vgoHoles[2].transform.position;
			default:
				return Vector3.zero;			
		}
	}

	public void setRangeDamageAttack()
	{
		for( int i = 0; i < _goBullets.Length; ++ i )
		{
			_goBullets[i].GetComponent<CBulletBone>().iDamageShootAttack = viDamageRangeAttack[_iCurrentAngry];
		}
	}
   
	/// <summary>
	/// Saves the current clip's time, stops animation and pauses all four particle objects;
	/// resumeBoss reverses this.
	/// </summary>
	public void pauseBoss()
    {
        _bPause = true;
        _fAnimationTime = (GetComponent<Animation>())[_sCurrentAnimation].time;
        GetComponent<Animation>().Stop();

        CUtil.pauseParticles( goOutHoleParticles );
        CUtil.pauseParticles( goBreathParticles );
        CUtil.pauseParticles( goDustWaveAttackParticles );
        CUtil.pauseParticles( goCrawlParticles );
    }

    public void resumeBoss()
    {
        _bPause = false;
        
        // Restarts the saved clip at speed 1, whatever speed it had before the pause.
        _playAnimation(_sCurrentAnimation, _fAnimationTime, 1);
        _bAnimStopped = false;
                
        CUtil.resumeParticles( goOutHoleParticles );
        CUtil.resumeParticles( goBreathParticles );
        CUtil.resumeParticles( goDustWaveAttackParticles );
        CUtil.resumeParticles( goCrawlParticles );
    }
    	
	/// <summary>
	/// Hit flash: after 0.1 s the intensity rises to 1.5 times the baseline (1.0 becomes 1.5), and
	/// 0.1 s later it returns. Indexing materials 0 and 1 requires the renderer to have at least
	/// two.
	/// </summary>
	public IEnumerator damager()
	{			
		yield return new WaitForSeconds(0.1f);
		_currentRenderer.material.SetFloat("_Intensity", OriginalMaterialIntensity*1.5f);
		_currentRenderer.material.SetFloat("_Intensity", OriginalMaterialIntensity*1.5f);
		Material[] mats = _currentRenderer.materials;
		mats[0].SetFloat("_Intensity", OriginalMaterialIntensity*1.5f);
		mats[1].SetFloat("_Intensity", OriginalMaterialIntensity*1.5f);
		_currentRenderer.materials = mats;
		
		yield return new WaitForSeconds(0.1f);
		_currentRenderer.material.SetFloat("_Intensity", OriginalMaterialIntensity);		
		_currentRenderer.material.SetFloat("_Intensity", OriginalMaterialIntensity);		
		mats = _currentRenderer.materials;
		mats[0].SetFloat("_Intensity", OriginalMaterialIntensity);
		mats[1].SetFloat("_Intensity", OriginalMaterialIntensity);
		_currentRenderer.materials = mats;

	}
	
	/// <summary>
	/// After 0.1 s, swaps the face and the hearts that still count for their hit versions for 0.1
	/// s. The number of hearts swapped follows the health band: five above 80%, then one fewer per
	/// 20%. With iMaxLife 1000 and health 550, three hearts blink. At zero health nothing blinks.
	/// </summary>
	public IEnumerator blinkLifeSarkon()
	{
		yield return new WaitForSeconds(0.1f);
		if(Health > iMaxLife * 0.8)
		{
			goSarkonFace.SetActive(false);
			goLife1.SetActive(false);
			goLife2.SetActive(false);
			goLife3.SetActive(false);
			goLife4.SetActive(false);
			goLife5.SetActive(false);

			goSarkonHitFace.SetActive(true);
			goLifeHit1.SetActive(true);
			goLifeHit2.SetActive(true);
			goLifeHit3.SetActive(true);
			goLifeHit4.SetActive(true);
			goLifeHit5.SetActive(true);
			
			yield return new WaitForSeconds(0.1f);

			goSarkonFace.SetActive(true);
			goLife1.SetActive(true);
			goLife2.SetActive(true);
			goLife3.SetActive(true);
			goLife4.SetActive(true);
			goLife5.SetActive(true);
			
			goSarkonHitFace.SetActive(false);
			goLifeHit1.SetActive(false);
			goLifeHit2.SetActive(false);
			goLifeHit3.SetActive(false);
			goLifeHit4.SetActive(false);
			goLifeHit5.SetActive(false);
		}
		else if(Health <= iMaxLife * 0.8f && Health > iMaxLife * 0.6f)
		{
			goSarkonFace.SetActive(false);
			goLife1.SetActive(false);
			goLife2.SetActive(false);
			goLife3.SetActive(false);
			goLife4.SetActive(false);

			goSarkonHitFace.SetActive(true);
			goLifeHit1.SetActive(true);
			goLifeHit2.SetActive(true);
			goLifeHit3.SetActive(true);
			goLifeHit4.SetActive(true);

			yield return new WaitForSeconds(0.1f);

			goSarkonFace.SetActive(true);
			goLife1.SetActive(true);
			goLife2.SetActive(true);
			goLife3.SetActive(true);
			goLife4.SetActive(true);

			goSarkonHitFace.SetActive(false);
			goLifeHit1.SetActive(false);
			goLifeHit2.SetActive(false);
			goLifeHit3.SetActive(false);
			goLifeHit4.SetActive(false);
		}
		else if(Health <= iMaxLife * 0.6f && Health > iMaxLife * 0.4f)
		{
			goSarkonFace.SetActive(false);
			goLife1.SetActive(false);
			goLife2.SetActive(false);
			goLife3.SetActive(false);

			goSarkonHitFace.SetActive(true);
			goLifeHit1.SetActive(true);
			goLifeHit2.SetActive(true);
			goLifeHit3.SetActive(true);
			
			yield return new WaitForSeconds(0.1f);

			goSarkonFace.SetActive(true);
			goLife1.SetActive(true);
			goLife2.SetActive(true);
			goLife3.SetActive(true);

			goSarkonHitFace.SetActive(false);
			goLifeHit1.SetActive(false);
			goLifeHit2.SetActive(false);
			goLifeHit3.SetActive(false);
		}
		else if(Health <= iMaxLife * 0.4f && Health > iMaxLife * 0.2f)
		{
			goSarkonFace.SetActive(false);
			goLife1.SetActive(false);
			goLife2.SetActive(false);

			goSarkonHitFace.SetActive(true);
			goLifeHit1.SetActive(true);
			goLifeHit2.SetActive(true);

			yield return new WaitForSeconds(0.1f);

			goSarkonFace.SetActive(true);
			goLife1.SetActive(true);
			goLife2.SetActive(true);

			goSarkonHitFace.SetActive(false);
			goLifeHit1.SetActive(false);
			goLifeHit2.SetActive(false);
		}
		else if(Health <=iMaxLife * 0.2f && Health > iMaxLife * 0.0)
		{
			goSarkonFace.SetActive(false);
			goLife1.SetActive(false);

			goSarkonHitFace.SetActive(true);
			goLifeHit1.SetActive(true);

			yield return new WaitForSeconds(0.1f);

			goSarkonFace.SetActive(true);
			goLife1.SetActive(true);

			goSarkonHitFace.SetActive(false);
			goLifeHit1.SetActive(false);
		}
	}
	  
	/// <summary>
	/// Five hearts each cover 20% of max life. The heart for the current band fades by 0.1 alpha
	/// per 2% lost, switches to the life_boss02 sprite with its hit copy hidden in the last 2%, and
	/// hearts above the band are set to that sprite. When health does not exceed iMaxLife, the
	/// Health * k tests always hold, so each step's lower bound decides it: at 950 of 1000, 950
	/// &gt; 940 gives alpha 0.8 for heart 5.
	/// </summary>
	private void showSarkonLife()
	{
		if(Health > iMaxLife * 0.8)
		{
			heart1.alpha = 1;
			heart2.alpha = 1;
			heart3.alpha = 1;
			heart4.alpha = 1;
			
			heartH1.alpha = 1;
			heartH2.alpha = 1;
			heartH3.alpha = 1;
			heartH4.alpha = 1;
			
			// Top band: hearts 1 to 4 stay full and only heart 5 fades.
			if(Health <= iMaxLife && Health > iMaxLife * 0.98)
			{
				heart5.alpha = 1;
				heartH5.alpha = 1;
			}
			else if(Health*0.98 <= iMaxLife && Health > iMaxLife * 0.96)
			{
				heart5.alpha = 0.9f;
				heartH5.alpha = 0.9f;
			}
			else if(Health*0.96 <= iMaxLife && Health > iMaxLife * 0.94)
			{
				heart5.alpha = 0.8f;
				heartH5.alpha = 0.8f;
			}
			else if(Health*0.94 <= iMaxLife && Health > iMaxLife * 0.92)
			{
				heart5.alpha = 0.7f;
				heartH5.alpha = 0.7f;
			}
			else if(Health*0.92 <= iMaxLife && Health > iMaxLife * 0.9)
			{
				heart5.alpha = 0.6f;
				heartH5.alpha = 0.6f;
			}
			else if(Health*0.9 <= iMaxLife && Health > iMaxLife * 0.88)
			{
				heart5.alpha = 0.5f;
				heartH5.alpha = 0.5f;
			}
			else if(Health*0.88 <= iMaxLife && Health > iMaxLife * 0.86)
			{
				heart5.alpha = 0.4f;
				heartH5.alpha = 0.4f;
			}
			else if(Health*0.86 <= iMaxLife && Health >iMaxLife * 0.84)
			{
				heart5.alpha = 0.3f;
				heartH5.alpha = 0.3f;
			}
			else if(Health*0.84 <= iMaxLife && Health > iMaxLife * 0.82)
			{
				heart5.alpha = 0.2f;
				heartH5.alpha = 0.2f;
			}
			else if(Health*0.82 <= iMaxLife && Health > iMaxLife * 0.8)
			{
				// Last 2% of the band: the sprite changes rather than the alpha, and the hit copy
				// is hidden.
				heart5.spriteName = "life_boss02";
				heartH5.alpha = 0;
			}
		}
		else if(Health <= iMaxLife*0.8 && Health > iMaxLife * 0.6)
		{
			heart1.alpha = 1;
			heart2.alpha = 1;
			heart3.alpha = 1;
			
			heartH1.alpha = 1;
			heartH2.alpha = 1;
			heartH3.alpha = 1;

			if(Health <= iMaxLife*0.8 && Health > iMaxLife * 0.78)
			{ 
				heart4.alpha = 1;
				heartH4.alpha = 1;
			}
			else if(Health*0.78 <= iMaxLife && Health > iMaxLife * 0.76)
			{
				heart4.alpha = 0.9f;
				heartH4.alpha = 0.9f;
			}
			else if(Health*0.76 <= iMaxLife && Health > iMaxLife * 0.74)
			{
				heart4.alpha = 0.8f;
				heartH4.alpha = 0.8f;
			}
			else if(Health*0.74 <= iMaxLife && Health > iMaxLife * 0.72)
			{
				heart4.alpha = 0.7f;
				heartH4.alpha = 0.7f;
			}
			else if(Health*0.72 <= iMaxLife && Health > iMaxLife * 0.7)
			{
				heart4.alpha = 0.6f;
				heartH4.alpha = 0.6f;
			}
			else if(Health*0.7 <= iMaxLife && Health > iMaxLife * 0.68)
			{
				heart4.alpha = 0.5f;
				heartH4.alpha = 0.5f;
			}
			else if(Health*0.68 <= iMaxLife && Health > iMaxLife * 0.66)
			{
				heart4.alpha = 0.4f;
				heartH4.alpha = 0.4f;
			}
			else if(Health*0.66 <= iMaxLife && Health >iMaxLife * 0.64)
			{
				heart4.alpha = 0.3f;
				heartH4.alpha = 0.3f;
			}
			else if(Health*0.64 <= iMaxLife && Health > iMaxLife * 0.62)
			{
				heart4.alpha = 0.2f;
				heartH4.alpha = 0.2f;
			}
			else if(Health*0.62 <= iMaxLife && Health > iMaxLife * 0.6)
			{
				heart4.spriteName = "life_boss02";
				heartH4.alpha = 0;
			}
			
			// Set on every call in this band, so heart 5 keeps that sprite even if an earlier
			// update skipped its last step.
			heart5.spriteName = "life_boss02";
		}
		else if(Health <= iMaxLife*0.6 && Health > iMaxLife * 0.4)
		{
			heart1.alpha = 1;
			heart2.alpha = 1;
			
			heartH1.alpha = 1;
			heartH2.alpha = 1;
			
			if(Health <= iMaxLife*0.6 && Health > iMaxLife * 0.58)
			{
				heart3.alpha = 1;
				heartH3.alpha = 1;
			}
			else if(Health*0.58 <= iMaxLife && Health > iMaxLife * 0.56)
			{
				heart3.alpha = 0.9f;
				heartH3.alpha = 0.9f;
			}
			else if(Health*0.56 <= iMaxLife && Health > iMaxLife * 0.54)
			{
				heart3.alpha = 0.8f;
				heartH3.alpha = 0.8f;
			}
			else if(Health*0.54 <= iMaxLife && Health > iMaxLife * 0.52)
			{
				heart3.alpha = 0.7f;
				heartH3.alpha = 0.7f;
			}
			else if(Health*0.52 <= iMaxLife && Health > iMaxLife * 0.5)
			{
				heart3.alpha = 0.6f;
				heartH3.alpha = 0.6f;
			}
			else if(Health*0.5 <= iMaxLife && Health > iMaxLife * 0.48)
			{
				heart3.alpha = 0.5f;
				heartH3.alpha = 0.5f;
			}
			else if(Health*0.48 <= iMaxLife && Health > iMaxLife * 0.46)
			{
				heart3.alpha = 0.4f;
				heartH3.alpha = 0.4f;
			}
			else if(Health*0.46 <= iMaxLife && Health > iMaxLife * 0.44)
			{
				heart3.alpha = 0.3f;
				heartH3.alpha = 0.3f;
			}
			else if(Health*0.44 <= iMaxLife && Health > iMaxLife * 0.42)
			{
				heart3.alpha = 0.2f;
				heartH3.alpha = 0.2f;
			}
			else if(Health*0.42 <= iMaxLife && Health > iMaxLife * 0.4)
			{
				heart3.spriteName = "life_boss02";
				heartH3.alpha = 0;
			}
			
			heart4.spriteName = "life_boss02";
			heart5.spriteName = "life_boss02";
		}
		else if(Health <= iMaxLife*0.4 && Health > iMaxLife * 0.2)
		{
			heart1.alpha = 1;
			
			heartH1.alpha = 1;
			
			if(Health <= iMaxLife*0.4 && Health > iMaxLife * 0.38)
			{
				heart2.alpha = 1;
				heartH2.alpha = 1;
			}
			else if(Health*0.38 <= iMaxLife && Health > iMaxLife * 0.36)
			{
				heart2.alpha = 0.9f;
				heartH2.alpha = 0.9f;
			}
			else if(Health*0.36 <= iMaxLife && Health > iMaxLife * 0.34)
			{
				heart2.alpha = 0.8f;
				heartH2.alpha = 0.8f;
			}
			else if(Health*0.34 <= iMaxLife && Health > iMaxLife * 0.32)
			{
				heart2.alpha = 0.7f;
				heartH2.alpha = 0.7f;
			}
			else if(Health*0.32 <= iMaxLife && Health > iMaxLife * 0.3)
			{
				heart2.alpha = 0.6f;
				heartH2.alpha = 0.6f;
			}
			else if(Health*0.3 <= iMaxLife && Health > iMaxLife * 0.28)
			{
				heart2.alpha = 0.5f;
				heartH2.alpha = 0.5f;
			}
			else if(Health*0.28 <= iMaxLife && Health > iMaxLife * 0.26)
			{
				heart2.alpha = 0.4f;
				heartH2.alpha = 0.4f;
			}
			else if(Health*0.26 <= iMaxLife && Health >iMaxLife * 0.24)
			{
				heart2.alpha = 0.3f;
				heartH2.alpha = 0.3f;
			}
			else if(Health*0.24 <= iMaxLife && Health > iMaxLife * 0.22)
			{
				heart2.alpha = 0.2f;
				heartH2.alpha = 0.2f;
			}
			else if(Health*0.22 <= iMaxLife && Health > iMaxLife * 0.2)
			{
				heart2.spriteName = "life_boss02";
				heartH2.alpha = 0;
			}
			
			heart3.spriteName = "life_boss02";
			heart4.spriteName = "life_boss02";
			heart5.spriteName = "life_boss02";
		}
		else
		if(Health <= iMaxLife*0.2 && Health > 0)
		{
			if(Health <= iMaxLife*0.2 && Health > iMaxLife * 0.18)
			{
				heart1.alpha = 1;
				heartH1.alpha = 1;
			}
			else if(Health*0.18 <= iMaxLife && Health > iMaxLife * 0.16)
			{
				heart1.alpha = 0.9f;
				heartH1.alpha = 0.9f;
			}
			else if(Health*0.16 <= iMaxLife && Health > iMaxLife * 0.14)
			{
				heart1.alpha = 0.8f;
				heartH1.alpha = 0.8f;
			}
			else if(Health*0.14 <= iMaxLife && Health > iMaxLife * 0.12)
			{
				heart1.alpha = 0.7f;
				heartH1.alpha = 0.7f;
			}
			else if(Health*0.12 <= iMaxLife && Health > iMaxLife * 0.1)
			{
				heart1.alpha = 0.6f;
				heartH1.alpha = 0.6f;
			}
			else if(Health*0.1 <= iMaxLife && Health > iMaxLife * 0.08)
			{
				heart1.alpha = 0.5f;
				heartH1.alpha = 0.5f;
			}
			else if(Health*0.08 <= iMaxLife && Health > iMaxLife * 0.06)
			{
				heart1.alpha = 0.4f;
				heartH1.alpha = 0.4f;
			}
			else if(Health*0.06 <= iMaxLife && Health > iMaxLife * 0.04)
			{
				heart1.alpha = 0.3f;
				heartH1.alpha = 0.3f;
			}
			else if(Health*0.04 <= iMaxLife && Health > iMaxLife * 0.02)
			{
				heart1.alpha = 0.2f;
				heartH1.alpha = 0.2f;
			}
			else if(Health*0.02 <= iMaxLife && Health >= 0)
			{
				heart1.spriteName = "life_boss02";
				heartH1.alpha = 0;
			}
			
			heart2.spriteName = "life_boss02";
			heart3.spriteName = "life_boss02";
			heart4.spriteName = "life_boss02";
			heart5.spriteName = "life_boss02";
		}
	}
}
