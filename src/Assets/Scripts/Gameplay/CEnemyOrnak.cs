/*
 * Controls a three-phase boss: it reads its tuning from a level XML file, chases and melee-attacks
 * heroes, and by chance switches to special attacks. Awake caches components and managers and
 * calls setConfig, which fills the per-phase arrays that _iCurrentAngry (0, 1 or 2) indexes. Start
 * builds the hero list and the boss HUD and enters the intro; Update stays idle until
 * FinishMeleeAttack first runs and moves the boss into phase 1. Each frame after that, Update
 * counts down the phase timer, switches phase at the 70% and 30% health thresholds, may start a
 * special attack, and then runs the update for the current state. Damage goes through CauseDamage
 * and addLife, which flash the model, redraw the five HUD life icons and move the boss to
 * STATE_DEATH when Health reaches zero.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Globalization;

/// <summary>
/// Health comes from the CCharacter base; every threshold in this class compares it against
/// iMaxLife.
/// </summary>
public class CEnemyOrnak : CCharacter
{
	/// <summary>
	/// Each player beyond the first adds 25% of the base life; for example a base of 1000 with 3
	/// players gives 1000 + (int)(2 * 0.25 * 1000) = 1500.
	/// </summary>
	private const float LifeMultiplierByNumberOfPlayers = 0.25f;

    /// <summary>
    /// Health phases. setMainState maps MAINSTATE1..3 to _iCurrentAngry 0..2, and MAX is set on
    /// death so preMainStates stops checking thresholds.
    /// </summary>
    public enum ORNAK_MAINSTATE
    {
        MAINSTATE1 = 0,
        MAINSTATE2,
        MAINSTATE3,
		MAX,
    }
    /// <summary>
    /// Behaviour states entered through setState and run by the switch in Update; STANDBY is
    /// transient because setState moves on to CHASE at once.
    /// </summary>
    public enum ORNAK_STATE
    {
        STATE_INTRO,
        STATE_CHASE,
        STATE_STANDBY,
        STATE_MELEE_ATTACK,
        STATE_STUN_ATTACK,
        STATE_VULCAN,
		STATE_EXTASY,
        STATE_CHANGEPHASE,
        STATE_CLUELESS,
        STATE_DEATH,
        STATE_MAX
    }
    
    /// <summary>
    /// SetDestination maps target distance onto a re-path interval: 5 units or less gives 0.5 s, 60
    /// or more gives 6 s, and distances between are interpolated linearly.
    /// </summary>
    private const float UpdateNavigationMinInterval = 0.5f;
    private const float UpdateNavigationMaxInterval = 6f;
    private const float UpdateNavigationMinDistance = 5f;
    private const float UpdateNavigationMaxDistance = 60f;
    /// <summary>
    /// The destination passed to SetDestination must be more than 0.2 units from the last one sent
    /// before a new path is requested.
    /// </summary>
    private const float ChangedPositionThreshold = 0.2f;

    /// <summary>
    /// Update returns early until this is set; FinishMeleeAttack sets it on its first call.
    /// </summary>
    private bool finishedIntro = false;

    /// <summary>
    /// colliderDamage and both heel targets are switched on and off together by EnableSelfDamage
    /// and DisableSelfDamage.
    /// </summary>
    public BoxCollider colliderDamage; 
    public BoxCollider colliderDamageFront;
    public GameObject goHeelTargetL;
    public GameObject goHeelTargetR;

	public ParticleSystem hitGroundEffect;
    public ParticleSystem smokeBack;
    public ParticleSystem rocksBack;
    public GameObject rockFall;
    /// <summary>
    /// Volcano shots left in the current attack: entering STATE_VULCAN loads it from numberRocks,
    /// VulcanShot decrements it, and EndVulcanAttack leaves the state only once it is 0 or below.
    /// </summary>
    private int _numberOfRocks = 0;
    /// <summary>
    /// Start size of the smoke, captured in Awake; phase 2 restores this size and phase 3 doubles
    /// it.
    /// </summary>
    private float sizeSmoke;
	
	/// <summary>
	/// Origins used by groundEffect: 0 is hitLeft, 1 is hitRight and 2 (the default) is hitForward.
	/// A second overlap sphere is always placed at hitFront.
	/// </summary>
	public Transform hitLeft;
	public Transform hitRight;
    public Transform hitFront;
    public Transform hitForward;
	
    /// <summary>
    /// The three-element arrays here and below are indexed by _iCurrentAngry and filled by
    /// setConfig. NonSerialized keeps Unity from saving or restoring inspector values for them.
    /// </summary>
    [System.NonSerialized] public int[] numberRocks = new int[3];
    [System.NonSerialized] public float[] volcanoShotSpeed = new float[3];

    /// <summary>
    /// Lets only one endClueless coroutine start per clueless spell. It is set back to true when
    /// that coroutine ends, and also by STATE_CHANGEPHASE, which stops every coroutine.
    /// </summary>
    public bool bClueless = true;

    /// <summary>
    /// Per-phase countdowns. initUpdate decrements them only while chasing or clueless, and
    /// switchMainState or setMainState refills them from timeNormal. preStates starts a special
    /// attack when the phase 2 or phase 3 countdown reaches zero; the phase 1 countdown never
    /// starts one.
    /// </summary>
    private float _timeNormal1;
    private float _timeNormal2;
    private float _timeNormal3;
    /// <summary>
    /// timeNormalClueless counts down while chasing and switches the boss to STATE_CLUELESS at
    /// zero; _timeNormalClueless holds the random reload value drawn in setMainState.
    /// </summary>
    private float timeNormalClueless = 0f;
    private float _timeNormalClueless = 0f;

    [System.NonSerialized] public float[] timeStuned = new float[3];
    /// <summary>
    /// Set by StartStunEffect. While true, _updateStunAttack charges toward TargetLastPosition;
    /// before that the boss stays in place with navigation stopped.
    /// </summary>
    private bool bStunAttack = false;

    public float fRotationSpeed;
    /// <summary>
    /// Used as the per-second Slerp factor when turning toward a target during chase and stun
    /// charges.
    /// </summary>
    public float rotationSpeed = 1f;
	
	/// <summary>
	/// groundEffect replaces this with a new event object on each call and then fills it for each
	/// hero it hits.
	/// </summary>
	public CEventHeroReceiveDamage hEventHeroReceiveDamage;
	
	[System.NonSerialized] public float[] areaGroundMeleeRadius = new float[3];
    [System.NonSerialized] public float[] timeNormal  			= new float[3];
    [System.NonSerialized] public float[] timeInClueless  		= new float[3];
	[System.NonSerialized] public float[] timeInExtasy 	 		= new float[3];
	[System.NonSerialized] public float[] _fAttackRadius 		= new float[3];
	[System.NonSerialized] public int[] viDamageMeleeAttack 	= new int[3];
	/// <summary>
	/// Update writes one entry per player, so there is room for at most four players.
	/// </summary>
	public float[] distanceToHeroes 						= new float[4];
	
	private GameObject 	  cam;
	/// <summary>
	/// Maximum life after the player-count scaling in setConfig; the phase thresholds and HUD
	/// brackets are fractions of it.
	/// </summary>
	public 	int 		  iMaxLife 		= 0;
	private bool 		 _bPause 		= false;
	/// <summary>
	/// Step counter within a state, reset to 0 by every setState; _updateDeath uses it to run its
	/// one-time actions only once.
	/// </summary>
	private int 		 _iStatePhase 	= 0;
	/// <summary>
	/// Name of the Animator bool that _playAnimation last set true. It is cleared before the next
	/// one is set, and resumeBoss plays it again after a pause.
	/// </summary>
	private string 		 _sCurrentAnimation = null;
	private float 		 _fAnimationTime = 0f;
	/// <summary>
	/// Phase index 0, 1 or 2 into every per-phase tuning array.
	/// </summary>
	private int 		 _iCurrentAngry = 0;
    /// <summary>
    /// Makes _updateVulcan stop navigation only once per volcano attack; EndVulcanAttack sets it
    /// back to true.
    /// </summary>
    private bool         bVulcan = true;
    /// <summary>
    /// Chooses Attack1 when true and Attack2 when false; FinishMeleeAttack flips it after each
    /// swing.
    /// </summary>
    private bool         _bAttack = true;
	private float		 _fNextVulcan = 0f;
    private float        _fNextVulcanTime = 0f;
    private float        _fNextRegenerateMinionsTime = 0;
	/// <summary>
	/// Set by SetNearestTarget. If getTarget returns null, _goTarget becomes null but
	/// TargetTransform keeps its previous value.
	/// </summary>
	private GameObject 	 _goTarget 		= null;
	private Transform    TargetTransform = null;
	private float		 CheckDistanceTimer = 0f;
	/// <summary>
	/// Recomputed each Update only while _goTarget is set, so it keeps its last value otherwise; it
	/// also sets the re-path interval in SetDestination.
	/// </summary>
	private float		 TargetDistance = 0f;
    private Transform    EnemyTransform = null;

	/// <summary>
	/// Serialized so the current state and phase appear in the inspector.
	/// </summary>
	[SerializeField] private ORNAK_STATE 		 _state 				 = ORNAK_STATE.STATE_INTRO;
    [SerializeField] private ORNAK_MAINSTATE 	 _mainState 			 = ORNAK_MAINSTATE.MAINSTATE1;
	
	private CEventBlast 	_hEventBlast 		= null;
	private CLevelManager 	_hLevelManager 		= null;
	private CHeroManager 	_hHeroManager		= null;
	private CEventManager 	_hEventManager		= null;
	private CInputManager 	_hInputManager		= null;
    private CEnemyManager   _hEnemyManager      = null;
	private CHud			_hHud				= null;
	/// <summary>
	/// One entry per player, filled in Start from the hero manager; stun and phase 1 setup loop
	/// over it.
	/// </summary>
	private CHero			[] _hHeroes  		= null;
	
	//Heart images
	private UISprite heart1;
	private UISprite heart2;
	private UISprite heart3;
	private UISprite heart4;
	private UISprite heart5;
	//Heart images hit
	private UISprite heartH1;
	private UISprite heartH2;
	private UISprite heartH3;
	private UISprite heartH4;
	private UISprite heartH5;
	
	/// <summary>
	/// Renderer of the CH_Ornak_Wii child. Its material color is tinted during extasy, and its
	/// _Intensity value is raised to flash on hits.
	/// </summary>
	private Renderer _currentRenderer;
	private CProfile _hProfile;

    /// <summary>
    /// Decided on every melee frame; if it is false when FinishMeleeAttack runs, the boss returns
    /// to chasing.
    /// </summary>
    private bool _canAttack = false;
    private Animator animationController;
    /// <summary>
    /// Allows one Left or Right turn animation when randomPos picks a point behind the boss. It is
    /// re-armed while the clueless wander timer runs and on entering STATE_CLUELESS.
    /// </summary>
    private bool _b180Turn;

    /// <summary>
    /// Hero position captured by groundEffect; the stun charge heads for this point, not for the
    /// hero's live position.
    /// </summary>
    private Vector3 TargetLastPosition;


    /// <summary>
    /// Base shader intensity read in Start; damager doubles it briefly and CauseDamage resets it.
    /// </summary>
    private float OriginalMaterialIntensity;

    /// <summary>
    /// Seconds left before the clueless wander picks a new point. Start sets it to -1 so the first
    /// clueless frame picks one at once.
    /// </summary>
    private float timeRandomPos = 0f;
    private Vector3 MovePos = new Vector3(0,0,0);

    public ExclamationHud exclamationHudPrefab;
    private ExclamationHud exclamationHud;
    public GameObject exclamationHudTarget;
    /// <summary>
    /// The exclamation is shown again every 1.5 s while clueless.
    /// </summary>
    private float showExclamationTime;

    /// <summary>
    /// Active while walking, wandering or charging, and switched off in melee, extasy, volcano,
    /// change-phase and death states.
    /// </summary>
    public GameObject _goCrushEnemiesTrigger; 

    [Header("AUDIO CLIPS")]
    public AudioClip[] ornakAudio;
    /// <summary>
    /// The last source is kept for looping clips, and the other sources take one-shot clips in
    /// turn.
    /// </summary>
    private AudioSource[] bossAudioSource;

    /// <summary>
    /// Animation speed during the stun charge, so the walk cycle matches the faster movement; a
    /// stun speed of 10 with a base agent speed of 5 gives 2.
    /// </summary>
    private float _fStunWalkAnimSpeed;

    /// <summary>
    /// Agent speed and acceleration captured in Awake and restored when a stun charge or melee
    /// attack starts.
    /// </summary>
    private float _fNavSpeed, _fNavAccel;
	/// <summary>
	/// Time left in extasy; SetGiantEnemies also passes it as the duration of the enemy growth.
	/// </summary>
	private float _fExtasyDuration;
	/// <summary>
	/// Position written back every frame while paused, in extasy, while volcano rocks remain, and
	/// while dead, which keeps the boss in place.
	/// </summary>
	private Vector3 StandStillPosition;
    private Color32 OriginalColor; 
    private Color32 ExtasyColor;

    [Header("STUN ATTACK PARAMETERS")]
    public float fStunMoveSpeed = 10f;
    public float fStunMoveAccel = 50f;
    public float fCamShakeDuration = 4.5f;


    #region Navigation

    private float _fCurrentAnimSpeed;
    private NavMeshAgent NavigationAgent = null;
    /// <summary>
    /// UpdateNavigationPathTimer counts up between re-paths, and UpdateNavigationPathInterval is
    /// the delay SetDestination computed from distance.
    /// </summary>
    private float UpdateNavigationPathTimer = 0f;
    private float UpdateNavigationPathInterval = 0f;
    private GameObject OldTarget = null;
    /// <summary>
    /// Last destination actually sent to the agent, compared against by
    /// CheckIfTargetChangedPosition.
    /// </summary>
    private Vector3 OldTargetPosition = new Vector3();
    private Transform CurrentTargetTransform = null;

    #endregion

    //ornak boss face
    private GameObject goOrnakFace;
    private GameObject goOrnakHitFace;
    //boss life images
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

    /// <summary>
    /// Caches components and managers and registers with the level manager. Navigation speed must
    /// be read before _fStunWalkAnimSpeed is derived from it, and setConfig runs last to load
    /// tuning and set Health.
    /// </summary>
    void Awake()
    {
        bossAudioSource = GetComponents<AudioSource>();
        animationController = GetComponent<Animator>();
        EnemyTransform = transform; 

        // Throws if no object named Profile exists or it lacks CProfile; sound volume and
        // difficulty are read from it later.
        _hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
        finishedIntro = false;
		
		
        _currentRenderer = EnemyTransform.FindChild ("CH_Ornak_Wii").GetComponent<Renderer>();
        // Reading .material gives this renderer its own material instance, so later tints affect
        // only this boss. The original color is kept to restore after extasy.
        OriginalColor = _currentRenderer.material.color;
        ExtasyColor = Color.red;
        

        NavigationAgent = GetComponent<NavMeshAgent>();
        _hInputManager = CGameManager.instanceInputManager();
		_hLevelManager = CGameManager.instanceLevelManager();
        _hLevelManager.addOrnak(this);
        _hHeroManager = CGameManager.instanceHeroManager();
		_hEventManager = CGameManager.instanceEventManager();
        _hEnemyManager = CGameManager.instanceEnemyManager();

		
		// Lets level pause and resume reach this boss; OnDestroy removes the handler.
		_hLevelManager.LevelStateChanged += LevelStateChanged;

        sizeSmoke = smokeBack.startSize;

		
		// Used only as the target of the camera shake in StartStunEffect.
		cam = GameObject.FindGameObjectWithTag("MainCamera");
		_iCurrentAngry = 0;
		_hHud = GameObject.Find ("Hud").GetComponent<CHud>();
        _fNavSpeed = NavigationAgent.speed;
        _fNavAccel = NavigationAgent.acceleration;
        _fStunWalkAnimSpeed = fStunMoveSpeed / _fNavSpeed;
        setConfig ();
    }

    /// <summary>
    /// Start runs after every Awake, so managers and heroes are available here. The hero list and
    /// HUD must be ready before any damage or phase change, and the boss ends in STATE_INTRO with
    /// its damage colliders off.
    /// </summary>
    void Start()
    {
		_iCurrentAngry = 0;
        timeRandomPos = -1f;
        _b180Turn = true;

        if(exclamationHudPrefab != null)
        {
            GameObject c = Object.Instantiate(exclamationHudPrefab.gameObject) as GameObject;
            exclamationHud = c.GetComponent<ExclamationHud>();

            if(exclamationHud != null)
            {
                // Places the exclamation 4 units above exclamationHudTarget.
                exclamationHud.Init(exclamationHudTarget, new Vector3(0f, 4f, 0f), false);
            }
        }
        SetNearestTarget();
		// One slot per player in the match configuration.
		_hHeroes = new CHero[CoreSingleton.instance.matchConfiguration.getNumPlayers()];
		for (int i = 0; i < _hHeroes.Length; i++)
		{
			_hHeroes[i] = _hHeroManager.getHero(i);
		}
		// Loads the full countdown for the starting phase.
		switchMainState();
		
		setOrnakHud();
		
        // Stored before any hit so damager and CauseDamage can restore this exact value.
        OriginalMaterialIntensity = _currentRenderer.material.GetFloat ("_Intensity");

        // The boss cannot be hurt through its damage colliders until a later state switches them
        // back on.
        DisableSelfDamage();
		setState (ORNAK_STATE.STATE_INTRO);
    }

    void OnDestroy()
    {
        _hLevelManager.LevelStateChanged -= LevelStateChanged;
    }

    /// <summary>
    /// Refills the current phase's countdown to its full timeNormal value. Each special attack
    /// calls this when it ends, so the next one waits a full interval; in phase 2 with
    /// timeNormal[1] = 8 this sets _timeNormal2 to 8.
    /// </summary>
    private void switchMainState(){
		switch (_mainState) 
		{
			case ORNAK_MAINSTATE.MAINSTATE1: _timeNormal1 = timeNormal [_iCurrentAngry]; break;
			case ORNAK_MAINSTATE.MAINSTATE2: _timeNormal2 = timeNormal [_iCurrentAngry]; break;
			case ORNAK_MAINSTATE.MAINSTATE3: _timeNormal3 = timeNormal [_iCurrentAngry]; break;
		}
    }
	
	/// <summary>
	/// Freezes the boss: the stored position is written back each Update, the Animator is disabled,
	/// and the agent stops.
	/// </summary>
	public void pauseBoss()
	{
		StandStillPosition = this.transform.position;
		_bPause = true;
        animationController.enabled = false;
        StopNavigation();
	}
	
	/// <summary>
	/// Undoes pauseBoss and sets the last animation bool again so the Animator resumes in the same
	/// clip.
	/// </summary>
	public void resumeBoss()
	{
		_bPause = false;
        animationController.enabled = true;
        ResumeNavigation();
        _playAnimation (_sCurrentAnimation);
	}

    private void EnableSelfDamage()
    {
        colliderDamage.gameObject.SetActive(true);
        goHeelTargetL.SetActive(true);
        goHeelTargetR.SetActive(true);
    }

    private void DisableSelfDamage()
    {
		colliderDamage.gameObject.SetActive(false);
		goHeelTargetL.SetActive(false);
		goHeelTargetR.SetActive(false);
    }

	void Update()
    {
		// While paused the position is pinned and every timer and state update is skipped.
		if(_bPause)
		{
			this.transform.position = StandStillPosition;
			return;
		}
        // Nothing runs until the intro ends in FinishMeleeAttack.
        if (!finishedIntro)
        {
            return;
        }
        // Order matters: timers tick first, then a phase change may switch the state to
        // CHANGEPHASE, then a special attack may be chosen, and the switch below runs whatever
        // state results in this same frame.
        initUpdate();
        preMainStates();
		preStates();
		
		// Distances are refreshed only while there is a target; TargetDistance feeds every radius
		// check and the re-path interval.
		if (_goTarget) 
		{
			TargetDistance = Vector3.Distance(TargetTransform.position, EnemyTransform.position);
			for(int i = 0; i < _hHeroManager.getNumPlayers(); i++)
			{
				distanceToHeroes[i] = Vector3.Distance(_hHeroManager.getHero(i).gameObject.transform.position, EnemyTransform.position);
			}
		}

        switch (_state)
        {
            case ORNAK_STATE.STATE_INTRO:
           
                break;
			case ORNAK_STATE.STATE_STANDBY:

                    break;

            case ORNAK_STATE.STATE_MELEE_ATTACK:
                    if (!_bPause)
                    {
                        _updateMeleeAttack();
                    }
                    break;
                
			case ORNAK_STATE.STATE_STUN_ATTACK:
                    if (!_bPause)
                    {
                        _updateStunAttack();
                    }
                    break;

			case ORNAK_STATE.STATE_VULCAN:
                    if (!_bPause)
                    {
                        _updateVulcan();
                    }
                    break;
 
			case ORNAK_STATE.STATE_CHASE:
                    if (!_bPause)
                    {
                        _updateChase();
                    }
                    break;      
            case ORNAK_STATE.STATE_CLUELESS:
                    if (!_bPause)
                    {
                        _updateClueless();
                    }
                    break;
			case ORNAK_STATE.STATE_EXTASY:
                    if (!_bPause)
                    {
                        _updateExtasy();
                    }
                    break;   
				
            case ORNAK_STATE.STATE_DEATH:
				// These unlock calls run on every Update frame spent in STATE_DEATH; only
				// _updateDeath's own actions are guarded by _iStatePhase.
				Achievements.UnlockKillOrnakAchievement();
				Achievements.UnlockCompleteDifficultyAchievement((CProfile.DIFFICULTY) _hProfile.getDifficulty(false));

                    if (!_bPause)
                    {
                        _updateDeath();
                    }
                    break;      
        }
    }

    /// <summary>
    /// Clears the special-attack bools so a return to standby does not replay shock, extasy or
    /// volcano animations.
    /// </summary>
    void SetAnimBoolsFalse()
    {
        animationController.SetBool("Shock1", false);
        animationController.SetBool("Shock2", false);
        animationController.SetBool("Extasy", false);
        animationController.SetBool("Volcano", false);
    }

    /// <summary>
    /// Health below 70% of iMaxLife moves to phase 2 and below 30% moves to phase 3. With iMaxLife
    /// 1000, Health 650 gives phase 2 and 250 gives phase 3; a large hit can skip phase 2. The
    /// inequality checks make each change run once, and MAX stops all checks after death.
    /// </summary>
    void preMainStates()
    {
        if (_mainState != ORNAK_MAINSTATE.MAX)
		{
            if ((Health < (0.7 * iMaxLife)) && (Health >= (0.3 * iMaxLife)) && (_mainState != ORNAK_MAINSTATE.MAINSTATE2))
            {
                setMainState(ORNAK_MAINSTATE.MAINSTATE2);
            }
            else if ((Health < (0.3 * iMaxLife)) && (_mainState != ORNAK_MAINSTATE.MAINSTATE3))
            {
                setMainState(ORNAK_MAINSTATE.MAINSTATE3);
            }
        }
    }

    /// <summary>
    /// Special attacks start only from chasing or wandering. Random.Range with int bounds excludes
    /// the maximum, so phase 2 picks 1 or 2 (extasy or stun) and phase 3 picks 1 to 3 (adding
    /// volcano). The countdown is refilled only when the attack ends, and the new state keeps this
    /// from firing again meanwhile.
    /// </summary>
    void preStates()
    {
        if(_state == ORNAK_STATE.STATE_CHASE || _state == ORNAK_STATE.STATE_CLUELESS)
        {
            switch (_mainState)
            {
                case ORNAK_MAINSTATE.MAINSTATE1:
                    break;
                case ORNAK_MAINSTATE.MAINSTATE2:
                    if (_timeNormal2 <= 0)
                    {
                        int num = Random.Range(1, 3);
                        switch (num)
                        {
                            case 1: setState(ORNAK_STATE.STATE_EXTASY); break;
                            case 2: setState(ORNAK_STATE.STATE_STUN_ATTACK); break;
                        }
                    }
                    break;
                case ORNAK_MAINSTATE.MAINSTATE3:
                    if (_timeNormal3 <= 0)
                    {
                        int num = Random.Range(1, 4);
                        switch (num)
                        {
                            case 1: setState(ORNAK_STATE.STATE_EXTASY); break;
                            case 2: setState(ORNAK_STATE.STATE_STUN_ATTACK); break;
                            case 3: setState(ORNAK_STATE.STATE_VULCAN); break;
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Round-robin index over the one-shot sources; it starts at -1 so the first sound uses source
    /// 0.
    /// </summary>
    private int CurrentAudioSource = -1;
    /// <summary>
    /// Looping clips always go to the last source. Other clips cycle over the rest: with 4 sources
    /// the order is 0, 1, 2, 0 and source 3 stays for loops. Volume is the profile sound volume
    /// times the given factor.
    /// </summary>
    void PlaySoundClip(AudioClip clip, float volume, bool loop = false)
    {
        int source;
        //Ref de aqui http://docs.unity3d.com/ScriptReference/AudioSource.html
        //El audio no musica
        if (loop)
        {
            source = bossAudioSource.Length - 1;
        }
        else
        {
            CurrentAudioSource++;
            if (CurrentAudioSource >= (bossAudioSource.Length - 1))
            {
                CurrentAudioSource = 0;
            }
            source = CurrentAudioSource;
        }

        bossAudioSource[source].clip = clip;
        bossAudioSource[source].volume = _hProfile.getSoundVol() * volume;
        bossAudioSource[source].loop = loop;
        bossAudioSource[source].Play();
    }

    /// <summary>
    /// Shares the round-robin index with PlaySoundClip. Volume is additive: clips with index below
    /// 7 play at the profile volume minus 0.3, so 0.8 becomes 0.5, while index 7 and above play at
    /// the full profile volume.
    /// </summary>
    public void PlaySoundAnimEvent(int audioIndex)
    {
        CurrentAudioSource++;

        //Ref de aqui http://docs.unity3d.com/ScriptReference/AudioSource.html
        if (CurrentAudioSource >= (bossAudioSource.Length - 1))
        {
            CurrentAudioSource = 0;
        }

        //para poder modificar los volumenes sin coger mp3
        float volume_decrement = 0f;
        if (audioIndex < 7)
        {
            volume_decrement = -0.3f;
        }

        bossAudioSource[CurrentAudioSource].clip = ornakAudio[audioIndex];
        bossAudioSource[CurrentAudioSource].volume = _hProfile.getSoundVol() + volume_decrement;
        bossAudioSource[CurrentAudioSource].Play();
    }



    /// <summary>
    /// Shows the exclamation for 1 second; does nothing if the prefab was not set.
    /// </summary>
    void exclamation()
    {
        if(exclamationHud != null)
        {
            exclamationHud.Show(1f);
        }
    }

    /// <summary>
    /// Picks an offset of 20 to 30 units to one side, the other side, or behind. With forward
    /// (0,0,1), case 0 gives Cross = (-1,0,0) times the magnitude and case 1 gives (1,0,0) times
    /// it. A backward pick also plays a turn animation if _b180Turn allows one.
    /// </summary>
    Vector3 randomPos()
    {	
        float rMag = Random.Range(20f, 30f);
        Vector3 rPos = new Vector3(0, 0, 0);
        int rState = Random.Range(0, 3);

        switch (rState)
        {
            case 0:
                rPos = Vector3.Cross(this.transform.forward, Vector3.up).normalized * rMag;
                break;
            case 1:
                rPos = Vector3.Cross(this.transform.forward, Vector3.down).normalized * rMag;
                break;
            case 2:
                rPos = this.transform.forward.normalized * -1 * rMag;
                if(_b180Turn)
                {
                    int rState2 = Random.Range(0, 2);
                    switch (rState2)
                    {
                        case 0: _playAnimation("Left"); break;
                        case 1: _playAnimation("Right"); break;
                    }
                    _b180Turn = false;
                }
                break;
        }

        return rPos;
    }

    /// <summary>
    /// Wandering state: walks to random nearby points, shows the exclamation, schedules its own
    /// end, and starts a melee attack if the target comes within attack radius and within 15
    /// degrees ahead. Unlike chase, it does not turn toward the target.
    /// </summary>
    void _updateClueless()
    {
        if (showExclamationTime <= 0)
        {
            exclamation();
            showExclamationTime = 1.5f;
        }
        else
        {
            showExclamationTime -= Time.deltaTime;
        }

		if(!animationController.GetBool("Walk"))
		{
			_playAnimation("Walk");
		}

        if(_currentRenderer.material.color != OriginalColor)
        {
            _currentRenderer.material.color = OriginalColor;
        }
        
        // While the wander timer runs, the backward turn is re-armed; when it expires, a new point
        // is chosen and the timer restarts at 4 to 6 s.
        if(timeRandomPos > 0)
        {
            timeRandomPos -= Time.deltaTime;
            _b180Turn = true;
        }
        else
        {
            Vector3 rPos = randomPos();
            MovePos = this.transform.position + rPos;

            SetCluelessDestination();
        }

        // Arriving early zeroes the timer, so the next frame picks a new point.
        if (pathComplete())
        {
            timeRandomPos = 0;
        }

        // Starts the single end-of-wander timer for this phase's timeInClueless.
        if(bClueless)
        {
            StartCoroutine(endClueless(timeInClueless[_iCurrentAngry]));
            bClueless = false;
        }

        float fMaxAngle = 15f;
		
		if ((TargetDistance <= _fAttackRadius[_iCurrentAngry]) && (Vector3.Angle(this.transform.forward, this._goTarget.transform.position - this.transform.position) < fMaxAngle))
        {
            setState(ORNAK_STATE.STATE_MELEE_ATTACK);
        }
    }

    /// <summary>
    /// Enables the agent and snaps MovePos to the nearest NavMesh point within 5 units (area mask
    /// 1) before sending it with an immediate re-path.
    /// </summary>
    void SetCluelessDestination()
    {
        NavigationAgent.enabled = true;
        NavMeshHit navHit;
        NavMesh.SamplePosition(MovePos, out navHit, UpdateNavigationMinDistance, 1);
        SetDestination(navHit.position, true);
        timeRandomPos = Random.Range(4f, 6f);
    }

    /// <summary>
    /// After the wait it re-arms bClueless and, only if still clueless, refills the phase countdown
    /// and goes to standby, which continues straight into chase.
    /// </summary>
    IEnumerator endClueless(float wait)
    {
        yield return new WaitForSeconds(wait);
        bClueless = true;
        if (_state != ORNAK_STATE.STATE_CLUELESS)
            yield break;
        switchMainState();
        setState(ORNAK_STATE.STATE_STANDBY);
    }

    /// <summary>
    /// True when the agent is within stopping distance of its destination and either has no path or
    /// has stopped moving.
    /// </summary>
    public bool pathComplete()
    {
        if (Vector3.Distance(NavigationAgent.destination, NavigationAgent.transform.position) <= NavigationAgent.stoppingDistance)
        {
            if (!NavigationAgent.hasPath || NavigationAgent.velocity.sqrMagnitude == 0f)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// While rocks remain, navigation stops once and the boss is pinned in place. After the last
    /// rock it keeps the Volcano animation until EndVulcanAttack leaves the state.
    /// </summary>
    void _updateVulcan()
    {
		if (_numberOfRocks > 0)
		{
            if (bVulcan)
            {
                StopNavigation();
                bVulcan = false;
            }
            this.transform.position = StandStillPosition;
		}
    }

    /// <summary>
    /// Each shot plays the rock burst, spawns a falling rock 0.4 s later and consumes one rock from
    /// the count.
    /// </summary>
    public void VulcanShot()
    {
        rocksBack.Play();
        StartCoroutine(VulcanFallingRock());
        _numberOfRocks--;
        PlaySoundAnimEvent(6);
    }

    IEnumerator  VulcanFallingRock()
    {
        yield return new WaitForSeconds(0.4f);
        // Drop point is random in a 60 by 50 rectangle around the world origin at height 0, not
        // around the boss.
        Vector3 randomPos = new Vector3(Random.Range(-30f, 30f), 0, Random.Range(-25f, 25f));
        Object.Instantiate(rockFall, randomPos, Quaternion.identity);
    }

    /// <summary>
    /// Called after each shot; it does nothing until the rock count reaches zero, then refills the
    /// phase countdown, re-arms bVulcan and returns to chasing.
    /// </summary>
    public void EndVulcanAttack()
    {
        if(_numberOfRocks <= 0)
        {
            switchMainState();
            setState(ORNAK_STATE.STATE_STANDBY);
            bVulcan = true;
        }
    }

    /// <summary>
    /// Pinned in place while the extasy time counts down; when it runs out, the countdown is
    /// refilled, the tint is removed and the boss returns through standby to chase.
    /// </summary>
    void _updateExtasy()
    {
		this.transform.position = StandStillPosition;

		if (_fExtasyDuration > 0)
		{
			_fExtasyDuration -= Time.deltaTime;
		}
		else 
		{
			switchMainState();
			_currentRenderer.material.color = OriginalColor;
			setState(ORNAK_STATE.STATE_STANDBY);
		}
    }

    /// <summary>
    /// Grows every enemy by 1.5 for the remaining extasy time and tints the boss red; setState and
    /// the walking updates put the original color back.
    /// </summary>
    public void SetGiantEnemies()
    {
        _hEnemyManager.giantAllEnemies(1.5f, _fExtasyDuration, null);
        _currentRenderer.material.color = ExtasyColor;
    }

    /// <summary>
    /// Does nothing until StartStunEffect sets bStunAttack. Then it charges toward the captured
    /// TargetLastPosition at stun speed. Inside attack radius it turns until within 15 degrees,
    /// then restores normal speed and animation speed and switches to melee.
    /// </summary>
    void _updateStunAttack()
    {
        if (bStunAttack)
        {
            ResumeNavigation();

            if (_goTarget)
            {
                float fMaxAngle = 15f;
                if(Vector3.Distance(TargetLastPosition, this.EnemyTransform.position) <= _fAttackRadius[_iCurrentAngry])
                {
                    if (Vector3.Angle(this.transform.forward, TargetLastPosition - this.transform.position) > fMaxAngle)
                    {
                        this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.LookRotation(new Vector3(TargetLastPosition.x, this.transform.position.y, TargetLastPosition.z) - this.transform.position), rotationSpeed * Time.deltaTime);
                    }
                    else
                    {
                        this.bStunAttack = false;
                        NavigationAgent.speed = _fNavSpeed;
                        NavigationAgent.acceleration = _fNavAccel;
                        SetAnimationSpeed(1);
                        switchMainState();
                        setState(ORNAK_STATE.STATE_MELEE_ATTACK);
                    }
                }

                SetDestination(TargetLastPosition, true);
            }
        }
    }

    /// <summary>
    /// A speed of 0, the default, means the stun walk speed; setState always passes 1.
    /// </summary>
    public void SetAnimationSpeed(float speed = 0)
    {
        if(speed == 0)
        {
            speed = _fStunWalkAnimSpeed;
        }
        animationController.speed = speed;
    }

    /// <summary>
    /// Starts the charge, shakes the camera for fCamShakeDuration and stuns every hero for this
    /// phase's timeStuned. A hero index of -1 is passed as the source.
    /// </summary>
    private void StartStunEffect()
    {
        bStunAttack = true;

        iTween.ShakeRotation(cam, iTween.Hash("x", 0.5f, "y", 0.5f, "time", fCamShakeDuration));
        for (int i = 0; i < _hHeroes.Length; i++)
        {
            _hHeroes[i].addStatusEffect(-1, CStatusEfectManager.STATUS_EFFECT.STATUS_STUNNED, timeStuned[_iCurrentAngry]);
        }
    }

    /// <summary>
    /// Boosts the agent to speed 15 and acceleration 50 for the given time, then restores the
    /// values read at the start, overwriting any change made during the wait.
    /// </summary>
    IEnumerator acceleration(float time)
    {
        float Speed = NavigationAgent.speed;
        float Acceleration = NavigationAgent.acceleration;
        NavigationAgent.speed = 15f;
        NavigationAgent.acceleration = 50f;
        yield return new WaitForSeconds(time);
        NavigationAgent.speed = Speed;
        NavigationAgent.acceleration = Acceleration;
    }

    /// <summary>
    /// Keeps the boss still, caps animation speed at 1 after a stun charge, plays the alternating
    /// swing, and each frame decides _canAttack from a 15-degree cone and the attack radius.
    /// </summary>
    void _updateMeleeAttack()
    {
        StopNavigation();
        if (animationController.speed > 1.0f)
        {
            animationController.speed = 1.0f;
        }

        float fMaxAngle = 15f;

        if(_bAttack)
		{		
            _playAnimation("Attack1");		
        }
        else
        {
			_playAnimation("Attack2");
        }

        if (_goTarget && Vector3.Angle(this.transform.forward, _goTarget.transform.position - this.transform.position) < fMaxAngle && TargetDistance < _fAttackRadius[_iCurrentAngry])
        {

            _canAttack = true;

        }
        else
        {
            _canAttack = false;
        }
		
		
    }

    /// <summary>
    /// Before the intro has finished, the first call ends it and enters phase 1. After that, each
    /// call flips _bAttack so Attack1 and Attack2 alternate, and returns to chasing if the target
    /// has left the attack cone or range.
    /// </summary>
    public void FinishMeleeAttack()
    {
        if (finishedIntro)
        {
            if (_bAttack)
            {
                _bAttack = !_bAttack;
            }
            else
            {
                _bAttack = !_bAttack;
            }

            if (!_canAttack)
            {
                setState(ORNAK_STATE.STATE_CHASE);
            }
        }
        else
        {
            finishedIntro = true;
            setMainState(ORNAK_MAINSTATE.MAINSTATE1);
        }
    }

    /// <summary>
    /// Going to standby immediately moves on to chase with a fresh target.
    /// </summary>
    private void EndChangePhase()
    {
        setState(ORNAK_STATE.STATE_STANDBY);
    }

    /// <summary>
    /// Ground slam. It records the target's position for a later stun charge, plays the hit effect
    /// at the chosen origin, and tests two spheres of this phase's radius, one there and one at
    /// hitFront. Heroes in a sphere take this phase's melee damage and raise a damage event; other
    /// enemies lose 10000 life. A hero inside both spheres is hit twice.
    /// </summary>
    private void groundEffect(int position = 2)
    {
        Vector3 HitPosition = this.transform.position;

        if (_goTarget != null)
        {
            TargetLastPosition = TargetTransform.position;
        }

        switch (position)
        {
            case 0: HitPosition = hitLeft.position; break;
            case 1: HitPosition = hitRight.position; break;
            case 2: HitPosition = new Vector3(hitForward.position.x, hitForward.position.y, hitForward.position.z); break;
        }

        hitGroundEffect.transform.position = HitPosition;
        hitGroundEffect.Play();
		
		hEventHeroReceiveDamage = new CEventHeroReceiveDamage();
		
        float radius = areaGroundMeleeRadius[_iCurrentAngry];
        Collider[] hitColliders = Physics.OverlapSphere(HitPosition, radius);
        Collider[] hitCollidersFront = Physics.OverlapSphere(hitFront.position, radius);
        CHero _hHero = null;
		CEnemy _hEnemy = null;

        for (int i = 0; i < hitColliders.Length; i++)
        {
            _hHero = hitColliders[i].GetComponent<CHero>();
            _hEnemy = hitColliders[i].GetComponent<CEnemy>();

            if (_hHero != null)
            {
                _hHero.CauseDamage(viDamageMeleeAttack[_iCurrentAngry], this);                	
				
				hEventHeroReceiveDamage.fTime = Time.time;
				hEventHeroReceiveDamage.goOwner = this.gameObject;
				hEventHeroReceiveDamage.goHero = _hHero.gameObject;
				hEventHeroReceiveDamage.iDamage = viDamageMeleeAttack[_iCurrentAngry];
				
                _hEventManager.newEvent(hEventHeroReceiveDamage, true, 0f);
            }
            else if (_hEnemy != null)
            {
                _hEnemy.addLife (-10000);
            }
        }
        for (int i = 0; i < hitCollidersFront.Length; i++)
        {
            _hHero = hitCollidersFront[i].GetComponent<CHero>();
            _hEnemy = hitCollidersFront[i].GetComponent<CEnemy>();

            if (_hHero != null)
            {
                _hHero.CauseDamage(viDamageMeleeAttack[_iCurrentAngry], this);                	
				
				hEventHeroReceiveDamage.fTime = Time.time;
				hEventHeroReceiveDamage.goOwner = this.gameObject;
				hEventHeroReceiveDamage.goHero = _hHero.gameObject;
				hEventHeroReceiveDamage.iDamage = viDamageMeleeAttack[_iCurrentAngry];
				
                _hEventManager.newEvent(hEventHeroReceiveDamage, true, 0f);
            }
            else if (_hEnemy != null)
            {
                _hEnemy.addLife (-10000);
            }
        }

        PlaySoundAnimEvent(7);
    }

    /// <summary>
    /// Walks toward the target and clears any tint. When the clueless countdown runs out it
    /// switches to wandering and reloads the countdown. Inside attack radius the boss turns toward
    /// the target on the horizontal plane only, and starts melee once within 15 degrees.
    /// </summary>
    void _updateChase()
    {
		if(!animationController.GetBool("Walk"))
		{
			_playAnimation("Walk");
		}

        if (_currentRenderer.material.color != OriginalColor)
        {
            _currentRenderer.material.color = OriginalColor;
        }

        timeNormalClueless -= Time.deltaTime;
        if (timeNormalClueless <= 0)
        {
            setState(ORNAK_STATE.STATE_CLUELESS);
            timeNormalClueless = _timeNormalClueless;
        }		
		if (_goTarget)
		{
            float fMaxAngle = 15f;
            
			// TargetDistance > 0 excludes the stale zero that stays when no target distance has
			// been measured.
			if (TargetDistance <= _fAttackRadius[_iCurrentAngry] && TargetDistance > 0)
			{    
				if (Vector3.Angle(this.transform.forward, _goTarget.transform.position - this.transform.position) > fMaxAngle)
				{                        
					this.transform.rotation =  Quaternion.Slerp(this.transform.rotation, Quaternion.LookRotation(new Vector3(_goTarget.transform.position.x, this.transform.position.y, _goTarget.transform.position.z) - this.transform.position), rotationSpeed * Time.deltaTime);
				}
				else
				{
                    setState(ORNAK_STATE.STATE_MELEE_ATTACK);
                }
			}
			
            SetDestination(TargetTransform.position, true);
		}
    }

    /// <summary>
    /// Animation is driven by Animator bools: the previously set bool is cleared before the new one
    /// is set, so clips chosen through this helper are never active together.
    /// </summary>
    void _playAnimation(string anim)
    {
        if (_sCurrentAnimation != null)
        {
            animationController.SetBool(_sCurrentAnimation, false);
        }
        animationController.SetBool(anim, true);
        _sCurrentAnimation = anim;

    }
	
	/// <summary>
	/// Clears the given bool, turns Walk on and records Walk as the current animation.
	/// </summary>
	void PlayAnimationWalk(string anim)
	{
        animationController.SetBool(anim, false);
		animationController.SetBool("Walk", true);
        _sCurrentAnimation = "Walk";
	} 

    /// <summary>
    /// Sets the phase index, smoke look and phase countdown. Phase 1 also returns control to player
    /// 0, unblocks the level, puts it in game state, activates heroes and starts chasing. Phases 2
    /// and 3 play the change-phase animation. MAX matches no case and keeps the previous index.
    /// </summary>
    public void setMainState(ORNAK_MAINSTATE mainState)
    {
        _mainState = mainState;

		ParticleSystem.EmissionModule em = smokeBack.emission;
		switch (mainState)
		{
			case ORNAK_MAINSTATE.MAINSTATE1: em.enabled = true; smokeBack.startColor = Color.white;
				_iCurrentAngry = 0;
				_timeNormal1 = timeNormal[_iCurrentAngry];
				_hInputManager.getPlayerController(0).setActiveLeftJoystick(true);
				_hInputManager.getPlayerController(0).setActiveRightJoystick(true);		
				_hLevelManager.setBlockedAll(false,false,false,false);
				_hLevelManager.setState(CLevelManager.STATES.STATE_GAME);
				for (int i = 0; i < _hHeroes.Length; i++)
				{
					_hHeroes[i].pauseHeroShield(false);
					_hHeroes[i].setActiveHero(true);
				}
			
                setState(ORNAK_STATE.STATE_STANDBY); break;
			case ORNAK_MAINSTATE.MAINSTATE2: em.enabled = true; smokeBack.startColor = Color.grey;  smokeBack.startSize = sizeSmoke;
				_iCurrentAngry = 1;
				_timeNormal2 = timeNormal[_iCurrentAngry];
                setState(ORNAK_STATE.STATE_CHANGEPHASE); break;
			case ORNAK_MAINSTATE.MAINSTATE3: smokeBack.startSize = sizeSmoke * 2; smokeBack.startColor = Color.black;
				_iCurrentAngry = 2;
				_timeNormal3 = timeNormal[_iCurrentAngry];
                setState(ORNAK_STATE.STATE_CHANGEPHASE); break;		
        }
        // The clueless countdown is drawn between 3 and timeNormal minus timeInClueless; with 12
        // and 4 it is a random float from 3 to 8.
        _timeNormalClueless = timeNormal[_iCurrentAngry] - timeInClueless[_iCurrentAngry];
        _timeNormalClueless = Random.Range(3, _timeNormalClueless);
        timeNormalClueless = _timeNormalClueless;
    }

    /// <summary>
    /// Every change resets the step counter, animation speed and tint before the per-state setup.
    /// Navigation, the crush trigger and the damage colliders are switched for each state as
    /// follows.
    /// </summary>
    public void setState(ORNAK_STATE state)
    {
        _iStatePhase = 0;
        _state = state;
        SetAnimationSpeed(1);
        _currentRenderer.material.color = OriginalColor;
        switch (state)
        {
            case ORNAK_STATE.STATE_INTRO: break;
            case ORNAK_STATE.STATE_CHASE:
                _goCrushEnemiesTrigger.SetActive(true);
                SetNearestTarget();

                _playAnimation("Walk");
                ResumeNavigation();

                EnableSelfDamage();
                break;
            case ORNAK_STATE.STATE_CLUELESS:
                _goCrushEnemiesTrigger.SetActive(true); 
                _playAnimation("Walk");
                _b180Turn = true;
                EnableSelfDamage();
                break;
            // Standby only retargets and clears special-attack bools, then calls setState again to
            // enter chase in the same call.
            case ORNAK_STATE.STATE_STANDBY: 
                SetNearestTarget();
                SetAnimBoolsFalse();

                setState(ORNAK_STATE.STATE_CHASE);
                break;
			case ORNAK_STATE.STATE_MELEE_ATTACK:
                _goCrushEnemiesTrigger.SetActive(false);
                NavigationAgent.speed = _fNavSpeed;
                NavigationAgent.acceleration = _fNavAccel;
                EnableSelfDamage();
                break;
            // The boss stays still in Shock2 with stun-speed settings loaded; movement starts once
            // StartStunEffect sets bStunAttack.
            case ORNAK_STATE.STATE_STUN_ATTACK:
                _goCrushEnemiesTrigger.SetActive(true);
                SetNearestTarget();
                StopNavigation();
                _playAnimation("Shock2");
                NavigationAgent.speed = fStunMoveSpeed;
                NavigationAgent.acceleration = fStunMoveAccel;

                DisableSelfDamage();
                break;
			case ORNAK_STATE.STATE_EXTASY:
                _goCrushEnemiesTrigger.SetActive(false);
                StopNavigation();
                StandStillPosition = this.transform.position;
                _fExtasyDuration = timeInExtasy[_iCurrentAngry];
                _playAnimation("Extasy");


                DisableSelfDamage();
                break;
            case ORNAK_STATE.STATE_VULCAN:
                _numberOfRocks = numberRocks[_iCurrentAngry];
                _goCrushEnemiesTrigger.SetActive(false);
                StandStillPosition = this.transform.position;
                _playAnimation("Volcano");
                animationController.SetFloat("VolcanoSpeed", volcanoShotSpeed[_iCurrentAngry]);

                DisableSelfDamage();
                break;
            // Stopping every coroutine cancels pending wander endings, rock drops and hit flashes,
            // so bClueless is re-armed here for the next wander.
            case ORNAK_STATE.STATE_CHANGEPHASE:
                _goCrushEnemiesTrigger.SetActive(false);
                StopAllCoroutines();
                bClueless = true;
                StopNavigation();

                _currentRenderer.material.color = OriginalColor;
                _playAnimation("ChangePhase");
                DisableSelfDamage();

                break;
            // Setting MAX stops phase checks; _updateDeath then runs the death sequence.
            case ORNAK_STATE.STATE_DEATH:
                _goCrushEnemiesTrigger.SetActive(false);
                StopAllCoroutines();
                _currentRenderer.material.color = OriginalColor;
                StopNavigation();
                StandStillPosition = this.transform.position;
				setMainState(ORNAK_MAINSTATE.MAX);
                DisableSelfDamage();
                break;
        }
    }

    /// <summary>
    /// Only the current phase's countdown ticks, and only while chasing or wandering; special
    /// attacks and melee pause it.
    /// </summary>
    public void initUpdate()
    {
        if(_state == ORNAK_STATE.STATE_CHASE || _state == ORNAK_STATE.STATE_CLUELESS)
        {
            switch (_mainState)
            {
                case ORNAK_MAINSTATE.MAINSTATE1: _timeNormal1 -= Time.deltaTime; break;
                case ORNAK_MAINSTATE.MAINSTATE2: _timeNormal2 -= Time.deltaTime; break;
                case ORNAK_MAINSTATE.MAINSTATE3: _timeNormal3 -= Time.deltaTime; break;
            }
        }
    }

    /// <summary>
    /// Asks the level manager for a target near the boss; TargetTransform is updated only when one
    /// is found.
    /// </summary>
    private void SetNearestTarget()
    {	
        _goTarget = _hLevelManager.getTarget(true, false, EnemyTransform.position);
        if (_goTarget != null)
        {
            TargetTransform = _goTarget.transform;
        }
    }

    /// <summary>
    /// Resets the shader intensity, starts the hit flash and HUD blink, and returns true only when
    /// this damage kills the boss.
    /// </summary>
    public override bool CauseDamage(int Damage, MonoBehaviour Source)
    {
        _currentRenderer.material.SetFloat("_Intensity", OriginalMaterialIntensity);
        // The materials array is written back to the renderer so the change to the first material
        // takes effect.
        Material[] mats = _currentRenderer.materials;
        mats[0].SetFloat("_Intensity", OriginalMaterialIntensity);
        _currentRenderer.materials = mats;
        StartCoroutine(damager());
        StartCoroutine(blinkLifeOrnak());

        return addLife (-Damage);
    }

    //Blink ornak and her life in the hud
    public IEnumerator blinkLifeOrnak()
    {
        yield return new WaitForSeconds(0.1f);

        if (Health > iMaxLife * 0.8)
        {
            goOrnakFace.SetActive(false);
            goLife1.SetActive(false);
            goLife2.SetActive(false);
            goLife3.SetActive(false);
            goLife4.SetActive(false);
            goLife5.SetActive(false);

            goOrnakHitFace.SetActive(true);
            goLifeHit1.SetActive(true);
            goLifeHit2.SetActive(true);
            goLifeHit3.SetActive(true);
            goLifeHit4.SetActive(true);
            goLifeHit5.SetActive(true);

            yield return new WaitForSeconds(0.1f);

            goOrnakFace.SetActive(true);
            goLife1.SetActive(true);
            goLife2.SetActive(true);
            goLife3.SetActive(true);
            goLife4.SetActive(true);
            goLife5.SetActive(true);

            goOrnakHitFace.SetActive(false);
            goLifeHit1.SetActive(false);
            goLifeHit2.SetActive(false);
            goLifeHit3.SetActive(false);
            goLifeHit4.SetActive(false);
            goLifeHit5.SetActive(false);
        }
        else if(Health <= iMaxLife * 0.8f && Health > iMaxLife * 0.6f){
            goOrnakFace.SetActive(false);
            goLife1.SetActive(false);
            goLife2.SetActive(false);
            goLife3.SetActive(false);
            goLife4.SetActive(false);

            goOrnakHitFace.SetActive(true);
            goLifeHit1.SetActive(true);
            goLifeHit2.SetActive(true);
            goLifeHit3.SetActive(true);
            goLifeHit4.SetActive(true);

            yield return new WaitForSeconds(0.1f);

            goOrnakFace.SetActive(true);
            goLife1.SetActive(true);
            goLife2.SetActive(true);
            goLife3.SetActive(true);
            goLife4.SetActive(true);

            goOrnakHitFace.SetActive(false);
            goLifeHit1.SetActive(false);
            goLifeHit2.SetActive(false);
            goLifeHit3.SetActive(false);
            goLifeHit4.SetActive(false);
        }
        else if (Health <= iMaxLife * 0.6f && Health > iMaxLife * 0.4f)
        {
            goOrnakFace.SetActive(false);
            goLife1.SetActive(false);
            goLife2.SetActive(false);
            goLife3.SetActive(false);

            goOrnakHitFace.SetActive(true);
            goLifeHit1.SetActive(true);
            goLifeHit2.SetActive(true);
            goLifeHit3.SetActive(true);

            yield return new WaitForSeconds(0.1f);

            goOrnakFace.SetActive(true);
            goLife1.SetActive(true);
            goLife2.SetActive(true);
            goLife3.SetActive(true);

            goOrnakHitFace.SetActive(false);
            goLifeHit1.SetActive(false);
            goLifeHit2.SetActive(false);
            goLifeHit3.SetActive(false);
        }
        else if (Health <= iMaxLife * 0.4f && Health > iMaxLife * 0.2f)
        {
            goOrnakFace.SetActive(false);
            goLife1.SetActive(false);
            goLife2.SetActive(false);

            goOrnakHitFace.SetActive(true);
            goLifeHit1.SetActive(true);
            goLifeHit2.SetActive(true);

            yield return new WaitForSeconds(0.1f);

            goOrnakFace.SetActive(true);
            goLife1.SetActive(true);
            goLife2.SetActive(true);

            goOrnakHitFace.SetActive(false);
            goLifeHit1.SetActive(false);
            goLifeHit2.SetActive(false);

        }
        else if (Health <= iMaxLife * 0.2f && Health > 0f)
        {
            goOrnakFace.SetActive(false);
            goLife1.SetActive(false);

            goOrnakHitFace.SetActive(true);
            goLifeHit1.SetActive(true);

            yield return new WaitForSeconds(0.1f);

            goOrnakFace.SetActive(true);
            goLife1.SetActive(true);

            goOrnakHitFace.SetActive(false);
            goLifeHit1.SetActive(false);
        } 
    }
    /// <summary>
    /// Ignored once Health is zero or below, so a dead boss cannot be revived or killed twice.
    /// Positive values heal without a cap at iMaxLife. The HUD is redrawn after every change, and
    /// reaching zero enters STATE_DEATH and returns true.
    /// </summary>
    public bool addLife(int iLife)
    {
        if (Health <= 0)
            return false;

        Health += iLife;
        showOrnakLife();

        if (Health <= 0)
        {
            setState(ORNAK_STATE.STATE_DEATH);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Waits 0.1 s, doubles the shader intensity for 0.1 s, then restores the stored base value.
    /// </summary>
    public IEnumerator damager()
    {
        yield return new WaitForSeconds(0.1f);
        _currentRenderer.material.SetFloat("_Intensity", OriginalMaterialIntensity * 2);
        Material[] mats = _currentRenderer.materials;
        mats[0].SetFloat("_Intensity", OriginalMaterialIntensity * 2);
        _currentRenderer.materials = mats;

        yield return new WaitForSeconds(0.1f);
        _currentRenderer.material.SetFloat("_Intensity", OriginalMaterialIntensity);
        mats = _currentRenderer.materials;
        mats[0].SetFloat("_Intensity", OriginalMaterialIntensity);
        _currentRenderer.materials = mats;
    }


    /// <summary>
    /// Empty override, so no status effect is ever applied to the boss; isStatusEffectActivate
    /// below reports none as active.
    /// </summary>
    public override void addStatusEffect(int HeroIndex, CStatusEfectManager.STATUS_EFFECT statusEffect, float fTime)
    {

    }


    public override bool isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT statusEffect)
    {
        return false;
    }
	
    /// <summary>
    /// Keeps the boss pinned. The first frame plays the death animation and sound, clears the
    /// level's remaining units and marks the level complete; later frames do nothing.
    /// </summary>
    private void _updateDeath()
	{
        this.transform.position = StandStillPosition;
        switch (_iStatePhase)
		{
		    case 00:
			    _iStatePhase++;		
				_playAnimation("Death");
                PlaySoundClip(ornakAudio[3], 0.7f, false);
                _hLevelManager.dissapearAndKillAll();
				_hLevelManager.setState(CLevelManager.STATES.STATE_COMPLETE_LEVEL);
				break;
				
			case 01:
				break;
		}
	}

    public void SetDeathBoolFalse()
    {
        animationController.SetBool("Death", false);
    }
	
	 /// <summary>
	 /// Maps level pause and resume onto pauseBoss and resumeBoss; other level states are ignored.
	 /// </summary>
	 private void LevelStateChanged(CLevelManager.STATES State)
    {
        switch(State)
        {
			case CLevelManager.STATES.STATE_PAUSE:
				pauseBoss();
				break;
			case CLevelManager.STATES.STATE_RESUME:
				resumeBoss();
				break;
        }
    }

    private void SetDestination(Vector3 TargetPosition)
    {
        SetDestination(TargetPosition, false);
    }

    /// <summary>
    /// Re-paths only when the interval has elapsed and the target moved more than 0.2 units since
    /// the last sent destination. Passing true zeroes the interval so only the movement check
    /// applies. After a re-path the interval follows TargetDistance: 32.5 units gives InverseLerp
    /// (32.5 - 5) / 55 = 0.5 and Lerp 0.5 to 6 = 3.25 s.
    /// </summary>
    private void SetDestination(Vector3 TargetPosition, bool BeginImmediately)
    {
        UpdateNavigationPathTimer += Time.deltaTime;

        if (BeginImmediately)
            UpdateNavigationPathInterval = 0f;

        if (UpdateNavigationPathTimer >= UpdateNavigationPathInterval)
        {
            bool TargetChangedPosition = CheckIfTargetChangedPosition(TargetPosition, ChangedPositionThreshold);

            if (TargetChangedPosition)
            {
                NavigationAgent.SetDestination(TargetPosition);
                ResumeNavigation();

                float timerInterval = Mathf.Clamp(TargetDistance, UpdateNavigationMinDistance, UpdateNavigationMaxDistance);
                timerInterval = Mathf.InverseLerp(UpdateNavigationMinDistance, UpdateNavigationMaxDistance, timerInterval);
                timerInterval = Mathf.Lerp(UpdateNavigationMinInterval, UpdateNavigationMaxInterval, timerInterval);

                UpdateNavigationPathInterval = timerInterval;
                UpdateNavigationPathTimer = 0f;
            }
        }

    }

    /// <summary>
    /// Updates OldTargetPosition as a side effect when it returns true, so the next comparison is
    /// against the newly sent destination.
    /// </summary>
    private bool CheckIfTargetChangedPosition(Vector3 TargetPosition, float Threshold)
    {
        float distance = Vector3.Distance(TargetPosition, OldTargetPosition);

        if (distance > Threshold)
        {
            OldTargetPosition = TargetPosition;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Halts the agent without clearing its path, so ResumeNavigation continues along the same
    /// route.
    /// </summary>
    private void StopNavigation()
    {
        NavigationAgent.Stop();
    }

    private void ResumeNavigation()
    {
        NavigationAgent.Resume();
    }


    /// <summary>
    /// Loads the level XML from Resources and reads the first boss under the fixed node path. Life
    /// is scaled by player count and Health starts full. Each behavior list has its child elements
    /// read in order into indexes 0, 1, 2. Floats are parsed with the invariant culture, so they
    /// need a dot as decimal separator. A missing node or a malformed number throws.
    /// </summary>
    public void setConfig()
    {
		TextAsset config_xml = (TextAsset) Resources.Load("Data/Levels/SinglePlayer/World_3/Level_3_9", typeof(TextAsset));
        XmlDocument xmlMission = new XmlDocument();
        xmlMission.LoadXml(config_xml.text); 
        XmlNode config = xmlMission.SelectSingleNode("level/missions/mission/zones/zone/bosses");
		XmlNode boss = config.SelectSingleNode("boss");
        iMaxLife = int.Parse(boss.SelectSingleNode("life").InnerText);
        // With base life 800 and 2 players: 800 + (int)(1 * 0.25 * 800) = 1000.
        iMaxLife += (int)((CoreSingleton.instance.matchConfiguration.getNumPlayers() - 1) * LifeMultiplierByNumberOfPlayers * iMaxLife);
		Health = iMaxLife;

            //Behavior
            XmlNode behavior = boss.SelectSingleNode("behavior");

            int ind = 0;
            foreach (XmlNode timestuned in behavior.SelectSingleNode("timeStuned"))
            {
                timeStuned[ind] = float.Parse(timestuned.InnerText, CultureInfo.InvariantCulture); ind++;
            }
            ind = 0;
            foreach (XmlNode num_rock in behavior.SelectSingleNode("numberRocks")) {
                numberRocks[ind] = int.Parse(num_rock.InnerText); ind++;
            }
            ind = 0;
            foreach (XmlNode vol_speed in behavior.SelectSingleNode("volcanoShotSpeed")) {
                volcanoShotSpeed[ind] = float.Parse(vol_speed.InnerText, CultureInfo.InvariantCulture); ind++;
            }
            ind = 0;
            foreach (XmlNode area in behavior.SelectSingleNode("areaGroundMeleeRadius"))
            {
                areaGroundMeleeRadius[ind] = float.Parse(area.InnerText, CultureInfo.InvariantCulture); ind++;
            }
            ind = 0;
            foreach (XmlNode normal in behavior.SelectSingleNode("timeNormal"))
            {
                timeNormal[ind] = float.Parse(normal.InnerText, CultureInfo.InvariantCulture); ind++;
            }
            ind = 0;
            foreach (XmlNode clueless in behavior.SelectSingleNode("timeInClueless"))
            {
                timeInClueless[ind] = float.Parse(clueless.InnerText, CultureInfo.InvariantCulture); ind++;
            }
            ind = 0;
            foreach (XmlNode extasy in behavior.SelectSingleNode("timeInExtasy"))
            {
                timeInExtasy[ind] = float.Parse(extasy.InnerText, CultureInfo.InvariantCulture); ind++;
            }
            ind = 0;
            foreach (XmlNode atckRadius in behavior.SelectSingleNode("fAttackRadius"))
            {
                _fAttackRadius[ind] = float.Parse(atckRadius.InnerText, CultureInfo.InvariantCulture); ind++;
            }
            ind = 0;
            foreach (XmlNode atckmDamage in behavior.SelectSingleNode("viDamageMeleeAttack"))
            {
                viDamageMeleeAttack[ind] = int.Parse(atckmDamage.InnerText); ind++;
            }
    }
	
	/// <summary>
	/// Relies on the BossHUD layout: child 0 holds the face at index 3 and the hit face at index 4,
	/// and children 1 to 5 each hold a normal life icon at index 0 and its hit icon at index 1. It
	/// sets the face sprites, caches the UISprites and shows the face and five normal icons.
	/// </summary>
	private void setOrnakHud()
	{
		goOrnakFace = _hHud.BossHUD.transform.GetChild(0).GetChild (3).gameObject;
		goOrnakHitFace = _hHud.BossHUD.transform.GetChild(0).GetChild (4).gameObject;

        if (goOrnakFace.GetComponent<UISprite>() != null)
        {
            goOrnakFace.GetComponent<UISprite>().spriteName = "face_ornak";
        }
        if (goOrnakHitFace.GetComponent<UISprite>() != null)
        {
            goOrnakHitFace.GetComponent<UISprite>().spriteName = "face_ornak_hit";
        }

        goLife1 = _hHud.BossHUD.transform.GetChild(1).GetChild (0).gameObject;
		goLifeHit1 = _hHud.BossHUD.transform.GetChild(1).GetChild (1).gameObject;

		goLife2 = _hHud.BossHUD.transform.GetChild(2).GetChild (0).gameObject;
		goLifeHit2 = _hHud.BossHUD.transform.GetChild(2).GetChild (1).gameObject;

		goLife3 = _hHud.BossHUD.transform.GetChild(3).GetChild (0).gameObject;
		goLifeHit3 = _hHud.BossHUD.transform.GetChild(3).GetChild (1).gameObject;

		goLife4 = _hHud.BossHUD.transform.GetChild(4).GetChild (0).gameObject;
		goLifeHit4 = _hHud.BossHUD.transform.GetChild(4).GetChild (1).gameObject;

		goLife5 = _hHud.BossHUD.transform.GetChild(5).GetChild (0).gameObject;
		goLifeHit5 = _hHud.BossHUD.transform.GetChild(5).GetChild (1).gameObject;

		
		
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
		goOrnakFace.SetActive(true);
		goLife1.SetActive(true);
		goLife2.SetActive(true);
		goLife3.SetActive(true);
		goLife4.SetActive(true);
		goLife5.SetActive(true);
	}
	
	/// <summary>
	/// Splits life into five 20% icons; the icon for the current bracket fades in 0.1 alpha steps,
	/// and icons above it get the sprite life_boss02. With iMaxLife 1000 and Health 550, the
	/// 60%–40% branch runs: 550 is not above 580 or 560 but is above 540, so heart3 and its overlay
	/// get alpha 0.8.
	/// </summary>
	private void showOrnakLife()
	{
		if (Health > iMaxLife * 0.8)
		{
			heart1.alpha = 1.0f;
			heart2.alpha = 1.0f;
			heart3.alpha = 1.0f;
			heart4.alpha = 1.0f;

			heartH1.alpha = 1.0f;
			heartH2.alpha = 1.0f;
			heartH3.alpha = 1.0f;
			heartH4.alpha = 1.0f;
			
			if ((Health <= iMaxLife) && (Health > iMaxLife * 0.98))
			{                     
				heart5.alpha = 1.0f;
				heartH5.alpha = 1.0f;
			}
			else if ((Health * 0.98 <= iMaxLife) &&  (Health > iMaxLife * 0.96))
			{
				heart5.alpha = 0.9f;
				heartH5.alpha = 0.9f;
			}
			else if ((Health * 0.96 <= iMaxLife) && (Health > iMaxLife * 0.94))
			{
				heart5.alpha = 0.8f;
				heartH5.alpha = 0.8f;
			}
			else if ((Health * 0.94 <= iMaxLife) && (Health > iMaxLife * 0.92))
			{
				heart5.alpha = 0.7f;
				heartH5.alpha = 0.7f;
			}
			else if ((Health * 0.92 <= iMaxLife) && (Health > iMaxLife * 0.9))
			{
				heart5.alpha = 0.6f;
				heartH5.alpha = 0.6f;
			}
			else if ((Health * 0.9 <= iMaxLife) && (Health > iMaxLife * 0.88))
			{
				heart5.alpha = 0.5f;
				heartH5.alpha = 0.5f;
			}
			else if ((Health * 0.88 <= iMaxLife) && (Health > iMaxLife * 0.86))
			{
				heart5.alpha = 0.4f;
				heartH5.alpha = 0.4f;
			}
			else if ((Health * 0.86 <= iMaxLife) && (Health > iMaxLife * 0.84))
			{
				heart5.alpha = 0.3f;
				heartH5.alpha = 0.3f;
			}
			else if((Health * 0.84 <= iMaxLife) && (Health > iMaxLife * 0.82))
			{
				heart5.alpha = 0.2f;
				heartH5.alpha = 0.2f;
			}
			else if ((Health * 0.82 <= iMaxLife) && (Health > iMaxLife * 0.8))
			{
                heart5.spriteName = "life_boss02";
				heartH5.alpha = 0f;
			}
		}
		else if (Health <= iMaxLife * 0.8 && Health > iMaxLife * 0.6)
		{
			
			heart1.alpha = 1.0f;
			heart2.alpha = 1.0f;
			heart3.alpha = 1.0f;
						
			heartH1.alpha = 1.0f;
			heartH2.alpha = 1.0f;
			heartH3.alpha = 1.0f;
			
			if ((Health <= iMaxLife * 0.8) && (Health > iMaxLife * 0.78))
			{                     
				heart4.alpha = 1.0f;
				heartH4.alpha = 1.0f;
			}
			else if ((Health * 0.78 <= iMaxLife) && (Health > iMaxLife * 0.76))
			{
				heart4.alpha = 0.9f;
				heartH4.alpha = 0.9f;
			}
			else if ((Health * 0.76 <= iMaxLife) && (Health > iMaxLife * 0.74))
			{
				heart4.alpha = 0.8f;
				heartH4.alpha = 0.8f;
			}
			else if ((Health * 0.74 <= iMaxLife) && (Health > iMaxLife * 0.72))
			{
				heart4.alpha = 0.7f;
				heartH4.alpha = 0.7f;
			}
			else if ((Health * 0.72 <= iMaxLife) && (Health > iMaxLife * 0.7))
			{
				heart4.alpha = 0.6f;
				heartH4.alpha = 0.6f;
			}
			else if ((Health * 0.7 <= iMaxLife) && (Health > iMaxLife * 0.68))
			{
				heart4.alpha = 0.5f;
				heartH4.alpha = 0.5f;
			}
			else if ((Health * 0.68 <= iMaxLife) && (Health > iMaxLife * 0.66))
			{
				heart4.alpha = 0.4f;
				heartH4.alpha = 0.4f;
			}
			else if ((Health * 0.66 <= iMaxLife) && (Health > iMaxLife * 0.64))
			{
				heart4.alpha = 0.3f;
				heartH4.alpha = 0.3f;
			}
			else if((Health * 0.64 <= iMaxLife) && (Health > iMaxLife * 0.62))
			{
				heart4.alpha = 0.2f;
				heartH4.alpha = 0.2f;
			}
			else if ((Health * 0.62 <= iMaxLife) && (Health > iMaxLife * 0.6))
			{
                heart4.spriteName = "life_boss02";
				heartH4.alpha = 0f;
			}
			
			heart5.spriteName = "life_boss02";
				
		}
		else if (Health <= iMaxLife * 0.6 && Health > iMaxLife * 0.4)
		{
			
			heart1.alpha = 1.0f;
			heart2.alpha = 1.0f;
						
			heartH1.alpha = 1.0f;
			heartH2.alpha = 1.0f;
			
			if ((Health <= iMaxLife * 0.6) && (Health > iMaxLife * 0.58))
			{                     
				heart3.alpha = 1.0f;
				heartH3.alpha = 1.0f;
			}
			else if ((Health * 0.58 <= iMaxLife) && (Health > iMaxLife * 0.56))
			{
				heart3.alpha = 0.9f;
				heartH3.alpha = 0.9f;
			}
			else if ((Health * 0.56 <= iMaxLife) && (Health > iMaxLife * 0.54))
			{
				heart3.alpha = 0.8f;
				heartH3.alpha = 0.8f;
			}
			else if ((Health * 0.54 <= iMaxLife) && (Health > iMaxLife * 0.52))
			{
				heart3.alpha = 0.7f;
				heartH3.alpha = 0.7f;
			}
			else if ((Health * 0.52 <= iMaxLife) && (Health > iMaxLife * 0.5))
			{
				heart3.alpha = 0.6f;
				heartH3.alpha = 0.6f;
			}
			else if ((Health * 0.5 <= iMaxLife) && (Health > iMaxLife * 0.48))
			{
				heart3.alpha = 0.5f;
				heartH3.alpha = 0.5f;
			}
			else if ((Health * 0.48 <= iMaxLife) && (Health > iMaxLife * 0.46))
			{
				heart3.alpha = 0.4f;
				heartH3.alpha = 0.4f;
			}
			else if ((Health * 0.46 <= iMaxLife) && (Health > iMaxLife * 0.44))
			{
				heart3.alpha = 0.3f;
				heartH3.alpha = 0.3f;
			}
			else if((Health * 0.44 <= iMaxLife) && (Health > iMaxLife * 0.42))
			{
				heart3.alpha = 0.2f;
				heartH3.alpha = 0.2f;
			}
			else if ((Health * 0.42 <= iMaxLife) && (Health > iMaxLife * 0.4))
			{
                heart3.spriteName = "life_boss02";
				heartH3.alpha = 0f;
			}
			
			
			heart4.spriteName = "life_boss02";
			heart5.spriteName = "life_boss02";
		}
		else if (Health <= iMaxLife * 0.4 && Health > iMaxLife * 0.2)
		{
			heart1.alpha = 1.0f;
						
			heartH1.alpha = 1.0f;
			
			if ((Health <= iMaxLife * 0.4) && (Health > iMaxLife * 0.38))
			{                     
				heart2.alpha = 1.0f;
				heartH2.alpha = 1.0f;
			}
			else if ((Health * 0.38 <= iMaxLife) && (Health > iMaxLife * 0.36))
			{
				heart2.alpha = 0.9f;
				heartH2.alpha = 0.9f;
			}
			else if ((Health * 0.36 <= iMaxLife) && (Health > iMaxLife * 0.34))
			{
				heart2.alpha = 0.8f;
				heartH2.alpha = 0.8f;
			}
			else if ((Health * 0.34 <= iMaxLife) && (Health > iMaxLife * 0.32))
			{
				heart2.alpha = 0.7f;
				heartH2.alpha = 0.7f;
			}
			else if ((Health * 0.32 <= iMaxLife) && (Health > iMaxLife * 0.3))
			{
				heart2.alpha = 0.6f;
				heartH2.alpha = 0.6f;
			}
			else if ((Health * 0.3 <= iMaxLife) && (Health > iMaxLife * 0.28))
			{
				heart2.alpha = 0.5f;
				heartH2.alpha = 0.5f;
			}
			else if ((Health * 0.28 <= iMaxLife) && (Health > iMaxLife * 0.26))
			{
				heart2.alpha = 0.4f;
				heartH2.alpha = 0.4f;
			}
			else if ((Health * 0.26 <= iMaxLife) && (Health > iMaxLife * 0.24))
			{
				heart2.alpha = 0.3f;
				heartH2.alpha = 0.3f;
			}
			else if((Health * 0.24 <= iMaxLife) && (Health > iMaxLife * 0.22))
			{
				heart2.alpha = 0.2f;
				heartH2.alpha = 0.2f;
			}
			else if ((Health * 0.22 <= iMaxLife) && (Health > iMaxLife * 0.2))
			{
                heart2.spriteName = "life_boss02";
				heartH2.alpha = 0f;
			}
			
			heart3.spriteName = "life_boss02";
			heart4.spriteName = "life_boss02";
			heart5.spriteName = "life_boss02";
		
		}
		else if (Health <= iMaxLife * 0.2 && Health > 0)
		{			
			if ((Health <= iMaxLife * 0.2) && (Health > iMaxLife * 0.18))
			{                     
				heart1.alpha = 1.0f;
				heartH1.alpha = 1.0f;
			}
			else if ((Health * 0.18 <= iMaxLife) && (Health > iMaxLife * 0.16))
			{
				heart1.alpha = 0.9f;
				heartH1.alpha = 0.9f;
			}
			else if ((Health * 0.16 <= iMaxLife) && (Health > iMaxLife * 0.14))
			{
				heart1.alpha = 0.8f;
				heartH1.alpha = 0.8f;
			}
			else if ((Health * 0.14 <= iMaxLife) && (Health > iMaxLife * 0.12))
			{
				heart1.alpha = 0.7f;
				heartH1.alpha = 0.7f;
			}
			else if ((Health * 0.12 <= iMaxLife) && (Health > iMaxLife * 0.1))
			{
				heart1.alpha = 0.6f;
				heartH1.alpha = 0.6f;
			}
			else if ((Health * 0.1 <= iMaxLife) && (Health > iMaxLife * 0.08))
			{
				heart1.alpha = 0.5f;
				heartH1.alpha = 0.5f;
			}
			else if ((Health * 0.08 <= iMaxLife) && (Health > iMaxLife * 0.06))
			{
				heart1.alpha = 0.4f;
				heartH1.alpha = 0.4f;
			}
			else if ((Health * 0.06 <= iMaxLife) && (Health > iMaxLife * 0.04))
			{
				heart1.alpha = 0.3f;
				heartH1.alpha = 0.3f;
			}
			else if((Health * 0.04 <= iMaxLife) && (Health > iMaxLife * 0.02))
			{
				heart1.alpha = 0.2f;
				heartH1.alpha = 0.2f;
			}
			else if ((Health * 0.02 <= iMaxLife) && (Health >= 0))
			{
                heart1.spriteName = "life_boss02";
				heartH1.alpha = 0f;
			}
			
			heart2.spriteName = "life_boss02";
			heart3.spriteName = "life_boss02";
			heart4.spriteName = "life_boss02";
			heart5.spriteName = "life_boss02";
			
		}
	}
}
