/*
 * Drives a dragon boss fight as a frame-by-frame state machine. Update reads _state and runs that
 * state's step method, and those steps or their coroutines call setState to move on. A main phase
 * chosen from remaining health (MAINSTATE1 to 3) sets _iCurrentAngry, which indexes every
 * per-phase tuning array that setConfig loads from level XML, and it also widens the random attack
 * pool in preStates. After the intro, each round goes PRESTANDBY, STANDBY, OUTGONE, a timed wait,
 * then usually TOPOSITION and an attack, and back to PRESTANDBY. Damage the boss takes updates a
 * five-heart HUD, and heroes are hit by flames, pooled fireballs, wind and a falling slam.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml;
using System.Globalization;

/// <summary>
/// Inherits Health from CCharacter and overrides its damage entry point. Awake runs setConfig
/// before Start, so iMaxLife and the tuning arrays are filled before any state begins.
/// </summary>
public class CEnemyGhoros : CCharacter
{
    /// <summary>
    /// Attack-loop states: setState performs each state's one-time entry setup and Update runs its
    /// per-frame step.
    /// </summary>
    public enum GHOROS_STATE
    {
        STATE_INTRO,
        STATE_PRESTANDBY,
        STATE_STANDBY,
        STATE_OUTGONE,
        STATE_TOPOSITION,
        STATE_TOGONE,
        STATE_FLAMES,
        STATE_FIREBALLS,
        STATE_AIR_ATTACK,
        STATE_FALLING_ATTACK,
        STATE_DEATH,
        STATE_CHANGEPHASE,
        STATE_MAX
    }

    /// <summary>
    /// Fight phases by remaining health; setMainState maps them to _iCurrentAngry 0, 1 and 2, the
    /// index into every per-phase tuning array.
    /// </summary>
    public enum GHOROS_MAINSTATE
    {
		MAINSTATE1,
		MAINSTATE2,
		MAINSTATE3,
        MAX
    }

    /// <summary>
    /// Cast from the index of the perch picked in _SetToPosition, so its first three values follow
    /// the order of positionsLeftTopRight; heroes receive it as the wind status direction.
    /// </summary>
    public enum WIND_DIRECTION
    {
        LEFT_RIGHT,
        UP_DOWN,
        RIGHT_LEFT,
        MAX
    }

    /// <summary>
    /// Intro timeline entry, fired once by _updateIntro when the intro timer passes Time. Because
    /// it is declared inside the class, this name refers to this struct here rather than to
    /// UnityEngine.AnimationEvent. IsExecuted is not serialized, so every loaded instance starts
    /// with all entries unfired.
    /// </summary>
    [System.Serializable]
    public struct AnimationEvent
    {
        public float Time;
        [System.NonSerialized]
        public bool IsExecuted;
        public UnityEngine.Events.UnityEvent Event;
    }

    /// <summary>
    /// Checked in array order each frame; several entries whose Time has passed fire in the same
    /// frame.
    /// </summary>
    public AnimationEvent[] IntroAnimEvents;
    /// <summary>
    /// Next pool slot to launch from; it advances only when a fireball actually launches and wraps
    /// at MAXFIREBALLS.
    /// </summary>
    private int indexFireball = 0;
    /// <summary>
    /// Size of the fireball pool built in Awake; nine bullets cover three full volleys of three
    /// before a slot has to be reused.
    /// </summary>
    private const int MAXFIREBALLS = 9;
    /// <summary>
    /// Chooses how ShakePosition waits for the landing: the legacy Animation clip length when
    /// false, a fixed 2.5 seconds when true.
    /// </summary>
    public bool bAnimController;
    public Transform head;
    /// <summary>
    /// Overwritten in _SetToPosition from the perch index and passed to heroes in ActivateWindFX.
    /// </summary>
    public WIND_DIRECTION windDirection = WIND_DIRECTION.LEFT_RIGHT;
    public GameObject shadowDragon;
    private GameObject _shadowDragon;
    private Vector3 startMarker;
    private Vector3 endMarker;
    Vector3 fallingPosition;
    private float fracJourney;

    public BoxCollider colliderDamage;
    public SphereCollider sphCollider;

    /// <summary>
    /// Perches the boss lands on. _SetToPosition picks one at random, and the one at index 1 makes
    /// the fireball fan spread along x instead of z.
    /// </summary>
    public Transform[] positionsLeftTopRight;
    public Transform basePos1;
    public Transform outgonePos;

    public LightEffect FireLightEffect;
    public GameObject fireFlameGO;
    public GameObject goBullet;
    public ParticleSystem Flamethrower;
    public GameObject FlameThrowerTriggerGO;
    public ParticleSystem GroundImpactFX;
    public ParticleSystem BigGroundImpactFX;
    public ParticleSystem WindFX;

    GameObject _fireFlame;
    GameObject _fireFlameIntro;
	/// <summary>
	/// Pool of premade fireballs, created inactive in Awake and reused instead of instantiating one
	/// per shot.
	/// </summary>
	private GameObject[] _goBullets = new GameObject[MAXFIREBALLS];

    public Transform LookHeadPosition;
    public Transform lookPos;
    private bool _lookToPlayer = false;
    private bool _bPhase2 = false;
    private bool _bPhase3 = false;
    /// <summary>
    /// Health fractions of iMaxLife for entering phases 2 and 3; preMainStates compares against
    /// them every frame.
    /// </summary>
    public float fPhase2Percent = 0.7f;
    public float fPhase3Percent = 0.3f;

    public float timeBehavior1to2;
    public float timeBehavior2to3;

    CGhoros_Flames ghorosFlames;
    CGhoros_Flames ghorosFlamesIntro;

    public Animator animationController;
    private bool _playFirePose = true;
    private float _fwaitForFlapping = 1.5f;

    /// <summary>
    /// Per-phase tuning arrays, three entries each, indexed by _iCurrentAngry. They are
    /// NonSerialized, so inspector values never override what setConfig reads from the XML.
    /// </summary>
    [NonSerialized]
    public float[] timeBetweenFireBalls = new float[3];
    [NonSerialized]
    public int[] damageFlames = new int[3];
    [NonSerialized]
    public int[] damageFireBall = new int[3];
    [NonSerialized]
    public int[] airFallDamage = new int[3];
    [NonSerialized]
    public float[] fVelRangeAttack = new float[3];
    [NonSerialized]
    public float[] timeOutGoing = new float[3];
    [NonSerialized]
    public float[] timeInFireBall = new float[3];
    [NonSerialized]
    public float[] timeInFlames = new float[3];
    [NonSerialized]
    public float[] timeInAirAttack = new float[3];
    public float fFireBallSeparation = 7.5f;

    private float _timeInFireBall = 0;
    private float _timeInFlames = 0;
    private float _timeInAirAttack = 0;
    private bool _bFallJump;

    /// <summary>
    /// Extra life per additional player, as a fraction of the base life from the XML.
    /// </summary>
    private const float LifeMultiplierByNumberOfPlayers = 0.25f;
    /// <summary>
    /// One-shot flags set in setState and cleared by the per-frame step after it runs once, so the
    /// step does not repeat while the state is held.
    /// </summary>
    private bool _bSetToPosition = false;
    private bool _bSetPreStandBy = false;
    private bool _bSetOutGone = false;
    private float _animationSpeed;

    // Send Event Hero Receive Damage
    public CEventHeroReceiveDamage hEventHeroReceiveDamage;
    private GameObject cam;

    public int iMaxLife;

    private bool _bPause = false;

    private float _fWaitTime;
    private float _fWaitTime_FB;

    /// <summary>
    /// Stage counter for staged states; setState zeroes it on every transition, and _updateDeath is
    /// the only reader.
    /// </summary>
    private int _iStatePhase;
    string _sCurrentAnimation = null;
    /// <summary>
    /// Current phase index 0 to 2, set in setMainState.
    /// </summary>
    private int _iCurrentAngry;
    private GameObject _goTarget = null;
    
    [SerializeField]
    private GHOROS_STATE _state;
    private GHOROS_STATE _nextState;
    [SerializeField]
    private GHOROS_MAINSTATE _mainState;

    private CLevelManager _hLevelManager;
    private CHeroManager _hHeroManager;
    private CEventManager _hEventManager;
    private CInputManager _hInputManager;
    private Animation _animation;
    private CHud _hHud;
    private CHero[] _hHeroes;
    private Renderer _currentRenderer;
    private CProfile _hProfile;
	
	/// <summary>
	/// The boss ignores status effects: adding one does nothing, and the check below always reports
	/// none.
	/// </summary>
	public override void addStatusEffect(int HeroIndex, CStatusEfectManager.STATUS_EFFECT statusEffect, float fTime)
	{
	}
	public override bool isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT statusEffect)
	{
		return false;
	}

    /// <summary>
    /// Caches managers and HUD lookups, registers with the level manager and subscribes to its
    /// state changes. It needs a child named CH_Ghoros_Wii and scene objects named Profile and Hud,
    /// and a missing one throws here.
    /// </summary>
    private void Awake()
    {
        // All AudioSources on the object. The last one is kept for looping clips and the rest
        // rotate for one-shots.
        bossAudioSource = GetComponents<AudioSource>();

        _currentRenderer = transform.FindChild("CH_Ghoros_Wii").GetComponent<Renderer>();

        _hInputManager = CGameManager.instanceInputManager();
        _hLevelManager = CGameManager.instanceLevelManager();
        _hLevelManager.addGhoros(this);
        _hHeroManager = CGameManager.instanceHeroManager();
        _hEventManager = CGameManager.instanceEventManager();

        // Unsubscribed in OnDestroy, so the level manager does not keep calling a destroyed boss.
        _hLevelManager.LevelStateChanged += LevelStateChanged;


        cam = GameObject.FindGameObjectWithTag("MainCamera");
        _iCurrentAngry = 0;
        _animation = GetComponent<Animation>();
        _hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
        _hHud = GameObject.Find("Hud").GetComponent<CHud>();

        animationController = GetComponent<Animator>();

        // Spawns MAXFIREBALLS bullets at the boss position, hands each the profile and disables
        // it; _updateFireBalls later repositions and enables them.
        for (int a = 0; a < _goBullets.Length; a++)
        {
            _goBullets[a] = (GameObject)Instantiate(goBullet, transform.position, Quaternion.Euler (Vector3.zero));
            _goBullets[a].GetComponent<CEnemyBullet>().Profile = _hProfile;
            _goBullets[a].SetActive(false);
        }

        // Loads life and phase tuning now, so Health is set before Start builds the HUD and enters
        // the intro.
        setConfig();
    }
	
    private void OnDestroy()
    {
        _hLevelManager.LevelStateChanged -= LevelStateChanged;
    }
	
    /// <summary>
    /// Runs after every Awake, so the level manager and heroes exist. It picks the first target,
    /// copies the hero list, builds the boss HUD and starts the intro.
    /// </summary>
    private void Start()
    {
        playDelayedSound = true;
        _goTarget = _hLevelManager.getTarget(true, false, transform.position);
        _hHeroes = new CHero[_hHeroManager.getNumPlayers()];

        for (int a = 0; a < _hHeroes.Length; a++)
            _hHeroes[a] = _hHeroManager.getHero(a);

        setGhorosHud();

        // Starts the wings loop and the Intro animation; from then on _updateIntro advances
        // through IntroAnimEvents.
        setState(GHOROS_STATE.STATE_INTRO);

        FlameThrowerTriggerGO.SetActive(false);

        // Baseline shader brightness, read once; the hit flash doubles it and then restores it.
        OriginalMaterialIntensity = _currentRenderer.material.GetFloat("_Intensity");
    }

    /// <summary>
    /// Only pause and resume are handled; other level states are ignored.
    /// </summary>
    private void LevelStateChanged(CLevelManager.STATES State)
    {
        switch (State)
        {
                
            case CLevelManager.STATES.STATE_PAUSE:
                pauseBoss();
                break;
            case CLevelManager.STATES.STATE_RESUME:
                resumeBoss();
                break;

        }
    }

    /// <summary>
    /// Sets the flag that makes Update return early, stops the animator and pauses the current
    /// flame attack. The animator speed saved here is what resumeBoss restores, so each call is
    /// expected to be matched by one resumeBoss.
    /// </summary>
    public void pauseBoss()
    {
        _bPause = true;
        Debug.Log("Ghoros en pausa" + _bPause);
        _animationSpeed = animationController.speed;
        animationController.speed = 0f;

        if (ghorosFlames != null) {
            ghorosFlames.PauseFlames ();
        }
    }

    /// <summary>
    /// Undoes pauseBoss: clears the flag, restores the saved animator speed and resumes the current
    /// flame attack.
    /// </summary>
    public void resumeBoss()
    {
        _bPause = false;
        Debug.Log("Ghoros activo");
        animationController.speed = _animationSpeed;

        if (ghorosFlames != null) {
            ghorosFlames.ResumeFlames ();
        }
    }

    /// <summary>
    /// Filled in Awake. CurrentAudioSource starts at -1, so the first one-shot uses source 0.
    /// </summary>
    private AudioSource[] bossAudioSource;
    private int CurrentAudioSource = -1;

    public AudioClip flamesAudio;
    public AudioClip fireballAudio;
    public AudioClip wingsAudio;
    public AudioClip PhaseAudio1;
    public AudioClip DeadAudio;
    public AudioClip StrongImpactAudio;
    public AudioClip LightImpactAudio;

    /// <summary>
    /// Plays a clip scaled by the profile sound volume. Looping clips always use the last source,
    /// which is where StopLoopingSoundClip looks for them, and one-shots cycle through the others.
    /// With three sources the one-shot index goes 0, 1, 0, 1, because it resets once it reaches
    /// Length - 1. With a single source both kinds share it.
    /// </summary>
    private void PlaySoundClip(AudioClip clip, float volume, bool loop = false)
    {
        int source;
        if (loop)
        {
            source = bossAudioSource.Length - 1;
        }
        else
        {
            CurrentAudioSource++;
            if (CurrentAudioSource >= bossAudioSource.Length - 1)
                CurrentAudioSource = 0;

            source = CurrentAudioSource;
        }

        bossAudioSource[source].clip = clip;
        bossAudioSource[source].volume = _hProfile.getSoundVol() * volume;
        bossAudioSource[source].loop = loop;
        bossAudioSource[source].Play();
    }

    /// <summary>
    /// Plays the wing clip once on source 0 without advancing the rotation, so it can replace a
    /// one-shot started there.
    /// </summary>
    public void playComeOffSound(float volume)
    {
        bossAudioSource[0].clip = wingsAudio;
        bossAudioSource[0].volume = _hProfile.getSoundVol() * volume;
        bossAudioSource[0].loop = false;
        bossAudioSource[0].Play();
    }

    /// <summary>
    /// Stops only the looping source; one-shots keep playing.
    /// </summary>
    private void StopLoopingSoundClip()
    {
        if (bossAudioSource[bossAudioSource.Length - 1].isPlaying)
            bossAudioSource[bossAudioSource.Length - 1].Stop();
            
    }

    /// <summary>
    /// Checks remaining health every frame and requests a phase change when a threshold is crossed.
    /// Example: with iMaxLife 1000 and the default fractions, health below 700 but at least 300
    /// means phase 2, and below 300 but above 0 means phase 3. setMainState refuses changes during
    /// OUTGONE, PRESTANDBY and STANDBY, so the request repeats on later frames until the state
    /// permits it.
    /// </summary>
    private void preMainStates()
    {
		if (Health < fPhase2Percent * iMaxLife && Health >= fPhase3Percent * iMaxLife && _mainState != GHOROS_MAINSTATE.MAINSTATE2) {
			setMainState(GHOROS_MAINSTATE.MAINSTATE2);
		} else if (Health < fPhase3Percent * iMaxLife && Health > 0 && _mainState != GHOROS_MAINSTATE.MAINSTATE3) {
			setMainState(GHOROS_MAINSTATE.MAINSTATE3);
            // Starts the phase-3 transition once even when setMainState declined the switch;
            // _bPhase3 then blocks a second run from either path.
            if (!_bPhase3)
            {
                setState(GHOROS_STATE.STATE_CHANGEPHASE);
                _bPhase3 = true;
            }
		} 
    }

    /// <summary>
    /// Picks the next attack for the current phase with an integer Random.Range, whose upper bound
    /// is exclusive. Phase 1 chooses fireballs or flames evenly. Phase 2 gives flames and fireballs
    /// 1 in 4 each and the air attack 2 in 4. Phase 3 gives flames and fireballs 1 in 7 each, air 2
    /// in 7 and the falling attack 3 in 7.
    /// </summary>
    private void preStates()
    {
        switch (_mainState)
        {
			case GHOROS_MAINSTATE.MAINSTATE1:
			{
				int rnd = UnityEngine.Random.Range (1, 3);
                Debug.Log("random " + rnd);
				switch (rnd) {
				case 1:
					preSetState (GHOROS_STATE.STATE_FIREBALLS);
					break;
				case 2:
					preSetState (GHOROS_STATE.STATE_FLAMES);
					break;
				}
			}
            break;
			case GHOROS_MAINSTATE.MAINSTATE2:
			{
				int rnd = UnityEngine.Random.Range (1, 5);
                Debug.Log("MainState " + _mainState + " rnd " + rnd);
				switch (rnd) {
				case 1:
					preSetState (GHOROS_STATE.STATE_FLAMES);
					break;
				case 2:
					preSetState (GHOROS_STATE.STATE_FIREBALLS);
					break;
				case 3:
				case 4:
					preSetState (GHOROS_STATE.STATE_AIR_ATTACK);
					break;
				}
			}
            break;
			case GHOROS_MAINSTATE.MAINSTATE3:
			{
				int rnd = UnityEngine.Random.Range (1, 8);
                Debug.Log("MainState " + _mainState + " rnd " + rnd);
				switch (rnd) {
				case 1:
					preSetState (GHOROS_STATE.STATE_FLAMES);
					break;
				case 2:
					preSetState (GHOROS_STATE.STATE_FIREBALLS);
					break;
				case 3:
				case 4:
					preSetState (GHOROS_STATE.STATE_AIR_ATTACK);
					break;
				case 5:
				case 6:
				case 7:
					// Entered directly rather than through preSetState, because the falling attack
					// places the boss itself instead of landing on a perch.
					setState (GHOROS_STATE.STATE_FALLING_ATTACK);
					break;
				}
			}
            break;
        }
    }

    /// <summary>
    /// Counts _fWaitTime down every unpaused frame; _updateDeath uses it as its delay.
    /// </summary>
    private void timers()
    {
        _fWaitTime -= Time.deltaTime;
    }

    private float OriginalMaterialIntensity = 0.0f;

    /// <summary>
    /// The phase check runs before dispatch, so a crossed threshold switches state before the old
    /// state's step would run this frame.
    /// </summary>
    private void Update()
    {
        if (_bPause)
        {
            return;
        }

        timers();

           preMainStates();

            switch (_state)
            {
                case GHOROS_STATE.STATE_INTRO:
                    if (!_bPause)
                        _updateIntro();
                break;

                case GHOROS_STATE.STATE_PRESTANDBY:
                    if (!_bPause && _bSetPreStandBy)
                        _SetPreStandby();
                    break;

                // STANDBY lasts one frame: its entry setup retargets, and then it moves straight
                // to OUTGONE.
                case GHOROS_STATE.STATE_STANDBY:
                    if (!_bPause)
		                setState(GHOROS_STATE.STATE_OUTGONE);
                    break;

                case GHOROS_STATE.STATE_FIREBALLS:
                    if (!_bPause)
                        _updateFireBalls();
                    break;

                case GHOROS_STATE.STATE_FLAMES:
                    if (!_bPause)
		                _updateFlames();
                    break;

                case GHOROS_STATE.STATE_AIR_ATTACK:
                    if (!_bPause)
                        _updateAirAttack();
                    break;

                case GHOROS_STATE.STATE_FALLING_ATTACK:
                    if (!_bPause)
                        _updateFallingAttack();
                    break;

                case GHOROS_STATE.STATE_DEATH:
                    if (!_bPause)
                        _updateDeath();
                    break;

                case GHOROS_STATE.STATE_TOPOSITION:
                    if (!_bPause && _bSetToPosition)
		                _SetToPosition();
                    break;

                case GHOROS_STATE.STATE_CHANGEPHASE:
                    if (!_bPause)
		                _updateChangePhase();
                    break;

                // Starts the off-stage wait once per entry; clearing the flag keeps a new
                // coroutine from starting every frame.
                case GHOROS_STATE.STATE_OUTGONE:
                    if (!_bPause && _bSetOutGone)
                    {
                        StartCoroutine(endOutGone(timeOutGoing[_iCurrentAngry]));
                        _bSetOutGone = false;
                    }
                    break;

            }
    }

    /// <summary>
    /// Queues an attack: the boss first flies to a perch (TOPOSITION), and ShakePosition enters the
    /// queued state after landing.
    /// </summary>
    public void preSetState(GHOROS_STATE state)
    {
	    _nextState = state;
	    setState(GHOROS_STATE.STATE_TOPOSITION);
    }

    /// <summary>
    /// Switches state and runs its entry setup immediately, before the next Update step, and always
    /// zeroes _iStatePhase. Several entries fetch a fresh target from the level manager so the
    /// attack aims at the current one.
    /// </summary>
    public void setState(GHOROS_STATE state)
    {
        _iStatePhase = 0;

        _state = state;
        switch (state)
        {
            case GHOROS_STATE.STATE_INTRO:
                    PlaySoundClip(wingsAudio, 1f, true);

                _lookToPlayer = false;
                _playAnimation("Intro");
                break;
            case GHOROS_STATE.STATE_FLAMES:
                _lookToPlayer = false;
                // Removes the previous flame wave object before _updateFlames spawns another.
                if (_fireFlame!=null)
                    Destroy(_fireFlame.gameObject);
                StartCoroutine(fireAnim());

                // Restarts the flame timeline from zero.
                FlamesPhase = 0;
                FlamesTimer = 0f;

                _timeInFlames = timeInFlames[_iCurrentAngry];
                _goTarget = _hLevelManager.getTarget(true, false, transform.position);
                colliderDamage.enabled = true;
                break;
            case GHOROS_STATE.STATE_FIREBALLS:
                // The landing impact plays half a second after entry and also ends the looping
                // wing sound started in TOPOSITION.
                StartCoroutine(ImpactGround(0.5f));
                // The first volley waits 2.5 seconds while the fire pose plays; later volleys use
                // the phase's timeBetweenFireBalls.
                _fWaitTime_FB = 2.5f;
                _playFirePose = true;

                _timeInFireBall = timeInFireBall[_iCurrentAngry];
                _goTarget = _hLevelManager.getTarget(true, false, transform.position);
                colliderDamage.enabled = true;
            break;

            case GHOROS_STATE.STATE_PRESTANDBY:
                _bSetPreStandBy = true;
                break;

            case GHOROS_STATE.STATE_STANDBY:
                _goTarget = _hLevelManager.getTarget(true, false, transform.position);
                break;
            case GHOROS_STATE.STATE_TOPOSITION:
                    PlaySoundClip(wingsAudio, 1f, true);

                _goTarget = _hLevelManager.getTarget(true, false, transform.position);
                _bSetToPosition = true;
                break;

            // Stops a running flamethrower, re-arms delayed sounds and sets the flag Update uses
            // to start the off-stage wait.
            case GHOROS_STATE.STATE_OUTGONE:
                    if (Flamethrower.isPlaying)
                    {
                        FlameThrowerTriggerGO.SetActive(false);
                        Flamethrower.Stop();
                    }
                    playDelayedSound = true;
                    _bSetOutGone = true;
                break;
            // Arms ActivateWindFX for one use and starts the 1.5-second pose that comes before the
            // flapping cycle.
            case GHOROS_STATE.STATE_AIR_ATTACK:
                StartCoroutine(ImpactGround(0.5f));
                _lookToPlayer = false;
                _fwaitForFlapping = 1.5f;
                _goTarget = _hLevelManager.getTarget(true, false, transform.position);
                _timeInAirAttack = timeInAirAttack[_iCurrentAngry];
                _bActivateWindFX = true;
                _playAnimation("FlappingPose", 0.6f);
                colliderDamage.enabled = true;
                break;
            // Teleports the boss to outgonePos and places the shadow on the ground under the
            // target; one shadow instance is created and then reused across attacks.
            case GHOROS_STATE.STATE_FALLING_ATTACK:
                _bFallJump = false;
                // Uses _goTarget as already set rather than a fresh lookup, so the slam heads for
                // where that target stands at entry.
                endMarker = _goTarget.transform.position;
                fracJourney = 0f;
                transform.position = outgonePos.position;
                startMarker = outgonePos.position;
                fallingPosition = new Vector3(endMarker.x, 0.1f, endMarker.z);
                    if (_shadowDragon == null)
                        _shadowDragon = (GameObject)Instantiate(shadowDragon, fallingPosition, shadowDragon.transform.rotation);
                    else
                    {
                        _shadowDragon.transform.position = fallingPosition;
                        _shadowDragon.SetActive(true);
                    }
                break;
            case GHOROS_STATE.STATE_CHANGEPHASE:
				
                // Clears flame and wind effects and removes the wind status from every hero before
                // the phase animation.
                StopParticleSystems();

                for (int i = 0; i < _hHeroes.Length; i++)
                    _hHeroes[i].DeactivateStatusEffectWindDragon();

                    playDelayedSound = true;
                _lookToPlayer = false;
                iChgPhaseCases = 0;
                fChgPhaseTimer = 0f;
                _playAnimation("Phase", 0.3f);
                break;
				
			case GHOROS_STATE.STATE_DEATH:
                    // Cancels pending coroutines so a queued state change (ShakePosition,
                    // toStandBy, endOutGone) cannot pull the boss out of death.
                    StopAllCoroutines();
                    // Add Achievement
                    Achievements.UnlockKillGhorosAchievement();

                    playDelayedSound = true;
                    StopParticleSystems();
				break;
        }
    }

    /// <summary>
    /// Armed by setState for AIR_ATTACK and cleared on first use, so wind applies once per air
    /// attack however often ActivateWindFX is called.
    /// </summary>
    private bool _bActivateWindFX = false;
    /// <summary>
    /// Starts the wind particles and gives each hero the wind status in the perch's direction for
    /// the phase's full air-attack time.
    /// </summary>
    public void ActivateWindFX()
    {
        if (_bActivateWindFX)
        {
            WindFX.Play();
            for (int i = 0; i < _hHeroes.Length; i++)
                _hHeroes[i].addStatusEffectWindDragon(windDirection, timeInAirAttack[_iCurrentAngry]);
            _bActivateWindFX = false;
        }
    }

    /// <summary>
    /// Stops the wind only after activation has consumed the flag, so a call made before
    /// ActivateWindFX in the same attack does nothing.
    /// </summary>
    public void DeactivateWindFX()
    {
        if (!_bActivateWindFX && WindFX.isPlaying)
            WindFX.Stop();
    }
    /// <summary>
    /// Resets brightness, starts the flash and the heart blink, then applies the damage. It returns
    /// true only for the hit that brings health to zero or below.
    /// </summary>
    public override bool CauseDamage(int Damage, MonoBehaviour Source)
    {
        //PARA QUE SE PONGA BLANCO
        _currentRenderer.material.SetFloat("_Intensity", OriginalMaterialIntensity);
        Material[] materials = _currentRenderer.materials;
        materials[0].SetFloat("_Intensity", OriginalMaterialIntensity);
        _currentRenderer.materials = materials;

        // damager and blinkLifeGhoros run side by side, both in 0.1-second steps.
        StartCoroutine(damager());

        StartCoroutine(blinkLifeGhoros());

        return addLife(-Damage);
    }

     //PARA QUE SE PONGA BLANCO
    public IEnumerator damager()
    {
        // Waits 0.1 seconds, sets the shader intensity to double the baseline for 0.1 seconds,
        // then restores the baseline on both the renderer material and materials[0].
        yield return new WaitForSeconds(0.1f);
        _currentRenderer.material.SetFloat("_Intensity", OriginalMaterialIntensity * 2.0f);
        Material[] materials = _currentRenderer.materials;
        materials[0].SetFloat("_Intensity", OriginalMaterialIntensity * 2.0f);
        _currentRenderer.materials = materials;

        yield return new WaitForSeconds(0.1f);
        _currentRenderer.material.SetFloat("_Intensity", OriginalMaterialIntensity);
        materials = _currentRenderer.materials;
        materials[0].SetFloat("_Intensity", OriginalMaterialIntensity);
        _currentRenderer.materials = materials;

    }

    /// <summary>
    /// After 0.1 seconds, swaps the face and the hearts still shown for their hit versions for 0.1
    /// seconds. The count follows 20-percent bands of iMaxLife: above 80 percent flashes five
    /// hearts, 60 to 80 four, and so on down to one heart at or below 20 percent. Example: iMaxLife
    /// 1000 and Health 550 flashes three. At zero or below nothing flashes.
    /// </summary>
    public IEnumerator blinkLifeGhoros()
    {
        yield return new WaitForSeconds(0.1f);
        if (Health > iMaxLife*0.8)
        {
            goGhorosFace.SetActive(false);
            goLife1.SetActive(false);
            goLife2.SetActive(false);
            goLife3.SetActive(false);
            goLife4.SetActive(false);
            goLife5.SetActive(false);

            goGhorosHitFace.SetActive(true);
            goLifeHit1.SetActive(true);
            goLifeHit2.SetActive(true);
            goLifeHit3.SetActive(true);
            goLifeHit4.SetActive(true);
            goLifeHit5.SetActive(true);

            yield return new WaitForSeconds(0.1f);

            goGhorosFace.SetActive(true);
            goLife1.SetActive(true);
            goLife2.SetActive(true);
            goLife3.SetActive(true);
            goLife4.SetActive(true);
            goLife5.SetActive(true);

            goGhorosHitFace.SetActive(false);
            goLifeHit1.SetActive(false);
            goLifeHit2.SetActive(false);
            goLifeHit3.SetActive(false);
            goLifeHit4.SetActive(false);
            goLifeHit5.SetActive(false);

            

        }
        else if (Health <= iMaxLife*0.8f && Health > iMaxLife * 0.6f)
        {
            goGhorosFace.SetActive(false);
            goLife1.SetActive(false);
            goLife2.SetActive(false);
            goLife3.SetActive(false);
            goLife4.SetActive(false);

            goGhorosHitFace.SetActive(true);
            goLifeHit1.SetActive(true);
            goLifeHit2.SetActive(true);
            goLifeHit3.SetActive(true);
            goLifeHit4.SetActive(true);

            yield return new WaitForSeconds(0.1f);

            goGhorosFace.SetActive(true);
            goLife1.SetActive(true);
            goLife2.SetActive(true);
            goLife3.SetActive(true);
            goLife4.SetActive(true);

            goGhorosHitFace.SetActive(false);
            goLifeHit1.SetActive(false);
            goLifeHit2.SetActive(false);
            goLifeHit3.SetActive(false);
            goLifeHit4.SetActive(false);
        }
        else if (Health <= iMaxLife*0.6f && Health > iMaxLife * 0.4f)
        {
            goGhorosFace.SetActive(false);
            goLife1.SetActive(false);
            goLife2.SetActive(false);
            goLife3.SetActive(false);

            goGhorosHitFace.SetActive(true);
            goLifeHit1.SetActive(true);
            goLifeHit2.SetActive(true);
            goLifeHit3.SetActive(true);

            yield return new WaitForSeconds(0.1f);

            goGhorosFace.SetActive(true);
            goLife1.SetActive(true);
            goLife2.SetActive(true);
            goLife3.SetActive(true);

            goGhorosHitFace.SetActive(false);
            goLifeHit1.SetActive(false);
            goLifeHit2.SetActive(false);
            goLifeHit3.SetActive(false);
            
        }
        else if (Health <= iMaxLife*0.4f && Health > iMaxLife * 0.2f)
        {
            goGhorosFace.SetActive(false);
            goLife1.SetActive(false);
            goLife2.SetActive(false);

            goGhorosHitFace.SetActive(true);
            goLifeHit1.SetActive(true);
            goLifeHit2.SetActive(true);

            yield return new WaitForSeconds(0.1f);

            goGhorosFace.SetActive(true);
            goLife1.SetActive(true);
            goLife2.SetActive(true);

            goGhorosHitFace.SetActive(false);
            goLifeHit1.SetActive(false);
            goLifeHit2.SetActive(false);
            
        }
        else if (Health <= iMaxLife * 0.2f && Health > iMaxLife*0)
        {
            goGhorosFace.SetActive(false);
            goLife1.SetActive(false);

            goGhorosHitFace.SetActive(true);
            goLifeHit1.SetActive(true);

            yield return new WaitForSeconds(0.1f);

            goGhorosFace.SetActive(true);
            goLife1.SetActive(true);

            goGhorosHitFace.SetActive(false);
            goLifeHit1.SetActive(false);

            
        }


    }

    /// <summary>
    /// Adds iLife (negative for damage) and refreshes the HUD. Once health is at or below zero,
    /// further calls do nothing and return false, so death is entered only once. It returns true
    /// exactly when this call takes health to zero or below.
    /// </summary>
    public bool addLife(int iLife)
    {
        
        if (Health <= 0)
        {
            return false;
        }

        Health += iLife;
        showGhorosLife();
        if (Health <= 0)
        {
            setState(GHOROS_STATE.STATE_DEATH);
            return true;
        }
       
        return false;
    }
    /// <summary>
    /// After the delay, ends the looping wing sound and plays the ground impact particles and a
    /// strong impact sound.
    /// </summary>
    IEnumerator ImpactGround(float Delay)
    {
        if (Delay > 0.0f)
            yield return new WaitForSeconds(Delay);

        StopLoopingSoundClip();
        GroundImpactFX.Play();
        PlaySoundClip(StrongImpactAudio, 1f);
    }

    /// <summary>
    /// Waits for the landing to finish, shakes the camera and then enters the attack queued by
    /// preSetState.
    /// </summary>
    IEnumerator ShakePosition()
    {
        if (!bAnimController)
            yield return new WaitForSeconds(_animation["Intro"].length);
        else
            yield return new WaitForSeconds(2.5f);


        iTween.ShakeRotation(cam,iTween.Hash ("x",1.5f,"y",1.5f,"time",2f));
        setState(_nextState);
    }

    /// <summary>
    /// The half-second gap from PRESTANDBY to STANDBY, started by _SetPreStandby.
    /// </summary>
    IEnumerator toStandBy(float time)
    {
        yield return new WaitForSeconds(time);

        setState(GHOROS_STATE.STATE_STANDBY);
    }

    /// <summary>
    /// Off-stage wait whose length depends on the phase; after it, preStates chooses the next
    /// attack.
    /// </summary>
    IEnumerator endOutGone(float time)
    {
		yield return new WaitForSeconds(time);
        preStates();
    }

    /// <summary>
    /// Timeline for the phase-change sequence, reset in setState.
    /// </summary>
    int iChgPhaseCases = 0;
    float fChgPhaseTimer = 0.0f;
     /// <summary>
     /// Advances one stage per frame by elapsed time. At 0.6 seconds the phase sound plays, at 2.25
     /// the flamethrower and its trigger object start, and at 3.5 both stop and the boss goes to
     /// PRESTANDBY. Stages that only act take one frame each.
     /// </summary>
     private void _updateChangePhase()
     {
        fChgPhaseTimer += Time.deltaTime;
        Debug.Log("iChgPhaseCases: " + iChgPhaseCases);
        switch (iChgPhaseCases)
        {
            case 0:
                if (fChgPhaseTimer >= 0.6f)
                    iChgPhaseCases++;
                break;
            case 1:
                            PlaySoundClip(PhaseAudio1, 1f);
                iChgPhaseCases++;
                break;
            case 2:
                if (fChgPhaseTimer >= 2.25f)
                    iChgPhaseCases++;
                break;
            case 3:
                Flamethrower.Play();
                FlameThrowerTriggerGO.SetActive(true);
                iChgPhaseCases++;
                break;
            case 4:
                if (fChgPhaseTimer >= 3.5f)
                    iChgPhaseCases++;
                break;
            case 5:
                Flamethrower.Stop();
                FlameThrowerTriggerGO.SetActive(false);
                
                setState(GHOROS_STATE.STATE_PRESTANDBY);
                iChgPhaseCases++;
                break;
        }

        
     }

    /// <summary>
    /// Never reset, so the intro timeline runs once per instance.
    /// </summary>
    float IntroTimer = 0.0f;
    /// <summary>
    /// Fires each IntroAnimEvents entry whose time has passed, marking it before invoking it so it
    /// never fires twice.
    /// </summary>
    private void _updateIntro()
    {
        IntroTimer += Time.deltaTime;

        for (int i = 0; i < IntroAnimEvents.Length; i++)
        {
            if (!IntroAnimEvents[i].IsExecuted && IntroTimer > IntroAnimEvents[i].Time)
            {
                IntroAnimEvents[i].IsExecuted = true;
                IntroAnimEvents[i].Event.Invoke();
            }
        }
    }

    /// <summary>
    /// Pauses hero shields, shows the heroes, starts FireAttack unless it is already set, and locks
    /// player 0's joysticks and level blocking until IntroStartGame.
    /// </summary>
    public void IntroInitialize()
    {
        for (int i = 0; i < _hHeroes.Length; i++)
        {
            _hHeroes[i].pauseHeroShield(true);
            _hHeroes[i].setActiveHero(true);
            _hHeroes[i].setHeroRender(true);
        }

        if (!animationController.GetBool("FireAttack"))
            _playAnimation("FireAttack", 0.2f);

        _hInputManager.getPlayerController(0).setActiveLeftJoystick(false);
        _hInputManager.getPlayerController(0).setActiveRightJoystick(false);
        _hLevelManager.setBlockedAll(true, true, true, true);
    }

    /// <summary>
    /// Public argument-free intro hooks like this one can serve as IntroAnimEvents targets.
    /// </summary>
    public void IntroImpactLanding()
    {
        StartCoroutine(ImpactGround(0.0f));
    }

    public void IntroStartFlamethrower()
    {
        PlaySoundClip(flamesAudio, 1f);
        Flamethrower.Play();
    }

    /// <summary>
    /// Spawns the intro flame wave one unit above the boss, using the same setup call as the
    /// attack, then starts the HUD's ReadyGo.
    /// </summary>
    public void IntroStartFlameWave()
    {
        _fireFlameIntro = (GameObject)Instantiate(fireFlameGO,
            new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z),
            transform.rotation);

        ghorosFlamesIntro = _fireFlameIntro.GetComponent<CGhoros_Flames>();
        if (ghorosFlamesIntro != null)
        {
            ghorosFlamesIntro.setUpAttack(this, 2f, 1f);
        }

        // The coroutine runs on this boss, so it stops if this component stops its coroutines.
        StartCoroutine(_hHud.ReadyGo());
    }

    public void IntroStopFlamethrower()
    {
        Flamethrower.Stop();
    }

    /// <summary>
    /// Ends the intro: restores input and level blocking, resumes shields, sets the level to play
    /// and enters phase 1, which leaves INTRO for PRESTANDBY.
    /// </summary>
    public void IntroStartGame()
    {
        _hInputManager.getPlayerController(0).setActiveLeftJoystick(true);
        _hInputManager.getPlayerController(0).setActiveRightJoystick(true);
        _hLevelManager.setBlockedAll(false, false, false, false);
        for (int i = 0; i < _hHeroes.Length; i++)
            _hHeroes[i].pauseHeroShield(false);

        _hLevelManager.setState(CLevelManager.STATES.STATE_GAME);
        setMainState(GHOROS_MAINSTATE.MAINSTATE1);
    }

    /// <summary>
    /// Stops the flamethrower, its trigger object and the wind particles together.
    /// </summary>
    private void StopParticleSystems()
    {
        Flamethrower.Stop();
        FlameThrowerTriggerGO.SetActive(false);
        WindFX.Stop();
    }

    /// <summary>
    /// Gated by _fWaitTime, which timers lowers each frame. Stage 0 runs on the first negative
    /// value: death animation, level cleanup and level completion. Stage 1 plays the death sound
    /// once, then sets a 10-second wait, so it runs again every ten seconds without sound.
    /// </summary>
    private void _updateDeath()
    {
        if (_fWaitTime < 0)
        {
            switch (_iStatePhase)
            {
                case 0:
                    _iStatePhase++;
                    _playAnimation("DeathGrip", 0.5f);
                    _hLevelManager.dissapearAndKillAll();
                    _hLevelManager.setState(CLevelManager.STATES.STATE_COMPLETE_LEVEL);
                break;
                case 1:
                            if (playDelayedSound)
                            {
                                PlaySoundClip(DeadAudio, 1f);
                                playDelayedSound = false;
                            }

                    _fWaitTime = 10;
                    break;
            }
        }
    }

    /// <summary>
    /// Commits a phase and its angry index, then starts either the change-phase sequence the first
    /// time that phase is entered or a normal PRESTANDBY round. While the boss is off-stage
    /// (OUTGONE, PRESTANDBY, STANDBY) the call is ignored entirely, so _mainState keeps its old
    /// value and preMainStates asks again later.
    /// </summary>
    public void setMainState(GHOROS_MAINSTATE mainState)
    {
        if (_state != GHOROS_STATE.STATE_OUTGONE &&
            _state != GHOROS_STATE.STATE_PRESTANDBY &&
            _state != GHOROS_STATE.STATE_STANDBY)
        {
            _mainState = mainState;
            switch (mainState)
            {
                case GHOROS_MAINSTATE.MAINSTATE1:
                    _iCurrentAngry = 0;
                    setState(GHOROS_STATE.STATE_PRESTANDBY);
                    break;
                case GHOROS_MAINSTATE.MAINSTATE2:
                    _iCurrentAngry = 1;
                    if (!_bPhase2)
                    {
                        setState(GHOROS_STATE.STATE_CHANGEPHASE);
                        _bPhase2 = true;
                    }
                    else
                        setState(GHOROS_STATE.STATE_PRESTANDBY);
                    break;
                case GHOROS_MAINSTATE.MAINSTATE3:
                    _iCurrentAngry = 2;
                    if (!_bPhase3)
                    {
                        setState(GHOROS_STATE.STATE_CHANGEPHASE);
                        _bPhase3 = true;
                    }
                    else
                        setState(GHOROS_STATE.STATE_PRESTANDBY);
                    break;
            }
        }
    }

    /// <summary>
    /// Drives the Animator through one bool per clip: clears the previously set bool and
    /// FlappingCycle, then sets the new one.
    /// </summary>
    private void _playAnimation(string anim, float speed = 1, bool loop = false, float fAnimationTime = 0)
    {
        if (_sCurrentAnimation != null)
             animationController.SetBool(_sCurrentAnimation,false);
        animationController.SetBool("FlappingCycle", false);
        animationController.SetBool(anim,true);
        _sCurrentAnimation = anim;
    }

    /// <summary>
    /// Lands on a random perch: sets the landing animation, copies the perch transform, takes the
    /// wind direction from its index, enables the sphere collider and lets ShakePosition start the
    /// queued attack.
    /// </summary>
    private void _SetToPosition()
    {
        _playAnimation("Intro");

        // The upper bound is exclusive, so every perch index can come out.
        int rnd = UnityEngine.Random.Range(0, positionsLeftTopRight.Length);
        basePos1 = positionsLeftTopRight[rnd];
        windDirection = (WIND_DIRECTION)rnd;

        transform.rotation = basePos1.rotation;
        transform.position = basePos1.position;
        sphCollider.enabled = true;
        StartCoroutine(ShakePosition()); 

        _bSetToPosition = false;
    }

    /// <summary>
    /// Plays ComeOff, disables both colliders and moves to STANDBY after half a second.
    /// </summary>
    private void _SetPreStandby()
    {
        _playAnimation("ComeOff", 0.0001f);
        colliderDamage.enabled = false;
        sphCollider.enabled = false;
        StartCoroutine(toStandBy(0.5f));
        _bSetPreStandBy = false;
    }

    /// <summary>
    /// Runs two clocks. After 1.5 seconds it switches from FlappingPose to FlappingCycle and starts
    /// the wing loop once; when the phase's air time runs out it returns to PRESTANDBY and stops
    /// the loop.
    /// </summary>
    private void _updateAirAttack()
     {
        _timeInAirAttack -= Time.deltaTime;
        _fwaitForFlapping -= Time.deltaTime;
        if (_fwaitForFlapping <= 0)
        {
                    if (playDelayedSound)
                    {
                        PlaySoundClip(wingsAudio, 1f, true);
                        playDelayedSound = false;
                    }

            animationController.SetBool("FlappingPose", false);
            animationController.SetBool("FlappingCycle", true);
        }

        if (_timeInAirAttack < 0)
        {
            setState(GHOROS_STATE.STATE_PRESTANDBY);

                    StopLoopingSoundClip();

            animationController.SetBool("FlappingCycle", false);
        }

    }

    /// <summary>
    /// fracJourney counts seconds since entry. Up to 2.25 seconds the shadow grows from 0.1 to 35
    /// and the boss moves toward the target; Vector3.Lerp clamps t, so the boss arrives at 1 second
    /// and holds there. The first frame past 2.25 seconds lands the hit once. From 3.25 to 6.25
    /// seconds it plays FallJumpOut and shrinks the shadow, and after 6.25 seconds it hides the
    /// shadow and goes to PRESTANDBY.
    /// </summary>
    private void _updateFallingAttack()
    {
        fracJourney += Time.deltaTime;

        if (fracJourney <= 2.25f)
        {
            _shadowDragon.transform.localScale = Vector3.Lerp(new Vector3(0.1f, 0.1f, 1f), new Vector3(35f, 35f, 1f), (fracJourney) / 2.25f);
            transform.position = Vector3.Lerp(startMarker, endMarker, fracJourney);
        }
        else if (!_bFallJump)
        {
            _playAnimation("FallJump");
            BigGroundImpactFX.Play();
            PlaySoundClip(StrongImpactAudio, 1f);
            iTween.ShakeRotation(cam, iTween.Hash("x", 1.5f, "y", 1.5f, "time", 2f));
            airDamage();
            _bFallJump = true;
        }
        if (fracJourney > 3.25f && fracJourney <= 6.25f)
        {
            _playAnimation("FallJumpOut");
            // t = 6.25 - fracJourney stays above 1 until 5.25 seconds, so the shadow holds full
            // size and then shrinks; at 5.75 seconds t is 0.5 and the scale is about 17.55.
            _shadowDragon.transform.localScale = Vector3.Lerp(new Vector3(0.1f, 0.1f, 1f), new Vector3(35f, 35f, 1f), 6.25f - fracJourney);
        }

        if (fracJourney > 6.25f)
        {
            setState(GHOROS_STATE.STATE_PRESTANDBY);
            _shadowDragon.SetActive(false);
        }
    }

    /// <summary>
    /// Damages every collider within 10 units of the boss that has a CHero, using the phase's slam
    /// damage, and posts a damage event for each.
    /// </summary>
    private void airDamage()
    {
        hEventHeroReceiveDamage = new CEventHeroReceiveDamage();
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, 10f);
        CHero _hHero;
        for (int i = 0; i < hitColliders.Length; i++)
        {
            _hHero = hitColliders[i].GetComponent<CHero>();
            if (_hHero != null)
            {
                _hHero.CauseDamage(airFallDamage[_iCurrentAngry], this);
                 // Send Event Hero Receive Damage
                hEventHeroReceiveDamage.fTime = Time.time;
                hEventHeroReceiveDamage.goOwner = gameObject;
                hEventHeroReceiveDamage.goHero = _hHero.gameObject;
                hEventHeroReceiveDamage.iDamage = airFallDamage[_iCurrentAngry];
                _hEventManager.newEvent(hEventHeroReceiveDamage, true, 0f);
            }
        }
    }

	/// <summary>
	/// Damages the given object with the phase's flame damage if it has a CHero and posts a damage
	/// event; returns whether it did.
	/// </summary>
	public bool flamesCollider(GameObject hero)
    {
        hEventHeroReceiveDamage = new CEventHeroReceiveDamage();
		CHero _hHero = hero.GetComponent<CHero>();
		if (_hHero != null)
        {
			_hHero.CauseDamage(damageFlames[_iCurrentAngry], this);

             // Send Event Hero Receive Damage
            hEventHeroReceiveDamage.fTime = Time.time;
            hEventHeroReceiveDamage.goOwner = gameObject;
            hEventHeroReceiveDamage.goHero = _hHero.gameObject;
            hEventHeroReceiveDamage.iDamage = damageFlames[_iCurrentAngry];
            _hEventManager.newEvent(hEventHeroReceiveDamage, true, 0f);

			return true;
		}

		return false;
    }

    int FlamesPhase = 0;
    float FlamesTimer = 0.0f;
    /// <summary>
    /// Flame attack timeline, one stage per frame, timed from entry: ground impact at 0.25 seconds,
    /// flame sound at 1, flamethrower particles at 1.6, a new flame wave object at 1.8, and
    /// particles stop at 3. It then waits until the phase's timeInFlames before PRESTANDBY; if that
    /// value is 3 or less, the last wait ends at once.
    /// </summary>
    private void _updateFlames()
    {
        FlamesTimer += Time.deltaTime;
        switch (FlamesPhase)
        {
            case 0:
                if (FlamesTimer > 0.25f)
                    FlamesPhase++;
                break;

            case 1:
                StartCoroutine(ImpactGround(0.0f));
                FlamesPhase++;
                break;
            case 2:
                if (FlamesTimer > 1)
                    FlamesPhase++;
                break;
            case 3:
                PlaySoundClip(flamesAudio, 1f);
                FlamesPhase++;
                break;
            case 4:
                if (FlamesTimer > 1.6f)
                    FlamesPhase++;
                break;

            case 5:
                Flamethrower.Play();
                FlamesPhase++;
                break;

            case 6:
                if (FlamesTimer > 1.8f)
                    FlamesPhase++;
                break;

            case 7:
                _fireFlame = (GameObject)Instantiate(fireFlameGO, new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z), transform.rotation);
                ghorosFlames = _fireFlame.GetComponent<CGhoros_Flames>();
                if (ghorosFlames != null) {
                    ghorosFlames.setUpAttack(this, 4f, 1f);
                }
                FlamesPhase++;
                break;

            case 8:
                if (FlamesTimer > 3f)
                    FlamesPhase++;
                break;

            case 9:
                Flamethrower.Stop();
                FlamesPhase++;
                break;

            case 10:
                if (FlamesTimer > _timeInFlames)
                    FlamesPhase++;
                break;

            case 11:
            setState(GHOROS_STATE.STATE_PRESTANDBY);
                FlamesPhase++;
                break;
        }
    }

    /// <summary>
    /// Checks the state after the 0.2-second wait, so a late coroutine does not override the
    /// animation of a later state.
    /// </summary>
    private IEnumerator fireAnim()
    {
        yield return new WaitForSeconds(0.2f);
        if(_state == GHOROS_STATE.STATE_FLAMES )
        _playAnimation("FireAttack", 0.2f);
    }

    /// <summary>
    /// Runs after animation has posed the skeleton, so the head rotation set here is not
    /// overwritten that frame; LookHeadPosition aims at the target and head copies lookPos.
    /// </summary>
    private void LateUpdate()
    {
        if (_lookToPlayer)
        {
            if (_goTarget != null)
            {
                LookHeadPosition.transform.LookAt(_goTarget.transform);
            }

            head.transform.rotation = lookPos.rotation;
        }
    }

    /// <summary>
    /// Lets a state play its delayed sound once: several states set it true on entry, and it is
    /// cleared after the sound plays.
    /// </summary>
    private bool playDelayedSound = true;
    /// <summary>
    /// Fireball volleys. The pose plays once, and each time _fWaitTime_FB drops below zero up to
    /// three pooled fireballs launch from three units above the boss toward two units above the
    /// target, after which the timer resets. FireCycle is set only on launch frames.
    /// </summary>
    private void _updateFireBalls()
    {
        _timeInFireBall -= Time.deltaTime;
        _fWaitTime -= Time.deltaTime;
        _lookToPlayer = true;
        _fWaitTime_FB -= Time.deltaTime;
        if (_playFirePose && _fWaitTime_FB > 0.0f)
        {
            _playAnimation("FirePose", 0.2f);
            _playFirePose = false;
        }
        if (_fWaitTime_FB < 0)
        {
            animationController.SetBool("FirePose", false);
            PlaySoundClip(fireballAudio, 1f);
            animationController.SetBool("FireCycle", true);
            Vector3 direccion = gameObject.transform.forward;
            direccion.Normalize();

            // One straight shot and two flanking ones offset by fFireBallSeparation. A slot that
            // is still active is skipped without advancing the index, so that volley has fewer
            // shots.
            for ( int i = 0; i < 3; i++)
            {
                if (!_goBullets[indexFireball].activeInHierarchy)
                {
                    CEnemyBullet fireball = _goBullets[indexFireball].GetComponent<CEnemyBullet>();

                    fireball.Damage = fireball.Damage + damageFireBall[_iCurrentAngry];
                    _goBullets[indexFireball].transform.position = new Vector3(transform.position.x, transform.position.y + 3f, transform.position.z);
                    _goBullets[indexFireball].SetActive(true);

                    Vector3 goTargetPos = _goTarget.transform.position + new Vector3(0, 2f, 0);
                    direccion = (goTargetPos - _goBullets[indexFireball].transform.position).normalized;

                    // On the perch at index 1 the fan spreads along x; on any other perch it
                    // spreads along z.
                    if (!basePos1.Equals(positionsLeftTopRight[1]))
                    {
                        if (i == 1)
                            direccion = (goTargetPos + new Vector3(0, 0, fFireBallSeparation) - _goBullets[indexFireball].transform.position).normalized;
                        else if (i == 2)
                            direccion = (goTargetPos + new Vector3(0, 0, -fFireBallSeparation) - _goBullets[indexFireball].transform.position).normalized;
                    }
                    else
                    {
                        if (i == 1)
                            direccion = (goTargetPos + new Vector3(fFireBallSeparation, 0, 0) - _goBullets[indexFireball].transform.position).normalized;
                        else if (i == 2)
                            direccion = (goTargetPos + new Vector3(-fFireBallSeparation, 0, 0) - _goBullets[indexFireball].transform.position).normalized;
                    }
                    
                    _goBullets[indexFireball].GetComponent<Rigidbody>().velocity = direccion * fVelRangeAttack[_iCurrentAngry];
                    indexFireball++;
                    if (indexFireball >= MAXFIREBALLS)
                        indexFireball = 0;
                }
            }

            _fWaitTime_FB = timeBetweenFireBalls[_iCurrentAngry];
        }
        else
            animationController.SetBool("FireCycle", false);

        if (_timeInFireBall < 0)
        {
            setState(GHOROS_STATE.STATE_PRESTANDBY);
        }
    }

    /// <summary>
    /// HUD objects found by setGhorosHud: the face, the hit face and five heart pairs.
    /// </summary>
    GameObject goGhorosFace;
    GameObject goGhorosHitFace;
    GameObject goLife1;
    GameObject goLifeHit1;
    GameObject goLife2;
    GameObject goLifeHit2;
    GameObject goLife3;
    GameObject goLifeHit3;
    GameObject goLife4;
    GameObject goLifeHit4;
    GameObject goLife5;
    GameObject goLifeHit5;

    /// <summary>
    /// Sprites for hearts 1 to 5; showGhorosLife empties them from the last one down.
    /// </summary>
    UISprite[] HeartSprite = new UISprite[5];
    UISprite[] HeartSpriteHit = new UISprite[5];

    /// <summary>
    /// Finds the boss HUD pieces by fixed child positions: child 0 holds the face at 3 and the hit
    /// face at 4, and children 1 to 5 each hold a heart at 0 and its hit version at 1. Changing
    /// that hierarchy breaks these lookups. It then sets the sprite names and shows the HUD and the
    /// normal sprites.
    /// </summary>
    private void setGhorosHud()
    {
        goGhorosFace = _hHud.BossHUD.transform.GetChild(0).GetChild(3).gameObject;
        goGhorosHitFace = _hHud.BossHUD.transform.GetChild(0).GetChild(4).gameObject;

        if (goGhorosFace.GetComponent<UISprite>() != null)
            goGhorosFace.GetComponent<UISprite>().spriteName = "face_ghoros";

        if (goGhorosHitFace.GetComponent<UISprite>() != null)
            goGhorosHitFace.GetComponent<UISprite>().spriteName = "face_ghoros_hit";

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

        HeartSprite[0] = goLife1.GetComponent<UISprite>();
        HeartSprite[1] = goLife2.GetComponent<UISprite>();
        HeartSprite[2] = goLife3.GetComponent<UISprite>();
        HeartSprite[3] = goLife4.GetComponent<UISprite>();
        HeartSprite[4] = goLife5.GetComponent<UISprite>();

        HeartSpriteHit[0] = goLifeHit1.GetComponent<UISprite>();
        HeartSpriteHit[1] = goLifeHit2.GetComponent<UISprite>();
        HeartSpriteHit[2] = goLifeHit3.GetComponent<UISprite>();
        HeartSpriteHit[3] = goLifeHit4.GetComponent<UISprite>();
        HeartSpriteHit[4] = goLifeHit5.GetComponent<UISprite>();

        _hHud.BossHUD.SetActive(true);

        goGhorosFace.SetActive(true);
        goLife1.SetActive(true);
        goLife2.SetActive(true);
        goLife3.SetActive(true);
        goLife4.SetActive(true);
        goLife5.SetActive(true);

    }

    /// <summary>
    /// Splits iMaxLife into five equal slots and shows how full each one is. Example: iMaxLife 1000
    /// and Health 550 give 2.75 slots, so hearts 5 and 4 come out below zero and turn empty, heart
    /// 3 gets alpha 0.75, and hearts 2 and 1 clamp to 1. A partly full heart never drops below
    /// alpha 0.25.
    /// </summary>
    private void showGhorosLife()
    {
        float playerLifeSlot = Health / ((float)iMaxLife / HeartSprite.Length);

        for (int i = 0; i < HeartSprite.Length; i++)
        {
            int nIndex = HeartSprite.Length - (i + 1);
            float alpha = playerLifeSlot - nIndex;
            if (alpha > 0.0)
            {
                HeartSprite[nIndex].alpha = Mathf.Clamp(alpha, 0.25f, 1.0f);
                HeartSpriteHit[nIndex].alpha = Mathf.Clamp(alpha, 0.25f, 1.0f);
            }
            else
            {
                // An empty heart switches to the life_boss02 sprite at alpha 0.2 and hides its hit
                // version; the full branch changes only alpha.
                HeartSprite[nIndex].spriteName = "life_boss02";
                HeartSprite[nIndex].alpha = 0.2f;

                HeartSpriteHit[nIndex].alpha = 0f;
            }
        }

    }
    /// <summary>
    /// Reads the boss entry from the level XML in Resources. Life grows by a quarter per extra
    /// player: base 1000 with three players gives 1000 + 2 x 0.25 x 1000 = 1500, and Health starts
    /// there. Each tuning node's child elements fill the matching three-entry array in order, for
    /// use by phase later; a fourth child would throw, and missing ones leave zeros. Floats parse
    /// with the invariant culture, integers with the current one.
    /// </summary>
    public void setConfig()
    {
        TextAsset data = (TextAsset)Resources.Load("Data/Levels/SinglePlayer/World_2/Level_2_9", typeof(TextAsset));
        XmlDocument xml = new XmlDocument();
        xml.LoadXml(data.text); // load the file.
        XmlNode nodeBoss = xml.SelectSingleNode("level/missions/mission/zones/zone/bosses");
        XmlNode boss = nodeBoss.SelectSingleNode("boss");
        iMaxLife = int.Parse(boss.SelectSingleNode("life").InnerText);
		// The cast truncates: base 999 with two players adds 249, not 249.75.
		iMaxLife += (int)((CoreSingleton.instance.matchConfiguration.getNumPlayers()-1) * LifeMultiplierByNumberOfPlayers * iMaxLife);
		Health = iMaxLife;
        XmlNode behavior = boss.SelectSingleNode("behavior");
        int i = 0;
        foreach (XmlNode iterator in behavior.SelectSingleNode("timeBetweenFireBalls"))
        {
            timeBetweenFireBalls[i] = float.Parse(iterator.InnerText, CultureInfo.InvariantCulture);
            i++;
        }
        i = 0;
        foreach (XmlNode iterator in behavior.SelectSingleNode("damageFlames"))
        {
            damageFlames[i] = int.Parse(iterator.InnerText);
            i++;
        }
        i = 0;
        foreach (XmlNode iterator in behavior.SelectSingleNode("damageFireBall"))
        {
            damageFireBall[i] = int.Parse(iterator.InnerText);
            i++;
        }
        i = 0;
        foreach (XmlNode iterator in behavior.SelectSingleNode("airFallDamage"))
        {
            airFallDamage[i] = int.Parse(iterator.InnerText);
            i++;
        }
        i = 0;
        foreach (XmlNode iterator in behavior.SelectSingleNode("fVelRangeAttack"))
        {
            fVelRangeAttack[i] = float.Parse(iterator.InnerText, CultureInfo.InvariantCulture);
            i++;
        }
        i = 0;
        foreach (XmlNode iterator in behavior.SelectSingleNode("timeOutGoing"))
        {
            timeOutGoing[i] = float.Parse(iterator.InnerText, CultureInfo.InvariantCulture);
            i++;
        }
        i = 0;
        foreach (XmlNode iterator in behavior.SelectSingleNode("timeInFlames"))
        {
            timeInFlames[i] = float.Parse(iterator.InnerText, CultureInfo.InvariantCulture);
            i++;
        }
        i = 0;
        foreach (XmlNode iterator in behavior.SelectSingleNode("timeInFireBall"))
        {
            timeInFireBall[i] = float.Parse(iterator.InnerText, CultureInfo.InvariantCulture);
            i++;
        }
        i = 0;
        foreach (XmlNode iterator in behavior.SelectSingleNode("timeInAirAttack"))
        {
            timeInAirAttack[i] = float.Parse(iterator.InnerText, CultureInfo.InvariantCulture);
            i++;
        }

    }
}
