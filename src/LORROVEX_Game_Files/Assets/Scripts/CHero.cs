/*
 * Drives one player-controlled hero each frame: it reads the PlayerController, counts down timed
 * status effects, moves the hero through its NavMeshAgent velocity, fires the primary, secondary
 * and orbiting option weapons, and picks the animation to play. Effects are stored as per-effect
 * countdowns by addStatusEffect, which also spawns their visuals, and Update tears those visuals
 * down once isStatusEffectActivate turns false. Damage runs CauseDamage → addLife → die, gated by
 * the _fDamageTime invulnerability window. Awake caches managers and subscribes to events, and
 * start() must run after the identifier and colour are set, because it builds weapon and shield
 * tables indexed by type. Bullet time is broadcast through a static event that every hero handles
 * by changing Time.timeScale and compensating its own speeds.
 */
using UnityEngine;
using Rewired;
using System.Collections;
using System.Collections.Generic;

public class CHero : CCharacter
{
    private const float TIME_BEFORE_DISABLED_WHEN_DYING = 3.0f;

    /// <summary>
    /// Fraction of base life removed for each player beyond the first, applied in setMaxLife. With
    /// base 100 and 4 players: 100 - (int)(3 * 0.15 * 100) = 55.
    /// </summary>
    public const float LifeMultiplierByNumberOfPlayers = 0.15f;

    [Header("Renderers")]
    public Renderer HeroRenderer;
    public Renderer WeaponRenderer;

    /// <summary>
    /// Base movement speeds. Update picks one each frame from mud, speed, big, small and drunk
    /// state, and assigns it through CurrentSpeed, which scales it for bullet time.
    /// </summary>
    public float fNormalSpeed = 0;
    public float fDrunkSpeed = 0;
    public float fFastSpeed = 0;
    public float fBigSpeed = 0;
    public float fSmallSpeed = 0;
    /// <summary>
    /// Lets at most one stun or freeze countdown start a blink in a single frame. The tilt loop
    /// clears it and Update sets it back right after the loop.
    /// </summary>
    private bool _bTiltControl = true;

    [Header("Properties")]
    public float fGravity = -9.8f;

    [Header("Internal References")]
    public GameObject AuraGameobject;
    public Animation AuraAnimation;
    public ParticleSystem[] BootsParticles;

    public GameObject goFlash;

    public Transform leftOptionTR;
    public Transform rightOptionTR;
    public Transform leftOption2TR;
    public Transform rightOption2TR;
    public Transform leftOption3TR;
    public Transform rightOption3TR;
    /// <summary>
    /// Follow speeds for the option parents, indexed by the slot an option occupies (0 = first
    /// slot). Update reads indices 0 to 2, so the array needs at least three entries.
    /// </summary>
    public float[] OptionsDelayedVelocity;

    public Transform TransformWeapon;
    public GameObject goWeapon;
    public GameObject shotgunLeft, shotgunRight;

    /// <summary>
    /// Update sets the speed of these parents according to which slot options 2 and 3 currently
    /// fill.
    /// </summary>
    public OptionsDelayedMovement Option2Parent;
    public OptionsDelayedMovement Option3Parent;

    /// <summary>
    /// Used by OptionsEnd. An expiring option pair rises at optionsEscapeVelocity and its ball
    /// particles shrink at optionsScaleVelocity until it reaches optionsEscapeHeight, and then it
    /// is destroyed.
    /// </summary>
    public float optionsEscapeVelocity = 1;
    public float optionsEscapeHeight = 25;
    public float optionsScaleVelocity = 1;

    [Header("External References")]
    public Material[] mHero;
    /// <summary>
    /// Awake replaces each entry of mHero and mFlash with a cloned material, so per-hero colour
    /// changes do not touch the shared asset. start() indexes both arrays by the hero colour.
    /// </summary>
    public Material[] mFlash;

    public GameObject goDeathParticles;
    public GameObject goDeathParticles2;
    public GameObject goLevelUpParticles2;
    /// <summary>
    /// True for one second after levelUp. While it is set, the level-up particles follow the hero
    /// and the end of bullet time leaves Time.timeScale alone.
    /// </summary>
    [System.NonSerialized]
    public bool bLevelUp;

    // Status Efect
    private bool inv = false;
    /// <summary>
    /// True while the matching option pair exists in the scene. Only OptionsEnd clears these flags,
    /// after the escape animation finishes, so they can outlast the status effect by a few seconds.
    /// </summary>
    private bool bOption1;
    private bool bOption2;
    private bool bOption3;
    private bool bSacredDragon = false;
    private bool bBulletTime = false;
    /// <summary>
    /// Set in order (first free slot) each time an option pair is created.
    /// </summary>
    private bool bPosOption1 = false;
    private bool bPosOption2 = false;
    private bool bPosOption3 = false;
    private GameObject option1Left, option1Right;
    private GameObject option2Left, option2Right;
    private GameObject option3Left, option3Right;
    private GameObject sacredDragon;

    /// <summary>
    /// Chosen by addStatusEffectWindDragon, and read by Update while STATUS_WIND_DRAGON is active.
    /// </summary>
    private CEnemyGhoros.WIND_DIRECTION currentWindDirection = CEnemyGhoros.WIND_DIRECTION.LEFT_RIGHT;

    private Material matNormalBody;
    private Material matNormalWeapon;
    public Material matInvBody;

    /// <summary>
    /// Static, so every live hero subscribes in Awake and reacts to any hero's bullet time. The
    /// arguments are (enabled, time scale).
    /// </summary>
    public static event System.Action<bool, float> BulletTimeEnabled = null;

    /// <summary>
    /// The setter stores the speed multiplied by CompensatedTimeScale, so the hero keeps its
    /// real-time pace when Time.timeScale is lowered. With fNormalSpeed 6 and bullet-time scale
    /// 0.3, the stored value is 6 * (1 / 0.3) = 20.
    /// </summary>
    private float CurrentSpeed
    {
        get { return _fCurrentSpeed; }
        set { _fCurrentSpeed = value * CompensatedTimeScale; }
    }

    public bool isHeroBlocked()
    {
        return _bBlocked;
    }

    // NEW EFECTS STUFF

    private ExpNumberLog expNumber;
    /// <summary>
    /// Prefab cloned in start(). Its ExpNumberLog is bound to this hero on spawn.
    /// </summary>
    public GameObject expNumberGo;

    /// <summary>
    /// Awake fills these from the initial localScale: normal, double and half. Update steps
    /// localScale toward the active target by 0.1 per frame.
    /// </summary>
    private Vector3 tBigScale;
    private Vector3 tSmallScale;
    private Vector3 tNormalScale;
    /// <summary>
    /// Scaling mode: 0 = return to normal, 1 = growing (BIG), 2 = shrinking (SMALL). Update resets
    /// it to 0 once neither effect is active.
    /// </summary>
    private int iCanScale = 0;

    //------



    #region private class vars
    [System.NonSerialized]
    public int identifier;
    /// <summary>
    /// Hero kind, used to look up the level and life in the profile. Awake sets it to TYPE_MAX
    /// until setType is called.
    /// </summary>
    private CHeroManager.HERO_TYPES _type;
    private CHeroManager.HERO_COLORS _color;
    private int team;
    private CSoundManager _soundManager;
    private CLevelManager _levelManager;
    private PlayerController controller;
    //
    private CHeroManager.HERO_STATE _state;
    /// <summary>
    /// One entry per STATUS_EFFECT, each holding a countdown in seconds. An effect counts as active
    /// while its countdown is above zero and the hero is alive.
    /// </summary>
    private CStatusEfectManager.STRSTATUSEFFECT[] _statusEffect;
    /// <summary>
    /// Randomised on each drunk pickup. They invert and/or swap the walk axes while
    /// STATUS_EFFECT_DRUNK lasts.
    /// </summary>
    private bool _bEffectDRUNKInvX;
    private bool _bEffectDRUNKInvZ;
    private bool _bEffectDRUNKAsingXtoZ;
    private bool _bEffectDRUNKAsingZtoX;
    /// <summary>
    /// Already reduced by player count in setMaxLife. addLife caps healing at this value.
    /// </summary>
    private int _iMaxLife;
    private float _fCurrentSpeed;
    /// <summary>
    /// Invulnerability countdown in scaled seconds. While it is above zero, addLife ignores damage
    /// and CauseDamage deals nothing. It is set to 0.5 in versus and deathmatch and to 1.5
    /// otherwise, after a hit or a revive.
    /// </summary>
    private float _fDamageTime;
    private int _iNumKilledHeroes;
    private int _iNumKilledEnemies;
    private int _iNumKilledGnomes;
    private int _iNumPickedCrystals;
    private int _iNumPickedItems;
    private int _iNumPickedFlags;
    private int _iNumPickedWeapons;
    private int _iNumPickedShields;
    private bool _bIsDrunk;
    private Animation _animation;
    /// <summary>
    /// Name and playback time of the last animation started. _pause saves the time and _resume
    /// restarts the same clip from it.
    /// </summary>
    private string _sCurrentAnimation;
    private float _fAnimationTime;
    /// <summary>
    /// Indexed by CBullet.BULLET_TYPE. start() fills only the slots of weapons the manager gives
    /// this hero, so _primaryWeapon and _secondaryWeapon must name filled slots.
    /// </summary>
    private CWeapon[] _hWeapons;
    private CWeapon _hWeaponOption1_Left, _hWeaponOption1_Right;
    private CWeapon _hWeaponOption2_Left, _hWeaponOption2_Right;
    private CWeapon _hWeaponOption3_Left, _hWeaponOption3_Right;
    private CBullet.BULLET_TYPE _primaryWeapon;
    /// <summary>
    /// TYPE_MAX means no secondary weapon. Update resets it to TYPE_MAX when the weapon's update
    /// returns a negative value.
    /// </summary>
    private CBullet.BULLET_TYPE _secondaryWeapon;
    private CShield[] _hShields;
    private CShield.SHIELD_TYPE _currentShield;
    private CTrigger _hTrigger;
    /// <summary>
    /// Blink phase timers cycling from 0 to 0.2 seconds. The hero is hidden for the first 0.1 and
    /// shown for the next 0.1.
    /// </summary>
    private float _tiltShield;
    private float _tiltCharacter;
    /// <summary>
    /// While either _bBlocked or _bPause is set, Update pins the hero to _stayPosition and returns
    /// before movement, shooting and animation.
    /// </summary>
    private bool _bBlocked;
    private bool _bPause;
    private GameObject _goTarget;
    private GameObject _goTargetBoss;
    [System.NonSerialized]
    public CHud goHud;
    private CProfile goProfile;
    /// <summary>
    /// Set when BIG or SMALL turned the right stick off, so the next frame that reaches that point
    /// turns it back on.
    /// </summary>
    private bool _bHasChanged = false;
    //
    private Color _originalColorC;
    private Color _originalColorW;
    private float _originalIntensityC;
    private float _originalIntensityW;
    /// <summary>
    /// Shader property id for "_Intensity", cached in start(). Drunk and damage flashes use it to
    /// dim the materials, and the end of those effects uses it to restore them.
    /// </summary>
    private int ShaderIntensityID;
    private CWeaponManager hWeaponManager;
    private bool _bGodMode;
    private bool _bAutoShoot = false;
    private Vector3 vDir;
    /// <summary>
    /// Frames since the last auto-aim target search. The search runs when this reaches 5, so once
    /// every five frames.
    /// </summary>
    private int iFrameCount;
    private bool _bIsInMud;

    [Header("Audio Clips")]
    public AudioClip[] ACDamage;
    /// <summary>
    /// Created in Awake as a separate audio source for this hero's damage sounds.
    /// </summary>
    private AudioSource HeroAudioSource;
    //

    [System.NonSerialized]
    public bool isWaveCompleted = false;
    /// <summary>
    /// Set when an option ends while the hero still has health. Update then moves later options
    /// into the freed inner slot.
    /// </summary>
    private bool _option1Finished;
    private bool _option2Finished;

    private ParticleSystem _option1Left_Part, _option1Right_Part, _option2Left_Part, _option2Right_Part, _option3Left_Part, _option3Right_Part;

    private NavMeshAgent NavigationComponent;

    private PlayerBounds sceneLimits;

    private CActivePowerUpsHud _powerIcons;
    private float _powerDuration;

    /// <summary>
    /// Position recorded at the end of each frame's positioning step. While the hero is blocked or
    /// paused, it is restored each frame.
    /// </summary>
    private Vector3 _stayPosition;

    /// <summary>
    /// Marks that a hit started a blink. Update clears it once _fDamageTime runs out.
    /// </summary>
    private bool damageRecieved = false;

    /// <summary>
    /// Auto-aim ranges in world units: normal enemies within 12 and the boss within 50.
    /// </summary>
    private int _iAutoShootRadius = 12;
    private int _iAutoShootRadiusBoss = 50;

    /// <summary>
    /// Cached and reused by every damage flash, so each hit does not allocate a new wait object.
    /// </summary>
    private WaitForSeconds RedPlayerDamageDelay = new WaitForSeconds(0.5f);

    /// <summary>
    /// Equal to 1 / current bullet-time scale, or 1 outside bullet time. Speeds and animation rates
    /// are multiplied by it so they look unchanged in real time.
    /// </summary>
    private float CompensatedTimeScale = 1.0f;

    private Light ShootLight;
    /// <summary>
    /// Last whole number shown on the revive countdown, so the label text is only rewritten when it
    /// changes.
    /// </summary>
    private int OldReviveCountdown;

    #endregion

    #region MBehaviour
    /// <summary>
    /// Gathers managers and scene objects, resets counters and state, clones materials and
    /// subscribes to level, profile and bullet-time events. OnDestroy removes the same
    /// subscriptions. This must run before start(), which relies on hWeaponManager and goProfile.
    /// </summary>
    void Awake()
    {
        _soundManager = CGameManager.instanceSoundManager();
        _levelManager = CGameManager.instanceLevelManager();
        hWeaponManager = CGameManager.instanceWeaponManager();
        // Paired with the unsubscribe in OnDestroy, so a destroyed hero receives no pause or
        // resume calls.
        _levelManager.LevelStateChanged += this.LevelStateChanged;

        NavigationComponent = gameObject.GetComponent<NavMeshAgent>();
        HeroAudioSource = gameObject.AddComponent<AudioSource>();
        goHud = GameObject.Find("Hud").GetComponent<CHud>();
        goProfile = GameObject.Find("/Profile").GetComponent<CProfile>();
        goProfile.OnHeroLevelChanged += OnHeroLevelChanged;
        goProfile.OnAutoaimChange += OnAutoaimChange;

        _state = CHeroManager.HERO_STATE.ST_NULL;
        // Entries are value-type structs with a zero countdown, so every effect starts inactive.
        _statusEffect = new CStatusEfectManager.STRSTATUSEFFECT[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_MAX];
        _bEffectDRUNKInvX = _bEffectDRUNKInvZ = _bEffectDRUNKAsingXtoZ = _bEffectDRUNKAsingZtoX = false;
        _type = CHeroManager.HERO_TYPES.TYPE_MAX;
        _fDamageTime = 0.0f;
        // CompensatedTimeScale is still 1 here, so this stores fNormalSpeed unchanged.
        CurrentSpeed = fNormalSpeed;
        tBigScale = 2 * transform.localScale;
        tSmallScale = transform.localScale / 2;
        tNormalScale = transform.localScale;
        iCanScale = 0;
        _animation = GetComponent<Animation>();
        _primaryWeapon = CBullet.BULLET_TYPE.TYPE_SHOOT0;
        _secondaryWeapon = CBullet.BULLET_TYPE.TYPE_MAX;
        Achievements.AddWeaponsUsed(0);

        // Clones each material in place, so later edits affect only this hero.
        for (int ic = 0; ic < mHero.Length; ic++)
        {
            mHero[ic] = Instantiate(mHero[ic]) as Material;
        }
        for (int ic = 0; ic < mFlash.Length; ic++)
        {
            mFlash[ic] = Instantiate(mFlash[ic]) as Material;
        }

        _iNumKilledEnemies = 0;
        _iNumPickedCrystals = 0;
        _iNumPickedItems = 0;
        _iNumPickedWeapons = 0;
        _iNumPickedFlags = 0;
        _iNumKilledGnomes = 0;

        _bGodMode = false;

        // Also unsubscribed in OnDestroy. Every hero handles every broadcast, including its own.
        BulletTimeEnabled += CHero_BulletTimeEnabled;
    }

    /// <summary>
    /// Second-stage setup, called by the owning code after setIdentifier and setColor. Because
    /// identifier and _color drive every lookup here, calling it earlier selects the wrong weapons,
    /// HUD slot and materials.
    /// </summary>
    public void start()
    {
        _powerIcons = goHud.heroesHUD[identifier].ActivePowerUpsHud;

        isWaveCompleted = false;
        _option1Finished = false;
        _option2Finished = false;

        // Each weapon is stored at the index of its own bullet type, so the rest of the class can
        // read _hWeapons[(int)_primaryWeapon] directly. The primary starts as TYPE_SHOOT0, so that
        // weapon must be among those returned.
        _hWeapons = new CWeapon[(int)CBullet.BULLET_TYPE.TYPE_MAX];
        int iAmountOfWeapons = hWeaponManager.getAmountOfWeaponsOfHero(identifier);

        CWeapon weapon;
        int iIndex;
        for (int i = 0; i < iAmountOfWeapons; i++)
        {
            weapon = hWeaponManager.getHeroWeapon(identifier, i);
            iIndex = weapon.getBulletType();
            _hWeapons[iIndex] = weapon;
            _hWeapons[iIndex].setOwner(gameObject);
        }

        // The six option weapons come from the power-up manager, and each is given this hero as
        // owner.
        _hWeaponOption1_Left = (CGameManager.instancePowerUpManager()).weaponOption1_Left;
        _hWeaponOption1_Right = (CGameManager.instancePowerUpManager()).weaponOption1_Right;
        _hWeaponOption2_Left = (CGameManager.instancePowerUpManager()).weaponOption2_Left;
        _hWeaponOption2_Right = (CGameManager.instancePowerUpManager()).weaponOption2_Right;
        _hWeaponOption3_Left = (CGameManager.instancePowerUpManager()).weaponOption3_Left;
        _hWeaponOption3_Right = (CGameManager.instancePowerUpManager()).weaponOption3_Right;
        _hWeaponOption1_Left.setOwner(gameObject);
        _hWeaponOption1_Right.setOwner(gameObject);
        _hWeaponOption2_Left.setOwner(gameObject);
        _hWeaponOption2_Right.setOwner(gameObject);
        _hWeaponOption3_Left.setOwner(gameObject);
        _hWeaponOption3_Right.setOwner(gameObject);

        int iAmountOfShields = hWeaponManager.getAmountOfShieldsOfHero(identifier);
        // Shields are stored by their type value, so the types returned must fall within 0 to
        // iAmountOfShields - 1.
        _hShields = new CShield[iAmountOfShields];
        {
            CShield shield;
            for (int i = 0; i < iAmountOfShields; i++)
            {
                shield = hWeaponManager.getHeroShield(identifier, i);
                iIndex = (int)shield.type;
                _hShields[iIndex] = shield;
                _hShields[iIndex].setOwner(gameObject);
            }
        }

        _hTrigger = hWeaponManager.getHeroTrigger(identifier, 0);
        _hTrigger.setOwner(gameObject);

        ShaderIntensityID = Shader.PropertyToID("_Intensity");
        // Original colours and intensities, which the end of the drunk effect and the end of a
        // damage flash copy back.
        _originalColorC = HeroRenderer.material.color;
        _originalColorW = WeaponRenderer.material.color;
        _originalIntensityC = HeroRenderer.material.GetFloat(ShaderIntensityID);
        _originalIntensityW = WeaponRenderer.material.GetFloat(ShaderIntensityID);

        AuraGameobject.GetComponent<SetMeshVertexColors>().SetVertexColors(_color);

        // Falls back to the first body material when the colour index is past the array.
        if ((int)_color < mHero.Length) { matNormalBody = mHero[(int)_color]; }
        else { matNormalBody = mHero[0]; }

        goFlash.GetComponent<Renderer>().material = mFlash[(int)_color];
        HeroRenderer.material = matNormalBody;

        // Tints the speed-boot trail to the hero colour. Colours without a case keep the prefab
        // tint.
        switch (_color)
        {
            case CHeroManager.HERO_COLORS.COLOR_BLUE:
                BootsParticles[0].startColor = Color.blue;
                BootsParticles[1].startColor = Color.blue;
                break;
            case CHeroManager.HERO_COLORS.COLOR_GREEN:
                BootsParticles[0].startColor = Color.green;
                BootsParticles[1].startColor = Color.green;
                break;
            case CHeroManager.HERO_COLORS.COLOR_RED:
                BootsParticles[0].startColor = Color.red;
                BootsParticles[1].startColor = Color.red;
                break;
            case CHeroManager.HERO_COLORS.COLOR_YELLOW:
                BootsParticles[0].startColor = Color.yellow;
                BootsParticles[1].startColor = Color.yellow;
                break;
        }

        // Read after start() has accessed WeaponRenderer.material, so it holds the renderer's own
        // instance. Update restores it after invisibility.
        matNormalWeapon = WeaponRenderer.material;

        // The prefab references are replaced by scene instances, kept hidden until death or
        // level-up.
        goDeathParticles = Instantiate(goDeathParticles) as GameObject;
        goDeathParticles.SetActive(false);

        goDeathParticles2 = Instantiate(goDeathParticles2) as GameObject;
        goDeathParticles2.SetActive(false);

        goLevelUpParticles2 = Instantiate(goLevelUpParticles2) as GameObject;
        goLevelUpParticles2.SetActive(false);

        bLevelUp = false;
        // Auto-aim is only ever on in single-player survival below nightmare difficulty, and only
        // if the profile asks for it. OnAutoaimChange applies the same rule.
        _bAutoShoot = goProfile.getAutoShoot() && CoreSingleton.instance.matchConfiguration.getMode() == CGameManager.MODES.MODE_SURVIVAL_SP && goProfile.getDifficulty(false) != (int)CProfile.DIFFICULTY.DIFFICULTY_NIGHTMARE;

        GameObject newExpNumber = Instantiate(expNumberGo) as GameObject;
        expNumber = newExpNumber.GetComponent<ExpNumberLog>();

        CreateShootLight();
    }

    void OnDestroy()
    {
        _levelManager.LevelStateChanged -= this.LevelStateChanged;

        goProfile.OnHeroLevelChanged -= OnHeroLevelChanged;
        goProfile.OnAutoaimChange -= OnAutoaimChange;

        BulletTimeEnabled -= CHero_BulletTimeEnabled;
    }

    /// <summary>
    /// Keeps the same missing life across a level change, then adds 5% of the new maximum. With max
    /// 100 and current 70, a new max of 120 gives 90, plus 120 / 20 = 6, for 96.
    /// </summary>
    void OnHeroLevelChanged(int PlayerIndex)
    {
        levelUp();

        int LifeDifference = getMaxLife() - getCurrentLife();

        setMaxLife(goProfile.getHeroLife(goProfile.getLevelHero((int)_type, false)));
        setCurrentLife(getMaxLife() - LifeDifference);

        // Just a simple Life bonus
        addLife(getMaxLife() / 20);

        Debug.Log("CHero.  Hero level: " + goProfile.getLevelHero((int)_type));
    }

    /// <summary>
    /// Same condition as start(), re-evaluated when the profile setting changes.
    /// </summary>
    void OnAutoaimChange(bool Enabled)
    {
        _bAutoShoot = Enabled && CoreSingleton.instance.matchConfiguration.getMode() == CGameManager.MODES.MODE_SURVIVAL_SP && goProfile.getDifficulty(false) != (int)CProfile.DIFFICULTY.DIFFICULTY_NIGHTMARE;
    }

    public void setController(PlayerController controller)
    {
        this.controller = controller;
    }

    /// <summary>
    /// Enters ST_SPAWN. Update moves the hero to standby on the next frame.
    /// </summary>
    public void spawn()
    {
        setState(CHeroManager.HERO_STATE.ST_SPAWN);
    }

    void CreateShootLight()
    {
    }

    void EnableShootLight()
    {
    }

    void UpdateShootLight()
    {
    }

    void DisableShootLight()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Per-frame order: attached visuals and options, shield and trigger state, an early return
        // when blocked or paused, effect timers and speed, an early return when frozen, the state
        // switch, an early return when dead, weapons and aim, then walking and animation. Each
        // early return skips everything after it for that frame.
        if (bLevelUp && goLevelUpParticles2 != null)
        {
            goLevelUpParticles2.transform.position = getPosition();
        }

        // The weapon object sits outside the hero hierarchy and is copied onto the weapon socket
        // each frame.
        goWeapon.transform.position = TransformWeapon.position;
        goWeapon.transform.rotation = TransformWeapon.rotation;

        // The dragon object lives only while its effect timer runs. The first frame after expiry
        // destroys it.
        if (bSacredDragon && !isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_SACREDDRAGON))
        {
            Destroy(sacredDragon);
            bSacredDragon = false;
        }

        // Option balls follow the slot transforms on X and Z but keep their own height, so the
        // rise in OptionsEnd is not overwritten. Once the effect ends, or the level completes or
        // ends in game over, OptionsEnd runs every frame until the pair has flown away.
        if (bOption1)
        {
            option1Left.transform.rotation = leftOptionTR.rotation;
            option1Right.transform.rotation = rightOptionTR.rotation;
            option1Left.transform.position = new Vector3(leftOptionTR.position.x, option1Left.transform.position.y, leftOptionTR.position.z);
            option1Right.transform.position = new Vector3(rightOptionTR.position.x, option1Right.transform.position.y, rightOptionTR.position.z);
            if (!isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_OPTION1) || _levelManager.getState() == CLevelManager.STATES.STATE_COMPLETE_LEVEL || _levelManager.getState() == CLevelManager.STATES.STATE_GAMEOVER)
            {
                // Marks the slot as freed only while alive, so later options move inward only
                // after a normal expiry.
                if (Health > 0) { _option1Finished = true; }
                OptionsEnd(1);
            }
        }

        if (bOption2)
        {
            // Option 2 takes slot 2 while option 1 is still active, otherwise slot 1, and its
            // parent follow speed matches that slot.
            if (bOption1 && !_option1Finished)
            {
                option2Left.transform.rotation = leftOption2TR.rotation;
                option2Right.transform.rotation = rightOption2TR.rotation;
                option2Left.transform.position = new Vector3(leftOption2TR.position.x, option2Left.transform.position.y, leftOption2TR.position.z);
                option2Right.transform.position = new Vector3(rightOption2TR.position.x, option2Right.transform.position.y, rightOption2TR.position.z);
                Option2Parent.speed = OptionsDelayedVelocity[1];
            }
            else
            {
                option2Left.transform.rotation = leftOptionTR.rotation;
                option2Right.transform.rotation = rightOptionTR.rotation;
                option2Left.transform.position = new Vector3(leftOptionTR.position.x, option2Left.transform.position.y, leftOptionTR.position.z);
                option2Right.transform.position = new Vector3(rightOptionTR.position.x, option2Right.transform.position.y, rightOptionTR.position.z);
                Option2Parent.speed = OptionsDelayedVelocity[0];
            }
            if (!isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_OPTION2) || _levelManager.getState() == CLevelManager.STATES.STATE_COMPLETE_LEVEL || _levelManager.getState() == CLevelManager.STATES.STATE_GAMEOVER)
            {
                if (Health > 0) { _option2Finished = true; }
                OptionsEnd(2);
            }
        }

        if (bOption3)
        {
            // Option 3 takes slot 3 when both earlier options are active, slot 2 when one of them
            // is, and slot 1 when neither is.
            if ((bOption1 && !_option1Finished) || (bOption2 && !_option2Finished))
            {
                if ((bOption1 && !_option1Finished) && (bOption2 && !_option2Finished))
                {
                    option3Left.transform.rotation = leftOption3TR.rotation;
                    option3Right.transform.rotation = rightOption3TR.rotation;
                    option3Left.transform.position = new Vector3(leftOption3TR.position.x, option3Left.transform.position.y, leftOption3TR.position.z);
                    option3Right.transform.position = new Vector3(rightOption3TR.position.x, option3Right.transform.position.y, rightOption3TR.position.z);
                    Option3Parent.speed = OptionsDelayedVelocity[2];
                }
                else
                {
                    option3Left.transform.rotation = leftOption2TR.rotation;
                    option3Right.transform.rotation = rightOption2TR.rotation;
                    option3Left.transform.position = new Vector3(leftOption2TR.position.x, option3Left.transform.position.y, leftOption2TR.position.z);
                    option3Right.transform.position = new Vector3(rightOption2TR.position.x, option3Right.transform.position.y, rightOption2TR.position.z);
                    Option3Parent.speed = OptionsDelayedVelocity[1];
                }
            }
            else
            {
                option3Left.transform.rotation = leftOptionTR.rotation;
                option3Right.transform.rotation = rightOptionTR.rotation;
                option3Left.transform.position = new Vector3(leftOptionTR.position.x, option3Left.transform.position.y, leftOptionTR.position.z);
                option3Right.transform.position = new Vector3(rightOptionTR.position.x, option3Right.transform.position.y, rightOptionTR.position.z);
                Option3Parent.speed = OptionsDelayedVelocity[0];
            }
            if (!isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_OPTION3) || _levelManager.getState() == CLevelManager.STATES.STATE_COMPLETE_LEVEL || _levelManager.getState() == CLevelManager.STATES.STATE_GAMEOVER)
            {
                OptionsEnd(3);
            }
        }

        // Update Shield
        if (_hShields[(int)_currentShield].getState() == CShield.SHIELD_STATE.ST_ACTIVE && _hShields[(int)_currentShield].getCurrentTime() <= 3.0f && !isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_BIG) && !isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_SMALL))
        {
            // Starts blinking the hero once the active shield has 3 seconds or less left, unless
            // BIG or SMALL is in effect.
            tiltShield();
        }

        // Little Efect
        // The trigger will not shoot if yes
        if (isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_BIG) || isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_SMALL))
        {
            // BIG or SMALL turn off both shield and trigger. Once they end, a shield with time
            // left is turned back on.
            _hShields[(int)_currentShield].setState(CShield.SHIELD_STATE.ST_DESACTIVE);
            _hTrigger.setState(CTrigger.TRIGGER_STATE.ST_DESACTIVE);
        }
        else
        {
            if (_hShields[(int)_currentShield].getCurrentTime() > 0.0f)
                _hShields[(int)_currentShield].setState(CShield.SHIELD_STATE.ST_ACTIVE);
        }

        //If the trigger is deactivate you can shoot
        if (_hTrigger.getState() == CTrigger.TRIGGER_STATE.ST_DESACTIVE) { _hWeapons[(int)_primaryWeapon].setNoShoot(false); }

        // Blocked or paused: the position is forced back to where it was and nothing else in the
        // frame runs, including effect countdowns.
        if (_bBlocked || _bPause)
        {
            setPosition(_stayPosition);
            _stayPosition = getPosition();
            return;
        }
        // Re-applies the scene-limit clamp from setPosition to wherever the agent moved the hero.
        setPosition(getPosition());
        _stayPosition = getPosition();

        // Blinks the hero while the post-hit invulnerability window runs.
        if (damageRecieved && _fDamageTime > 0.0f)
        {
            tiltCharacter(_fDamageTime);
        }
        else
        {
            damageRecieved = false;
        }

        // Uses scaled time, so the window lasts longer in real time during bullet time.
        _fDamageTime -= Time.deltaTime;

        // Base speed for this frame. Effects further down may replace it: mud halves it, and speed
        // boots, BIG, SMALL and drunk each override it.
        if (_bIsInMud)
        {
            CurrentSpeed = fNormalSpeed / 2;
        }
        else
        {
            CurrentSpeed = fNormalSpeed;
        }
        // With no size effect, size steps 0.1 per frame back to normal and snaps when within 0.1.
        // From 1.35 toward 1.0: 1.25, 1.15, 1.05, then 1.0.
        if ((iCanScale == 0) && (transform.localScale.x >= tNormalScale.x || transform.localScale.x <= tNormalScale.x))
        {
            if (transform.localScale.x > tNormalScale.x)
            {
                if (transform.localScale.x - tNormalScale.x > 0.1f)
                    transform.localScale = transform.localScale - Vector3.one * 0.1f;
                else
                    transform.localScale = tNormalScale;
            }
            else if (transform.localScale.x < tNormalScale.x)
            {
                if (tNormalScale.x - transform.localScale.x > 0.1f)
                    transform.localScale = transform.localScale + Vector3.one * 0.1f;
                else
                    transform.localScale = tNormalScale;
            }
        }

        // Effect countdowns use unscaled time, so bullet time does not stretch power-up durations.
        for (int i = 0; i < (int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_MAX; i++)
        {
            _statusEffect[i].fCurrentTime -= Globals.UnscaledDeltaTime;
        }

        if (!isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_BIG) && !isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_SMALL))
        {
            iCanScale = 0;
        }

        // Little Efect
        if (_bIsDrunk && !isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DRUNK))
        {
            // The first frame after drunk ends restores the saved colours and intensities.
            HeroRenderer.material.color = _originalColorC;
            WeaponRenderer.material.color = _originalColorW;
            HeroRenderer.material.SetFloat(ShaderIntensityID, _originalIntensityC);
            WeaponRenderer.material.SetFloat(ShaderIntensityID, _originalIntensityW);
            _bIsDrunk = false;
        }

        // Speed boots replace the base speed, halved in mud.
        if (isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_SPEED))
        {
            CurrentSpeed = _bIsInMud ? fFastSpeed / 2 : fFastSpeed;
        }

        // When bullet time expires, this hero broadcasts the end to all heroes. Time.timeScale is
        // reset here only when no level-up is in progress, although the handlers themselves also
        // set it back to 1.
        if ((bBulletTime) && (!isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_BULLETTIME)))
        {
            if (BulletTimeEnabled != null)
                BulletTimeEnabled(false, 1.0f);

            if (!bLevelUp)
                Time.timeScale = 1.0f;

            bBulletTime = false;
        }

        // While BIG is active, the hero grows to twice its size and kills every CEnemy within
        // radius 3 each frame, crediting each kill with the enemy's full life to this hero's
        // index.
        if (isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_BIG))
        {
            iCanScale = 1;
            CurrentSpeed = fBigSpeed;
            if ((transform.localScale.x < tBigScale.x) && (transform.localScale.y < tBigScale.y) && (transform.localScale.z < tBigScale.z))
            {
                setHeroRender(true);
                transform.localScale = transform.localScale + Vector3.one * 0.1f;
            }

            //If the power up is big, the explosion is big
            Collider[] hitColliders = Physics.OverlapSphere(getPosition(), 3);
            for (int i = 0; i < hitColliders.Length; i++)
            {
                CEnemy enemy = hitColliders[i].GetComponent<CEnemy>();
                if (enemy != null)
                {
                    enemy.addLife(-enemy.iMaxLife);
                    CGameManager.instanceHeroManager().addEnemyKilled(identifier, 1, transform, enemy.iMaxLife, enemy.getType());
                }
            }
        }
        else if (_hWeapons[(int)_primaryWeapon].getBulletType() == (int)CBullet.BULLET_TYPE.TYPE_SHOOT5 || _hWeapons[(int)_primaryWeapon].getBulletType() == (int)CBullet.BULLET_TYPE.TYPE_SHOOT12 || _hWeapons[(int)_primaryWeapon].getBulletType() == (int)CBullet.BULLET_TYPE.TYPE_SHOOT13)
        {
            //If the power up is grow up, the trigger will active
            _hWeapons[(int)_primaryWeapon].setNoShoot(true);
            // Primary weapons SHOOT5, SHOOT12 and SHOOT13 fire through the trigger. The weapon
            // itself is kept silent and the trigger is switched on.
            _hTrigger.setState(CTrigger.TRIGGER_STATE.ST_ACTIVE);
        }

        if (isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_SMALL))
        {
            // While SMALL is active, the hero shrinks toward half size at fSmallSpeed. The next
            // else-if repeats the trigger rule above when SMALL is off.
            iCanScale = 2;
            CurrentSpeed = fSmallSpeed;
            if ((transform.localScale.x > tSmallScale.x) && (transform.localScale.y > tSmallScale.y) && (transform.localScale.z > tSmallScale.z))
            {
                setHeroRender(true);
                transform.localScale = transform.localScale - Vector3.one * 0.1f;
            }
        }
        else if (_hWeapons[(int)_primaryWeapon].getBulletType() == (int)CBullet.BULLET_TYPE.TYPE_SHOOT5 || _hWeapons[(int)_primaryWeapon].getBulletType() == (int)CBullet.BULLET_TYPE.TYPE_SHOOT12 || _hWeapons[(int)_primaryWeapon].getBulletType() == (int)CBullet.BULLET_TYPE.TYPE_SHOOT13)
        {
            //If the power up is grow up, the trigger will active
            _hWeapons[(int)_primaryWeapon].setNoShoot(true);
            _hTrigger.setState(CTrigger.TRIGGER_STATE.ST_ACTIVE);
        }

        // The boot trail shows only when the stored speed exactly equals fFastSpeed.
        if (CurrentSpeed == fFastSpeed)
        {
            BootsParticles[0].gameObject.SetActive(true);
        }
        else
        {
            BootsParticles[0].gameObject.SetActive(false);
        }

        // When the invisibility effect (STATUS_EFFECT_DEATH) ends, the normal body and weapon
        // materials come back.
        if (!isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DEATH) && inv)
        {
            HeroRenderer.material = matNormalBody;
            WeaponRenderer.material = matNormalWeapon;
            inv = false;
        }
        //
        if (isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE)) { return; }

        // For effects 1 to 5, a countdown between 0 and 3 seconds makes the hero blink.
        // _bTiltControl lets only the first qualifying one call tiltCharacter this frame.
        if (_state != CHeroManager.HERO_STATE.ST_DEATH && _state != CHeroManager.HERO_STATE.ST_DEATH_FOREVER)
        {
            // Tilt Characters with Stun or Freeze
            for (int j = 1; j < 6; j++)
            {
                if (_statusEffect[j].fCurrentTime > 0.0f && _statusEffect[j].fCurrentTime < 3.0f && _bTiltControl)
                {
                    _bTiltControl = false;
                    tiltCharacter(_statusEffect[j].fCurrentTime);
                }
            }
        }
        _bTiltControl = true;

        // Blocked player in mode
        switch (_state)
        {
            // Spawn lasts one frame before the hero becomes standby.
            case CHeroManager.HERO_STATE.ST_SPAWN:
                setState(CHeroManager.HERO_STATE.ST_STANDBY);
                break;
            // A downed hero is made immune, and after the fall it loops the breathing clip.
            case CHeroManager.HERO_STATE.ST_DEATH:
                _bGodMode = true;
                if (!_animation.IsPlaying("Down") && !_animation.IsPlaying("Breath"))
                {
                    _playAnimation("Breath", 0.3f, true, 0.0f);
                }
                break;
            case CHeroManager.HERO_STATE.ST_RELEASE:
                if (!_animation.IsPlaying("ContinueYes") && !GetComponent<Animation>().IsPlaying("ContinueYesStandby"))
                {
                    _playAnimation("ContinueYesStandby", 0.3f, true, 0.0f);
                }
                break;
        }

        // Check if hero is alive
        if (!isAlive())
        {
            // Dead heroes stop here, so they neither shoot nor walk, and their agent keeps its
            // last velocity.
            return;
        }

        // Update weapons
        if (_hWeapons[(int)_primaryWeapon].update() < 0.0f)
        {
            // A negative value from the weapon's update means it ran out, so the hero falls back
            // to the default weapon.
            _primaryWeapon = CBullet.BULLET_TYPE.TYPE_SHOOT0;
        }
        if (_secondaryWeapon != CBullet.BULLET_TYPE.TYPE_MAX)
        {
            if (_hWeapons[(int)_secondaryWeapon].update() < 0.0f)
            {
                _secondaryWeapon = CBullet.BULLET_TYPE.TYPE_MAX;
            }
        }

        bool bIsShooting = controller.isShooting();
        // Auto-aim refreshes targets every five frames. It aims at the nearest enemy when the fire
        // button is held and that enemy is within 12, otherwise at the boss within 50. Failing
        // both, it uses the right stick, or the hero's flattened forward direction if the stick is
        // centred.
        if (_bAutoShoot)
        {
            if (iFrameCount >= 5)
            {
                _goTarget = _levelManager.getTargetEnemy(getPosition());
                _goTargetBoss = _levelManager.getBoss();
                iFrameCount = 0;
            }
            iFrameCount++;

            if (_goTarget && (bIsShooting && (Vector3.Distance(_goTarget.transform.position, getPosition()) <= _iAutoShootRadius)))
            {
                // Locks the right stick so the auto-aim direction is not overridden.
                controller.setBlockedRightStick(true);
                vDir = _goTarget.transform.position - getPosition();
                vDir.Normalize();
            }
            else if (_goTargetBoss)
            {
                if (bIsShooting && (Vector3.Distance(_goTargetBoss.transform.position, getPosition()) <= _iAutoShootRadiusBoss))
                {
                    controller.setBlockedRightStick(true);
                    vDir = _goTargetBoss.transform.position - getPosition();
                    vDir.Normalize();
                }
                else
                {
                    controller.setBlockedRightStick(false);
                    vDir = controller.getShootDirection();
                    if (vDir == Vector3.zero)
                    {
                        vDir = CUtil.setVectorYValue(base.gameObject.transform.forward, 0);
                        vDir.Normalize();
                    }
                }
            }
            else
            {
                controller.setBlockedRightStick(false);
                vDir = controller.getShootDirection();
                if (vDir == Vector3.zero)
                {
                    vDir = CUtil.setVectorYValue(base.gameObject.transform.forward, 0);
                    vDir.Normalize();
                }
            }
        }
        else
        {
            // Without auto-aim the stick direction is used as is. A centred stick gives zero, and
            // then nothing fires.
            vDir = controller.getShootDirection();
        }

        // Turns the right stick back on one frame after BIG or SMALL disabled it.
        if (_bHasChanged)
        {
            controller.setActiveRightJoystick(true);
            _bHasChanged = false;
        }

        bool bCanShoot = true;
        if (_levelManager.getState() == CLevelManager.STATES.STATE_GAMEOVER)
        {
            bCanShoot = false;
        }

        // BIG and SMALL suppress aiming and firing entirely, and the right stick stays off while
        // they last.
        if (isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_BIG) || isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_SMALL))
        {
            vDir = Vector3.zero;
            controller.setActiveRightJoystick(false);
            _bHasChanged = true;
            bCanShoot = false;
        }

        if (vDir != Vector3.zero)
        {
            // Bullets spawn 2 units ahead of the weapon socket along the aim direction.
            Vector3 fFirePoint = TransformWeapon.position;
            fFirePoint += vDir * 2;

            if (bCanShoot && bIsShooting)
            {
                if (_primaryWeapon != CBullet.BULLET_TYPE.TYPE_SHOOT0)
                {
                    EnableShootLight();
                    _hWeapons[(int)_primaryWeapon].shoot(fFirePoint, vDir);
                }
                else
                {

                    _hWeapons[(int)_primaryWeapon].shoot(fFirePoint, vDir);
                    EnableShootLight();
                }
                // Each active option pair fires from its own position in the hero's aim direction
                // and advances its weapon timers only on frames when it fires.
                if (isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_OPTION1))
                {
                    _hWeaponOption1_Left.shoot(option1Left.transform.position, vDir);
                    _hWeaponOption1_Right.shoot(option1Right.transform.position, vDir);
                    _hWeaponOption1_Left.update();
                    _hWeaponOption1_Right.update();
                }
                if (isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_OPTION2))
                {
                    _hWeaponOption2_Left.shoot(option2Left.transform.position, vDir);
                    _hWeaponOption2_Right.shoot(option2Right.transform.position, vDir);
                    _hWeaponOption2_Left.update();
                    _hWeaponOption2_Right.update();
                }
                if (isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_OPTION3))
                {
                    _hWeaponOption3_Left.shoot(option3Left.transform.position, vDir);
                    _hWeaponOption3_Right.shoot(option3Right.transform.position, vDir);
                    _hWeaponOption3_Left.update();
                    _hWeaponOption3_Right.update();
                }
            }

            // The secondary weapon fires from the hero's position whenever there is an aim
            // direction, without needing the fire button.
            if (_secondaryWeapon != CBullet.BULLET_TYPE.TYPE_MAX && bCanShoot)
            {
                _hWeapons[(int)_secondaryWeapon].shoot(getPosition(), vDir);
            }

            if (!isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_BIG) && !isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_SMALL))
            {
                // Turns the aim vector into a yaw. (0,0,1) gives atan2 = 90°, so -90 + 90 = 0 and
                // the hero faces +Z; (1,0,0) gives 0 + 90 = 90, facing +X.
                Quaternion lookRotation = Quaternion.Euler(0, Mathf.Atan2(vDir.z, vDir.x) * -Mathf.Rad2Deg + 90, 0);
                transform.rotation = lookRotation;
            }
        }
        else if (_state == CHeroManager.HERO_STATE.ST_STANDBY && !_animation.IsPlaying("StandbyHit") && !_animation.IsPlaying("StandbyA") && !GetComponent<Animation>().IsPlaying("StandbyB"))
        {
            // Random.Range(1, 100) returns 1 to 99, so StandbyA plays for even draws (49 of 99).
            if (Random.Range(1, 100) % 2 == 0)
            {
                _playAnimation("StandbyA", 1.0f, false, 0.0f);
            }
            else
            {
                // Because the bullet trees have 2 weapons, the HartsHead (trigger) and the tree attack (weapon), with the StandbyB (Death back) the level could end one more time and freeze
                // Earth forms removed because of few frames with the equipped player, they should remain non-shooting
                if (_hWeapons[(int)_primaryWeapon].getBulletType() != (int)CBullet.BULLET_TYPE.TYPE_SHOOT5 && _hWeapons[(int)_primaryWeapon].getBulletType() != (int)CBullet.BULLET_TYPE.TYPE_SHOOT12 && _hWeapons[(int)_primaryWeapon].getBulletType() != (int)CBullet.BULLET_TYPE.TYPE_SHOOT13)
                {
                    // StandbyB is withheld from the trigger-fired weapons, for the reason given in
                    // the comment above.
                    _playAnimation("StandbyB", 1.0f, false, 0.0f);
                }
                else
                {
                    _playAnimation("StandbyA", 1.0f, false, 0.0f);
                }
            }
        }

        // Update Blendings
        vDir = controller.getWalkDirection();

        // Little Efect
        if (isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_STUNNED))
        {
            // While stunned, each nonzero walk axis is forced to ±0.2, a slow crawl.
            if (vDir.x > 0) { vDir.x = 0.2f; }
            if (vDir.x < 0) { vDir.x = -0.2f; }
            if (vDir.z > 0) { vDir.z = 0.2f; }
            if (vDir.z < 0) { vDir.z = -0.2f; }

        }
        if (isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_WIND_DRAGON))
        {
            // Wind dragon: walking into the wind is cut to 0.2, walking with it is boosted to 2.0,
            // and otherwise the hero is pushed 0.05 units per frame downwind.
            Vector3 fPosition = getPosition();
            switch (currentWindDirection)
            {
                case CEnemyGhoros.WIND_DIRECTION.LEFT_RIGHT:
                    if (vDir.x < 0) { vDir.x = -0.2f; }
                    else if (vDir.x > 0) { vDir.x = 2.0f; }
                    else setPosition(new Vector3(fPosition.x + 0.05f, fPosition.y, fPosition.z));
                    break;
                // Here the leftward test uses -0.2 rather than 0, so a small leftward input falls
                // into the push branch.
                case CEnemyGhoros.WIND_DIRECTION.RIGHT_LEFT:
                    if (vDir.x > 0) { vDir.x = 0.2f; }
                    else if (vDir.x < -0.2f) { vDir.x = -2.0f; }
                    else setPosition(new Vector3(fPosition.x - 0.05f, fPosition.y, fPosition.z));
                    break;
                case CEnemyGhoros.WIND_DIRECTION.UP_DOWN:
                    if (vDir.z > 0) { vDir.z = 0.2f; }
                    else if (vDir.z < -0.2f) { vDir.z = -2.0f; }
                    else setPosition(new Vector3(fPosition.x, fPosition.y, fPosition.z - 0.05f));
                    break;
                // Any other direction only caps movement toward -Z at 0.2 and never pushes.
                default:
                    if (vDir.z < 0) { vDir.z = -0.2f; }
                    break;
            }
        }

        if ((vDir.x != 0) || (vDir.z != 0))
        {
            // Little Efect
            if (isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DRUNK))
            {
                // Drunk speed replaces the base speed, halved in mud.
                if (_bIsInMud)
                {
                    CurrentSpeed = fDrunkSpeed / 2;
                }
                else
                {
                    CurrentSpeed = fDrunkSpeed;
                }

                if (_bEffectDRUNKInvX) { vDir.x *= -1.0f; }
                if (_bEffectDRUNKInvZ) { vDir.z *= -1.0f; }

                // Both axes are read before either is assigned, so with both flags set the axes
                // swap. (0.5, 0, -1) becomes (-1, 0, 0.5).
                float fXTemp = vDir.x;
                float fZTemp = vDir.z;

                if (_bEffectDRUNKAsingXtoZ) { vDir.z = fXTemp; }
                if (_bEffectDRUNKAsingZtoX) { vDir.x = fZTemp; }

                // If inversion and copying zero the input, for example x-only input with only
                // Z-to-X copying, the hero lurches in a random direction and both copy flags stay
                // on for the rest of the effect.
                if (vDir.z == 0 && vDir.x == 0)
                {
                    vDir.z = Random.Range(-2.0f, 2.0f);
                    vDir.x = Random.Range(-4.0f, 4.0f);

                    _bEffectDRUNKAsingXtoZ = true;
                    _bEffectDRUNKAsingZtoX = true;
                }
            }

            // While not firing, the hero turns to face its walk direction, using the same yaw
            // formula as for aiming.
            if (!bIsShooting || !bCanShoot)
            {
                Quaternion lookRotation = Quaternion.Euler(0, Mathf.Atan2(vDir.z, vDir.x) * -Mathf.Rad2Deg + 90, 0);
                transform.rotation = lookRotation;
            }

            // The angle between aim and walk picks the clip: up to 45° runs forward, over 45° to
            // 135° sidesteps, and over 135° walks backward.
            float fAngle = Vector3.Angle(controller.getShootDirection(), controller.getWalkDirection());

            if (!_animation.IsPlaying("Running") && !bIsShooting)
            {
                _playAnimation("Running", 1.0f, false, 0.0f);
                setState(CHeroManager.HERO_STATE.ST_WALK);
            }
            else if (!_animation.IsPlaying("Running") && (!bCanShoot || bIsShooting && fAngle >= 0.0f && fAngle <= 45.0f))
            {
                _playAnimation("Running", 1.0f, false, 0.0f);
                setState(CHeroManager.HERO_STATE.ST_WALK);
            }

            if (bCanShoot && bIsShooting && fAngle > 45.0f && fAngle <= 135.0f)
            {
                if (!_animation.IsPlaying("Sidestep"))
                {
                    _playAnimation("Sidestep", 1.0f, false, 0.0f);
                    setState(CHeroManager.HERO_STATE.ST_WALK);
                }
            }

            if (bCanShoot && bIsShooting && fAngle < 181.0f && fAngle > 135.0f)
            {
                if (!_animation.IsPlaying("WalkBack"))
                {
                    _playAnimation("WalkBack", 1.0f, false, 0.0f);
                    setState(CHeroManager.HERO_STATE.ST_WALK);
                }
            }

            // Playback rate follows stick magnitude, clamped to at least 0.4 and at most 0.8 for
            // BIG, 1.2 for SMALL and 1.0 otherwise, then compensated for bullet time. A magnitude
            // of 0.3 plays at 0.4 and 0.7 at 0.7.
            if (_animation.IsPlaying("Running"))
            {
                if (isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_BIG))
                {
                    _animation["Running"].speed = Mathf.Clamp(0.8f * vDir.magnitude, 0.4f, 0.8f) * CompensatedTimeScale;
                }
                else if (isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_SMALL))
                {
                    _animation["Running"].speed = Mathf.Clamp(1.2f * vDir.magnitude, 0.4f, 1.2f) * CompensatedTimeScale;
                }
                else
                {
                    _animation["Running"].speed = Mathf.Clamp(1.0f * vDir.magnitude, 0.4f, 1.0f) * CompensatedTimeScale;
                }
            }
            else if (_animation.IsPlaying("Sidestep"))
            {
                _animation["Sidestep"].speed = Mathf.Clamp(1.0f * vDir.magnitude, 0.4f, 1.0f) * CompensatedTimeScale;
            }
            else if (_animation.IsPlaying("WalkBack"))
            {
                _animation["WalkBack"].speed = Mathf.Clamp(1.0f * vDir.magnitude, 0.4f, 1.0f) * CompensatedTimeScale;
            }
        }
        else
        {
            // Standing still while firing a non-trigger weapon loops the shooting stance, except
            // when BIG or SMALL is active.
            if (!_animation.IsPlaying("StandbyShooting") && bIsShooting && _hWeapons[(int)_primaryWeapon].getBulletType() != (int)CBullet.BULLET_TYPE.TYPE_SHOOT5 && _hWeapons[(int)_primaryWeapon].getBulletType() != (int)CBullet.BULLET_TYPE.TYPE_SHOOT12 && _hWeapons[(int)_primaryWeapon].getBulletType() != (int)CBullet.BULLET_TYPE.TYPE_SHOOT13 && !isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_BIG) && !isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_SMALL))
            {
                _playAnimation("StandbyShooting", 1.0f, true, 0.0f);
            }
            if (!bIsShooting && !_animation.IsPlaying("StandbyA") && !_animation.IsPlaying("StandbyB"))
            {
                setState(CHeroManager.HERO_STATE.ST_STANDBY);
            }
        }

        //Update NavMeshAgent
        NavigationComponent.velocity = vDir * CurrentSpeed;
        UpdateShootLight();

    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Shows the active power-up icon with a fixed duration per item group. Weapon pickups use the
    /// current primary weapon's HUD time, so setPrimaryWeapon must be called before this.
    /// </summary>
    public void setPowerUpIconHud(CItemManager.ITEM_TYPE powerType)
    {
        switch (powerType)
        {
            //5sec
            case CItemManager.ITEM_TYPE.TYPE_CONFUSION_POTION:
                _powerDuration = 5.0f;
                _powerIcons.setPowerUpIcon(powerType, _powerDuration);
                break;

            //10sec
            case CItemManager.ITEM_TYPE.TYPE_BOMB:
            case CItemManager.ITEM_TYPE.TYPE_MEAT:
            case CItemManager.ITEM_TYPE.TYPE_ENERGY1:
            case CItemManager.ITEM_TYPE.TYPE_DYNAMITE:
            case CItemManager.ITEM_TYPE.TYPE_DYNAMITE2:
                _powerDuration = 10.0f;
                // This group passes two extra flags to the HUD, unlike the other timed items.
                _powerIcons.setPowerUpIcon(powerType, _powerDuration, false, true);
                break;

            case CItemManager.ITEM_TYPE.TYPE_SHIELD1:
                _powerDuration = 10.0f;
                _powerIcons.setPowerUpIcon(powerType, _powerDuration);
                break;


            //15sec
            case CItemManager.ITEM_TYPE.TYPE_INVISIBILITY_POTION:
            case CItemManager.ITEM_TYPE.TYPE_GROW_UP:
            case CItemManager.ITEM_TYPE.TYPE_GROW_DOWN:
            case CItemManager.ITEM_TYPE.TYPE_SPEED_BOOTS:
            case CItemManager.ITEM_TYPE.TYPE_BULLETTIME:
                _powerDuration = 15.0f;
                _powerIcons.setPowerUpIcon(powerType, _powerDuration);
                break;

            //20sec
            case CItemManager.ITEM_TYPE.TYPE_OPTION1:
            case CItemManager.ITEM_TYPE.TYPE_OPTION2:
            case CItemManager.ITEM_TYPE.TYPE_OPTION3:
            case CItemManager.ITEM_TYPE.TYPE_SACREDDRAGON:
                _powerDuration = 20.0f;
                _powerIcons.setPowerUpIcon(powerType, _powerDuration);

                break;

            //Weapons
            case CItemManager.ITEM_TYPE.TYPE_SHOOT1:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT2:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT3:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT4:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT5:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT6:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT7:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT8:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT9:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT10:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT11:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT12:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT13:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT14:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT15:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT16:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT17:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT18:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT19:
            case CItemManager.ITEM_TYPE.TYPE_SHOOT20:
                _powerDuration = _hWeapons[(int)_primaryWeapon].getWeaponTimeHud();
                _powerIcons.setPowerUpIcon(powerType, _powerDuration, true);
                break;

            default:
                break;
        }
    }

    public void setWeaponIconHud(CItemManager.ITEM_TYPE weaponType)
    {
    }

    /// <summary>
    /// Called every frame while option pair 1, 2 or 3 is expiring. Both balls rise along the hero's
    /// up axis and their particles shrink until the left ball reaches optionsEscapeHeight. The pair
    /// is then destroyed, its flag cleared and its weapons reset. With the default velocity of 1
    /// and height of 25, a ball at y = 1 takes about 24 seconds.
    /// </summary>
    public void OptionsEnd(int option)
    {
        if (option.Equals(1))
        {
            if (option1Left.transform.position.y < optionsEscapeHeight)
            {
                option1Left.transform.position += transform.up * optionsEscapeVelocity * Time.deltaTime;
                option1Right.transform.position += transform.up * optionsEscapeVelocity * Time.deltaTime;
                _option1Left_Part.startSize -= optionsScaleVelocity * Time.deltaTime;
                _option1Right_Part.startSize -= optionsScaleVelocity * Time.deltaTime;
            }
            else
            {
                Destroy(option1Left);
                Destroy(option1Right);
                bOption1 = false;
                _hWeaponOption1_Left.reset();
                _hWeaponOption1_Right.reset();
            }
        }
        else
        {
            if (option.Equals(2))
            {
                if (option2Left.transform.position.y < optionsEscapeHeight)
                {
                    option2Left.transform.position += transform.up * optionsEscapeVelocity * Time.deltaTime;
                    option2Right.transform.position += transform.up * optionsEscapeVelocity * Time.deltaTime;
                    _option2Left_Part.startSize -= optionsScaleVelocity * Time.deltaTime;
                    _option2Right_Part.startSize -= optionsScaleVelocity * Time.deltaTime;
                }
                else
                {
                    Destroy(option2Left);
                    Destroy(option2Right);
                    bOption2 = false;
                    _hWeaponOption2_Left.reset();
                    _hWeaponOption2_Right.reset();
                }
            }
            else if (option.Equals(3))
            {
                if (option3Left.transform.position.y < optionsEscapeHeight)
                {
                    option3Left.transform.position += transform.up * optionsEscapeVelocity * Time.deltaTime;
                    option3Right.transform.position += transform.up * optionsEscapeVelocity * Time.deltaTime;
                    _option3Left_Part.startSize -= optionsScaleVelocity * Time.deltaTime;
                    _option3Right_Part.startSize -= optionsScaleVelocity * Time.deltaTime;
                }
                else
                {
                    Destroy(option3Left);
                    Destroy(option3Right);
                    bOption3 = false;
                    _hWeaponOption3_Left.reset();
                    _hWeaponOption3_Right.reset();
                }
            }
        }
    }

    /// <summary>
    /// Crossfades over 0.2 seconds and applies the bullet-time compensation to the rate. It only
    /// sets Loop when asked and records the clip name for pause and resume.
    /// </summary>
    private void _playAnimation(string anim, float speed = 1.0f, bool loop = false, float fAnimationTime = 0)
    {
        _animation.CrossFade(anim, 0.2f);
        _animation[anim].speed = speed * CompensatedTimeScale;
        if (loop)
        {
            _animation[anim].wrapMode = WrapMode.Loop;
        }
        _animation[anim].time = fAnimationTime;
        _sCurrentAnimation = anim;
    }

    public CHeroManager.HERO_STATE getState()
    {
        return _state;
    }

    /// <summary>
    /// Shows the level-up particles at the hero and hides them after one second. WaitForSeconds
    /// uses scaled time, so this lasts longer in real time under bullet time.
    /// </summary>
    public void levelUp()
    {
        goLevelUpParticles2.transform.position = getPosition();
        bLevelUp = true;
        goLevelUpParticles2.SetActive(true);
        StartCoroutine(levelUpOff(1.0f));
    }

    private IEnumerator levelUpOff(float wait)
    {
        yield return new WaitForSeconds(wait);
        bLevelUp = false;
        goLevelUpParticles2.SetActive(false);
    }

    /// <summary>
    /// Stores the new state first, then runs the entry actions for it. Calling it again with the
    /// same state replays those actions.
    /// </summary>
    public void setState(CHeroManager.HERO_STATE state)
    {
        Vector3 fPosition = getPosition();
        _state = state;
        switch (state)
        {
            // Spawning pauses the shared shield timer and binds the experience popup to this hero,
            // if one exists.
            case CHeroManager.HERO_STATE.ST_SPAWN:
                pauseHeroShield(true);

                if (expNumber != null)
                {
                    expNumber.Init(gameObject);
                    goProfile.setNumberExp(expNumber);
                }

                break;

            case CHeroManager.HERO_STATE.ST_DEATH:
                StopCoroutine(redPlayerDamage());
                // Makes the hero visible in its original colours before the fall, in case a blink
                // or damage flash was in progress.
                HeroRenderer.enabled = true;
                WeaponRenderer.enabled = true;
                HeroRenderer.material.color = _originalColorC;
                WeaponRenderer.material.color = _originalColorW;
                AuraGameobject.SetActive(false);
                goFlash.SetActive(false);
                // Places the burst 0.1 units above the death spot, tinted per hero colour.
                goDeathParticles.transform.position = CUtil.setVectorYValue(fPosition, fPosition.y + 0.1f);
                goDeathParticles2.transform.position = fPosition;
                switch (_color)
                {
                    case CHeroManager.HERO_COLORS.COLOR_BLUE:
                        CUtil.setColorParticles(goDeathParticles, new Color32(181, 255, 255, 255));
                        CUtil.setColorParticles(goDeathParticles2, Color.white);
                        break;
                    case CHeroManager.HERO_COLORS.COLOR_RED:
                        CUtil.setColorParticles(goDeathParticles, new Color32(253, 63, 63, 255));
                        CUtil.setColorParticles(goDeathParticles2, new Color32(255, 25, 25, 255));
                        break;
                    case CHeroManager.HERO_COLORS.COLOR_GREEN:
                        CUtil.setColorParticles(goDeathParticles, new Color32(112, 253, 93, 255));
                        CUtil.setColorParticles(goDeathParticles2, new Color32(75, 180, 30, 255));
                        break;
                    case CHeroManager.HERO_COLORS.COLOR_YELLOW:
                        CUtil.setColorParticles(goDeathParticles, new Color32(253, 255, 98, 255));
                        CUtil.setColorParticles(goDeathParticles2, new Color32(255, 152, 30, 255));
                        break;
                }

                // Input is cut on death, and returnsToLife turns it back on.
                controller.setActiveLeftJoystick(false);
                controller.setActiveRightJoystick(false);
                goDeathParticles.SetActive(true);
                goDeathParticles2.SetActive(true);
                _playAnimation("Down", 0.5f);
                StartCoroutine(flashDie());
                break;
            // Victory hides the shield and flash, eases back to normal size over 0.2 seconds and
            // stops movement.
            case CHeroManager.HERO_STATE.ST_VICTORY:
                _hShields[(int)_currentShield].setActiveShield(false);
                setHeroRender(true);
                goFlash.SetActive(false);
                TweenScale.Begin(this.gameObject, 0.2f, tNormalScale);
                _playAnimation("Victory", 0.7f);
                NavigationComponent.velocity = Vector3.zero;
                break;
            case CHeroManager.HERO_STATE.ST_STANDBY:
                // Here Random.Range(0, 100) is used, giving 0 to 99, so StandbyA plays for 50 of
                // 100 draws.
                if (Random.Range(0, 100) % 2 == 0)
                {
                    _playAnimation("StandbyA");
                }
                else
                {
                    // Because the bullet trees have 2 weapons, the HartsHead (trigger) and the tree attack (weapon), with the StandbyB (Death back) the level could end one more time and freeze
                    // Earth forms removed because of few frames with the equipped player, they should remain non-shooting
                    if (_hWeapons[(int)_primaryWeapon].getBulletType() != (int)CBullet.BULLET_TYPE.TYPE_SHOOT5 && _hWeapons[(int)_primaryWeapon].getBulletType() != (int)CBullet.BULLET_TYPE.TYPE_SHOOT12 && _hWeapons[(int)_primaryWeapon].getBulletType() != (int)CBullet.BULLET_TYPE.TYPE_SHOOT13)
                    {
                        _playAnimation("StandbyB");
                    }
                    else
                    {
                        _playAnimation("StandbyA");
                    }
                }
                break;

            case CHeroManager.HERO_STATE.ST_DEATH_FOREVER:
                _playAnimation("ContinueNo", 0.6f, false);
                break;

            case CHeroManager.HERO_STATE.ST_RELEASE:
                _playAnimation("ContinueYes", 0.5f, false);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Active means the countdown is above zero and the hero is alive. For a dead hero, each query
    /// also zeroes that effect's countdown, so effects are cleared as they are checked.
    /// </summary>
    public override bool isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT statusEffect)
    {
        if (Health > 0)
        {
            return (_statusEffect[(int)statusEffect].fCurrentTime <= 0) ? false : true;
        }
        else
        {
            _statusEffect[(int)statusEffect].fCurrentTime = 0;
            return false;
        }
    }

    public float GetStatusEffectCurrentTime(CStatusEfectManager.STATUS_EFFECT statusEffect)
    {
        return _statusEffect[(int)statusEffect].fCurrentTime;
    }

    public void DeactivateStatusEffectWindDragon()
    {
        _statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_WIND_DRAGON].fCurrentTime = 0.0f;
    }

    /// <summary>
    /// Stores the direction before starting the effect, since Update reads it every frame the
    /// effect lasts.
    /// </summary>
    public void addStatusEffectWindDragon(CEnemyGhoros.WIND_DIRECTION dir, float timeInAirAttack)
    {
        currentWindDirection = dir;
        addStatusEffect(-1, CStatusEfectManager.STATUS_EFFECT.STATUS_WIND_DRAGON, timeInAirAttack);
    }

    /// <summary>
    /// Sets the effect's countdown to fTime, replacing any time left, so a repeat pickup restarts
    /// the duration rather than adding to it. BIG and SMALL cancel each other. HeroIndex is not
    /// used here.
    /// </summary>
    public override void addStatusEffect(int HeroIndex, CStatusEfectManager.STATUS_EFFECT statusEffect, float fTime)
    {
        _statusEffect[(int)statusEffect].fCurrentTime = fTime;
        if (statusEffect == CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_BIG && isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_SMALL))
        {
            _statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_SMALL].fCurrentTime = 0.0f;
        }
        else if (statusEffect == CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_SMALL && isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_BIG))
        {
            _statusEffect[(int)CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_BIG].fCurrentTime = 0.0f;
        }
        switch (statusEffect)
        {
            case CStatusEfectManager.STATUS_EFFECT.STATUS_SACREDDRAGON:
                // The dragon spawns at ground height on the third left option slot, facing the
                // slot's direction, and gets this hero as owner.
                Vector3 position = new Vector3(leftOption3TR.position.x, 0.0f, leftOption3TR.position.z);
                sacredDragon = (GameObject)Instantiate(CGameManager.instancePowerUpManager().sacredDragon, position, leftOption3TR.rotation);

                CSacredDragon SacredDragonScript = sacredDragon.GetComponent<CSacredDragon>();

                if (SacredDragonScript != null)
                {
                    SacredDragonScript.goOwner = this;
                }

                bSacredDragon = true;
                break;

            case CStatusEfectManager.STATUS_EFFECT.STATUS_OPTION1:
                // A new pair is spawned only if none exists, so re-picking an active option just
                // refreshes its countdown. The Ball child of each instance supplies the particles
                // that OptionsEnd shrinks.
                if (!bOption1)
                {
                    if (!bPosOption1)
                    {
                        bPosOption1 = true;
                    }
                    else if (!bPosOption2)
                    {
                        bPosOption2 = true;
                    }
                    else if (!bPosOption3)
                    {
                        bPosOption3 = true;
                    }
                    option1Left = (GameObject)Instantiate(CGameManager.instancePowerUpManager().option1, leftOptionTR.position, leftOptionTR.rotation);
                    option1Right = (GameObject)Instantiate(CGameManager.instancePowerUpManager().option1, rightOptionTR.position, rightOptionTR.rotation);
                    _option1Left_Part = option1Left.transform.FindChild("Ball").GetComponent<ParticleSystem>();
                    _option1Right_Part = option1Right.transform.FindChild("Ball").GetComponent<ParticleSystem>();
                    _option1Finished = false;
                    bOption1 = true;
                }
                break;
            case CStatusEfectManager.STATUS_EFFECT.STATUS_OPTION2:
                if (!bOption2)
                {
                    if (!bPosOption1)
                    {
                        bPosOption1 = true;
                    }
                    else if (!bPosOption2)
                    {
                        bPosOption2 = true;
                    }
                    else if (!bPosOption3)
                    {
                        bPosOption3 = true;
                    }
                    option2Left = (GameObject)Instantiate(CGameManager.instancePowerUpManager().option2, leftOption2TR.position, leftOption2TR.rotation);
                    option2Right = (GameObject)Instantiate(CGameManager.instancePowerUpManager().option2, rightOption2TR.position, rightOption2TR.rotation);
                    _option2Left_Part = option2Left.transform.FindChild("Ball").GetComponent<ParticleSystem>();
                    _option2Right_Part = option2Right.transform.FindChild("Ball").GetComponent<ParticleSystem>();
                    _option2Finished = false;
                    bOption2 = true;
                }
                break;
            case CStatusEfectManager.STATUS_EFFECT.STATUS_OPTION3:
                if (!bOption3)
                {
                    if (!bPosOption1)
                    {
                        bPosOption1 = true;
                    }
                    else if (!bPosOption2)
                    {
                        bPosOption2 = true;
                    }
                    else if (!bPosOption3)
                    {
                        bPosOption3 = true;
                    }
                    option3Left = (GameObject)Instantiate(CGameManager.instancePowerUpManager().option3, leftOption3TR.position, leftOption3TR.rotation);
                    option3Right = (GameObject)Instantiate(CGameManager.instancePowerUpManager().option3, rightOption3TR.position, rightOption3TR.rotation);
                    _option3Left_Part = option3Left.transform.FindChild("Ball").GetComponent<ParticleSystem>();
                    _option3Right_Part = option3Right.transform.FindChild("Ball").GetComponent<ParticleSystem>();
                    bOption3 = true;
                }
                break;
            case CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DEATH:
                // Swaps in the invisibility material when one is assigned. Update swaps back when
                // the effect ends.
                if (matInvBody != null)
                {
                    HeroRenderer.material = matInvBody;
                    WeaponRenderer.material = matInvBody;
                }
                inv = true;
                break;
            case CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DRUNK:
                // Four independent coin flips decide axis inversion and copying, then both
                // materials are darkened to mark the effect.
                _bEffectDRUNKInvX = (Random.Range(0, 2) == 0) ? true : false;
                _bEffectDRUNKInvZ = (Random.Range(0, 2) == 0) ? true : false;
                _bEffectDRUNKAsingXtoZ = (Random.Range(0, 2) == 0) ? true : false;
                _bEffectDRUNKAsingZtoX = (Random.Range(0, 2) == 0) ? true : false;

                HeroRenderer.material.color = new Color32(0, 0, 0, 255);
                WeaponRenderer.material.color = new Color32(0, 0, 0, 255);
                HeroRenderer.material.SetFloat(ShaderIntensityID, 0.25f);
                WeaponRenderer.material.SetFloat(ShaderIntensityID, 0.25f);
                _bIsDrunk = true;
                break;

            case CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_BIG:
                setHeroRender(true);
                if (isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_SMALL))
                {
                    // Switching straight from SMALL to BIG sets the growth mode at once.
                    iCanScale = 1;
                }
                setHeroRender(true);
                break;

            case CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_SMALL:
                setHeroRender(true);
                if (isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_BIG))
                {
                    iCanScale = 2;
                }
                setHeroRender(true);
                break;

            case CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_BULLETTIME:

                // Broadcasts a time scale of 0.3 to every hero. Update ends it when this hero's
                // countdown runs out.
                if (BulletTimeEnabled != null)
                    BulletTimeEnabled(true, 0.3f);
                bBulletTime = true;
                break;
            default:
                break;
        }
    }

    private IEnumerator flashDie()
    {
        yield return new WaitForSeconds(0.5f);
        goFlash.SetActive(false);
    }

    /// <summary>
    /// Incoming damage is doubled. It is ignored while BIG, SMALL or invisibility is active, a
    /// shield is up, god mode is on or the wave is complete. A bullet tree instead removes 12.5% of
    /// max life: with max 200, that is 25. Returns true if the hit killed the hero.
    /// </summary>
    public override bool CauseDamage(int Damage, MonoBehaviour Source)
    {
        //Cause x2 damage on heroes
        Damage *= 2;

        if (_fDamageTime <= 0)
        {
            if (isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_SMALL) || isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_BIG) || isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_DEATH) || _hShields[(int)_currentShield].getState() == CShield.SHIELD_STATE.ST_ACTIVE || _bGodMode || isWaveCompleted)
            {
                Damage = 0;
                return false;
            }

            if (Source is CBulletTree)
            {
                //12.5% life lost
                Damage = (int)(getMaxLife() * 0.125f);
            }

            if (_state == CHeroManager.HERO_STATE.ST_STANDBY && !_animation.IsPlaying("StandbyHit"))
            {
                _playAnimation("StandbyHit");
            }

            // Flashes the hero red for 0.5 seconds before the life change is applied.
            StartCoroutine(redPlayerDamage());

            return addLife(-Damage);
        }
        else
        {
            // During invulnerability this becomes addLife(0), which only refreshes the life HUD
            // and returns false.
            Damage = 0;
            return addLife(-Damage);
        }
    }

    /// <summary>
    /// Zeroes health and velocity, shuts off shield and trigger, and enters ST_DEATH. In
    /// multiplayer survival or deathmatch it also shows the lose label.
    /// </summary>
    public void die()
    {
        goFlash.SetActive(false);
        NavigationComponent.velocity = Vector3.zero;
        Health = 0;
        _hShields[(int)_currentShield].setState(CShield.SHIELD_STATE.ST_DESACTIVE);
        _hTrigger.setState(CTrigger.TRIGGER_STATE.ST_DESACTIVE);
        _hTrigger.setActiveTrigger(false);
        setState(CHeroManager.HERO_STATE.ST_DEATH);

        if (CoreSingleton.instance.matchConfiguration.isMultiplayer())
        {
            switch (CoreSingleton.instance.matchConfiguration.getMode())
            {
                case CGameManager.MODES.MODE_SURVIVAL_SP:
                case CGameManager.MODES.MODE_DEATHMATCH:
                    goHud.ShowPlayerLosesLabel(identifier);
                    break;
            }
        }

        NavigationComponent.velocity = Vector3.zero;
    }

    void changeToDisabled()
    {
        goHud.ReviveCountdownsLabels[identifier].enabled = true;
        goHud.ReviveCountdownsLabelsHud[identifier].enabled = true;
    }

    /// <summary>
    /// Projects the hero from the main camera into the GUI camera's space, places the label 0.2
    /// units above it, and shows the time rounded up. 2.3 seconds left displays 3.
    /// </summary>
    public void UpdateReviveCountdownHUD(float Time)
    {
        Vector3 targetCopy = goHud.MainCamera.WorldToViewportPoint(transform.position);
        targetCopy = goHud.GUICamera.ViewportToWorldPoint(targetCopy);
        targetCopy.y += 0.2f;
        targetCopy.z = 0;
        goHud.ReviveCountdownsLabels[identifier].transform.position = targetCopy;

        int currentTime = Mathf.CeilToInt(Time);
        if (currentTime != OldReviveCountdown)
        {
            goHud.ReviveCountdownsLabels[identifier].text = currentTime.ToString();
            goHud.ReviveCountdownsLabelsHud[identifier].text = goHud.ReviveCountdownsLabels[identifier].text;
        }

        OldReviveCountdown = currentTime;
    }

    /// <summary>
    /// Revives an already-present hero: it restarts the invulnerability window, clears god mode,
    /// restores effects, enters standby, turns input on and hides the countdown. Health must
    /// already be above zero, since addLife does nothing for a dead hero.
    /// </summary>
    public void returnsToLife()
    {
        if (CoreSingleton.instance.matchConfiguration.getMode() == CGameManager.MODES.MODE_VERSUS || CoreSingleton.instance.matchConfiguration.getMode() == CGameManager.MODES.MODE_DEATHMATCH)
        {
            _fDamageTime = 0.5f;
        }
        else
        {
            _fDamageTime = 1.5f;
        }

        setGodMode(false);
        gameObject.SetActive(true);
        goFlash.SetActive(true);
        AuraGameobject.SetActive(true); 
        goDeathParticles.SetActive(false);
        goDeathParticles2.SetActive(false);
        setState(CHeroManager.HERO_STATE.ST_STANDBY);
        controller.setActiveLeftJoystick(true);
        controller.setActiveRightJoystick(true);
        goHud.showLife(identifier, getCurrentLife(), getMaxLife());

        goHud.ReviveCountdownsLabels[identifier].enabled = false;
        goHud.ReviveCountdownsLabelsHud[identifier].enabled = false;
    }

    /// <summary>
    /// Negative values are damage and apply only outside the invulnerability window, which they
    /// then restart. Positive values heal up to _iMaxLife, so 90 + 20 with max 100 gives 100. A
    /// dead hero cannot be changed here. Returns true only when this call drops health to zero,
    /// which also runs die() and, if the mode respawns heroes, hands the hero to the level manager
    /// and shows the countdown labels.
    /// </summary>
    public bool addLife(int fLife)
    {
        if (Health <= 0)
        {
            return false;
        }
        if (fLife < 0.0f)
        {
            if (_fDamageTime <= 0)
            {
                Health += fLife;
                Mathf.Clamp(Health, 0, _iMaxLife);
                // Picks one of the first three damage clips at random.
                _soundManager.PlayClipAtAudioSource(HeroAudioSource, ACDamage[Random.Range(0, 3)], goProfile.getSoundVol(), false);

                goHud.SetScreenBloodProperties(_color);
                goHud.showLife(identifier, getCurrentLife(), getMaxLife());
                goHud.PlayDamageAnimation(identifier);

                if (CoreSingleton.instance.matchConfiguration.getMode() == CGameManager.MODES.MODE_VERSUS || CoreSingleton.instance.matchConfiguration.getMode() == CGameManager.MODES.MODE_DEATHMATCH)
                {
                    _fDamageTime = 0.5f;
                }
                else
                {
                    _fDamageTime = 1.5f;
                }
                damageRecieved = true;
            }
        }
        else
        {
            if (Health < _iMaxLife)
            {
                if (Health + fLife <= _iMaxLife)
                {
                    Health += fLife;
                }
                else
                {
                    Health = _iMaxLife;
                }
                Mathf.Clamp(Health, 0, _iMaxLife);
                goHud.showLife(identifier, getCurrentLife(), getMaxLife());
            }
        }

        // Check if hero is alive
        if (Health <= 0)
        {
            die();

            if (CoreSingleton.instance.matchConfiguration.mustRespawnAfterDeath())
            {
                _levelManager.heroWaitsInBatMode(this, CoreSingleton.instance.matchConfiguration.getTimeToWaitUntilAutomaticRespawn());
                changeToDisabled();
            }

            return true;
        }
        return false;
    }

    public void setIdentifier(int identifier)
    {
        this.identifier = identifier;
    }

    public void setType(CHeroManager.HERO_TYPES type)
    {
        _type = type;
    }

    public CHeroManager.HERO_TYPES getType()
    {
        return _type;
    }

    public void setColor(CHeroManager.HERO_COLORS color)
    {
        _color = color;
    }

    public CHeroManager.HERO_COLORS getColor()
    {
        return _color;
    }

    public int getTeam()
    {
        return team;
    }

    public void setTeam(int team)
    {
        this.team = team;
    }

    /// <summary>
    /// Writes health directly, with no cap or death check, and updates the HUD. Revives use this
    /// because addLife refuses a dead hero.
    /// </summary>
    public void setCurrentLife(int iCurrentLife)
    {
        Health = iCurrentLife;
        goHud.showLife(identifier, getCurrentLife(), getMaxLife());
    }

    public int getCurrentLife()
    {
        return Health;
    }

    public int getPickedCrystals()
    {
        return _iNumPickedCrystals;
    }

    /// <summary>
    /// Adds to the hero's count, achievements and profile. The profile may also award experience,
    /// and the HUD is refreshed.
    /// </summary>
    public void addCrystalPicked(int Quantity, bool addExperience = true)
    {
        _iNumPickedCrystals += Quantity;
        Achievements.AddCrystalsPicked(Quantity);
        goProfile.addCrystals(CoreSingleton.instance.matchConfiguration, identifier, Quantity, addExperience);
        goHud.updatePickedCrystals(identifier);
    }

    public void ShowCrystalPickedHUD(Transform crystalPosition)
    {
        goHud.showPickedCrystals(identifier, crystalPosition);
    }

    public void setPickedCrystals(int iScore)
    {
        _iNumPickedCrystals = iScore;
    }

    public int getKilledHeroes()
    {
        return _iNumKilledHeroes;
    }

    public void addHeroKilled(int i)
    {
        _iNumKilledHeroes += i;
    }

    public void setKilledHeroes(int iKilled)
    {
        _iNumKilledHeroes = iKilled;
    }

    public int getKilledEnemies()
    {
        return _iNumKilledEnemies;
    }

    public void addKilledGnome()
    {
        ++_iNumKilledGnomes;
    }

    public void addKilledEnemies(int Quantity)
    {
        _iNumKilledEnemies += Quantity;
        Achievements.AddEnemiesKilled(Quantity);
    }

    public void setKilledEnemies(int iKilled)
    {
        _iNumKilledEnemies = iKilled;
    }

    public int getPickedItems()
    {
        return _iNumPickedItems;
    }

    public void addItemPicked(int Quantity)
    {
        _iNumPickedItems += Quantity;
    }

    public void setPickedItems(int iItems)
    {
        _iNumPickedItems = iItems;
    }

    public int getPickedFlags()
    {
        return _iNumPickedFlags;
    }

    public void addFlagPicked(int Quantity)
    {
        _iNumPickedFlags += Quantity;
        // Flag pickups are shown in the hero HUD's crystal counter.
        goHud.heroesHUD[identifier].SetCrystalHUDCount(_iNumPickedFlags);
    }

    public void setPickedFlags(int value)
    {
        _iNumPickedFlags = value;
        goHud.heroesHUD[identifier].SetCrystalHUDCount(_iNumPickedFlags);
    }

    public int getPickedWeapons()
    {
        return _iNumPickedWeapons;
    }

    public void addWeaponPicked(int i)
    {
        _iNumPickedWeapons += i;
    }

    public void setPickedWeapons(int iWeapons)
    {
        _iNumPickedWeapons = iWeapons;
    }

    public int getPickedShields()
    {
        return _iNumPickedShields;
    }

    public void addShieldPicked(int i)
    {
        _iNumPickedShields += i;
    }

    public void setPickedShields(int iShields)
    {
        _iNumPickedShields = iShields;
    }

    /// <summary>
    /// Resets the weapon so it starts with fresh timers. The slot must hold a weapon from start().
    /// </summary>
    public void setPrimaryWeapon(CBullet.BULLET_TYPE weapon)
    {
        _primaryWeapon = weapon;
        _hWeapons[(int)_primaryWeapon].reset();
    }

    public void setSecundaryWeapon(CBullet.BULLET_TYPE weapon)
    {
        _secondaryWeapon = weapon;
        _hWeapons[(int)_secondaryWeapon].reset();
    }

    public void setShield(CShield.SHIELD_TYPE shield)
    {
        _currentShield = shield;
        HeroRenderer.enabled = true;
        WeaponRenderer.enabled = true;
        goWeapon.GetComponent<Renderer>().enabled = true;
        _hShields[(int)_currentShield].reset();
    }

    /// <summary>
    /// True for every state except ST_SPAWN, including death states.
    /// </summary>
    public bool isSpawned()
    {
        return (_state != CHeroManager.HERO_STATE.ST_SPAWN);
    }

    /// <summary>
    /// Blocking makes the hero fully visible, stops any clip except the fall, and pauses the
    /// power-up, trigger and shield timers. Unblocking resumes the timers. Update does the actual
    /// pinning in place.
    /// </summary>
    public void setBlocked(bool bBlocked)
    {
        goFlash.SetActive(!bBlocked);
        if (bBlocked == true)
        {
            HeroRenderer.enabled = true;
            WeaponRenderer.enabled = true;
            goWeapon.GetComponent<Renderer>().enabled = true;
            if (!_animation.IsPlaying("Down"))
            {
                _animation.Stop();
            }
            _powerIcons.setPauseTimer(true);
            _hTrigger.setPauseTimer(true);
            _hShields[(int)_currentShield].setPauseTimer(true);
        }
        else
        {
            _powerIcons.setPauseTimer(false);
            _hTrigger.setPauseTimer(false);
            _hShields[(int)_currentShield].setPauseTimer(false);
        }
        _bBlocked = bBlocked;
    }

    public bool isAlive()
    {
        return Health > 0;
    }

    private void LevelStateChanged(CLevelManager.STATES State)
    {
        switch (State)
        {
            case CLevelManager.STATES.STATE_PAUSE:
                _pause();
                break;
            case CLevelManager.STATES.STATE_RESUME:
                _resume();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Saves the current clip time and stops motion, animations and timers. _resume restarts the
    /// saved clip from that time, played once at normal speed.
    /// </summary>
    private void _pause()
    {
        NavigationComponent.velocity = Vector3.zero;
        _hTrigger.pause();
        _bPause = true;
        _fAnimationTime = _animation[_sCurrentAnimation].time;
        _animation.Stop();
        AuraAnimation.Stop();
        _powerIcons.setPauseTimer(true);
        _hTrigger.setPauseTimer(true);
        _hShields[(int)_currentShield].setPauseTimer(true);
    }

    private void _resume()
    {
       _hTrigger.resume();
        _bPause = false;
        _playAnimation(_sCurrentAnimation, 1.0f, false, _fAnimationTime);
        AuraAnimation.Play();
        _powerIcons.setPauseTimer(false);
        _hTrigger.setPauseTimer(false);
        _hShields[(int)_currentShield].setPauseTimer(false);
    }

    public void setTarget(GameObject goTarget)
    {
        _goTarget = goTarget;
    }

    public GameObject getTarget()
    {
        return _goTarget;
    }

    /// <summary>
    /// In modes where heroes cannot hurt each other, toggling the hero also toggles its shield and
    /// shows a 10-second shield icon. Otherwise the shared shield timer is just unpaused.
    /// </summary>
    public void setActiveHero(bool bActive)
    {
        gameObject.SetActive(bActive);
        goWeapon.SetActive(bActive);

        if (!CoreSingleton.instance.matchConfiguration.canHurtAnotherHeroes())
        {
            _hShields[(int)_currentShield].setActiveShield(bActive);
            if (bActive)
            {
                pauseHeroShield(false);
            }
            else
            {
                pauseHeroShield(true);
            }
            _powerDuration = 10.0f;
            _powerIcons.setPowerUpIcon(CItemManager.ITEM_TYPE.TYPE_SHIELD1, _powerDuration);
        }
        else
        {
            pauseHeroShield(false);
        }
    }

    /// <summary>
    /// A dead hero touched by a hero of the same team is revived if the mode allows it, at the cost
    /// of the other hero's life.
    /// </summary>
    void OnCollisionEnter(Collision c)
    {
        if (isAlive() == false)
        {
            CHero Hero = c.gameObject.GetComponent<CHero>();

            if (Hero != null)
            {
                int PlayerTeamIndex = CoreSingleton.instance.matchConfiguration.getPlayerConfiguration(identifier).getTeam();
                int HeroPlayerIndex = CoreSingleton.instance.matchConfiguration.getPlayerConfiguration(Hero.identifier).getTeam();

                if ((CoreSingleton.instance.matchConfiguration.CanRevivePlayers() == true) && (PlayerTeamIndex == HeroPlayerIndex))
                {
                    ReviveHero(Hero);
                }
            }
        }
    }

    /// <summary>
    /// The helper must have more than 10% of its max life and gives half its current life. With 80
    /// of 100, it drops to 40 and this hero rises by 40.
    /// </summary>
    private void ReviveHero(CHero OtherHero)
    {
        if (OtherHero.getCurrentLife() > 0.1f * OtherHero.getMaxLife())
        {
            int LifeToGive = (int)(OtherHero.getCurrentLife() * 0.5f);

            OtherHero.setCurrentLife(OtherHero.getCurrentLife() - LifeToGive);
            setCurrentLife(getCurrentLife() + LifeToGive);

            returnsToLife();
        }
    }

    public int getMaxLife()
    {
        return _iMaxLife;
    }

    /// <summary>
    /// Reduces the base life by 15% per extra player, truncating the reduction. With ml 120 and 2
    /// players: 120 - (int)18 = 102.
    /// </summary>
    public void setMaxLife(int ml)
    {
        int iNumPlayers = CoreSingleton.instance.matchConfiguration.getNumPlayers();

        _iMaxLife = ml - (int)((iNumPlayers - 1) * LifeMultiplierByNumberOfPlayers * ml);
    }

    /// <summary>
    /// Blinks the hero while currentTime remains: hidden for the first 0.1 seconds of each
    /// 0.2-second cycle, then shown. It is forced visible once 0.1 seconds or less remain.
    /// </summary>
    private void tiltCharacter(float currentTime)
    {
        if (currentTime <= 0.1f)
        {
            HeroRenderer.enabled = true;
            WeaponRenderer.enabled = true;
            goWeapon.GetComponent<Renderer>().enabled = true;
            _tiltCharacter = 0;
        }
        else
        {
            if (_tiltCharacter <= 0.1f && _tiltCharacter > 0.0f)
            {
                HeroRenderer.enabled = false;
                WeaponRenderer.enabled = false;
                goWeapon.GetComponent<Renderer>().enabled = false;
            }
            else if (_tiltCharacter <= 0.2f && _tiltCharacter > 0.1f)
            {
                HeroRenderer.enabled = true;
                WeaponRenderer.enabled = true;
                goWeapon.GetComponent<Renderer>().enabled = true;
            }
            else if (_tiltCharacter > 0.2f)
            {
                _tiltCharacter = 0.0f;
            }
            _tiltCharacter += Time.deltaTime;
        }
    }

    /// <summary>
    /// Same blink pattern as tiltCharacter, driven by the shield's remaining time, with a final
    /// restore that also shows the aura.
    /// </summary>
    private void tiltShield()
    {
        if (_hShields[(int)_currentShield].getCurrentTime() <= 0.1f)
        {
            HeroRenderer.enabled = true;
            WeaponRenderer.enabled = true;
            goWeapon.GetComponent<Renderer>().enabled = true;
            setHeroRender(true);
        }
        else
        {
            if (_tiltShield <= 0.1f && _tiltShield > 0.0f)
            {
                HeroRenderer.enabled = false;
                WeaponRenderer.enabled = false;
                goWeapon.GetComponent<Renderer>().enabled = false;
            }
            else if (_tiltShield <= 0.2f && _tiltShield > 0.1f)
            {
                HeroRenderer.enabled = true;
                WeaponRenderer.enabled = true;
                goWeapon.GetComponent<Renderer>().enabled = true;
            }
            else if (_tiltShield > 0.2f)
            {
                _tiltShield = 0.0f;
            }
        }
        _tiltShield += Time.deltaTime;
    }

    /// <summary>
    /// Toggles the hero, weapon socket, separate weapon object and aura renderers together.
    /// </summary>
    public void setHeroRender(bool bActive)
    {
        HeroRenderer.enabled = bActive;
        WeaponRenderer.enabled = bActive;
        goWeapon.GetComponent<Renderer>().enabled = bActive;
        AuraGameobject.GetComponent<Renderer>().enabled = bActive;
    }

    /// <summary>
    /// Stops the current trigger, switches to the trigger of the given type, resets it, and
    /// silences the primary weapon so only the trigger fires.
    /// </summary>
    public void setTrigger(CTrigger.TRIGGER_TYPE tipo)
    {
        _hTrigger.setState(CTrigger.TRIGGER_STATE.ST_DESACTIVE);
        hWeaponManager.getHeroTrigger(identifier, (int)tipo).stopTriggerParticles();
        _hTrigger = hWeaponManager.getHeroTrigger(identifier, (int)tipo);
        _hTrigger.setOwner(gameObject);
        _hTrigger.reset();
        _hWeapons[(int)_primaryWeapon].setNoShoot(true);
    }

    public void deactivateTrigger()
    {
        // A time of -1 ends the trigger, and the primary weapon may fire again.
        _hTrigger.setTime(-1);
        _hWeapons[(int)_primaryWeapon].setNoShoot(false);
    }

    public Animation getHeroAnimation()
    {
        return _animation;
    }

    /// <summary>
    /// After 0.5 seconds the original colours and intensities return. A drunk hero gets back its
    /// drunk colour and keeps the dimmed intensity.
    /// </summary>
    IEnumerator redPlayerDamage()
    {
        Color prevColor = HeroRenderer.material.color;
        HeroRenderer.material.color = Color.red;
        WeaponRenderer.material.color = Color.red;
        HeroRenderer.material.SetFloat(ShaderIntensityID, 0.25f);
        WeaponRenderer.material.SetFloat(ShaderIntensityID, 0.25f);

        yield return RedPlayerDamageDelay;

        if (_bIsDrunk)
        {
            HeroRenderer.material.color = prevColor;
            WeaponRenderer.material.color = prevColor;
        }
        else
        {
            HeroRenderer.material.color = _originalColorC;
            WeaponRenderer.material.color = _originalColorW;
            HeroRenderer.material.SetFloat(ShaderIntensityID, _originalIntensityC);
            WeaponRenderer.material.SetFloat(ShaderIntensityID, _originalIntensityW);
        }
    }

    /// <summary>
    /// Writes a static CShield field, so it affects every hero's shields at once.
    /// </summary>
    public void pauseHeroShield(bool active)
    {
        CShield.bPause = active;
    }

    public void setGodMode(bool active)
    {
        _bGodMode = active;
    }

    public bool getAutoshoot()
    {
        return _bAutoShoot;
    }

    public int getAutoshootRadius()
    {
        return _iAutoShootRadius;
    }

    public void setIsInMud(bool b)
    {
        _bIsInMud = b;
    }

    /// <summary>
    /// Runs on every hero for each broadcast. A scale of 0.3 gives CompensatedTimeScale = 3.33 and
    /// speeds the aura clip by the same factor. CurrentSpeed picks up the new factor the next time
    /// it is assigned.
    /// </summary>
    void CHero_BulletTimeEnabled(bool Enabled, float TimeScale)
    {
        CompensatedTimeScale = 1.0f / TimeScale;

        if (Enabled)
        {
            Time.timeScale = TimeScale;
            AuraAnimation["A_AuraCharacter"].speed = CompensatedTimeScale;
        }
        else
        {
            Time.timeScale = 1.0f;
            AuraAnimation["A_AuraCharacter"].speed = 1.0f;
        }
    }

    /// <summary>
    /// Lets other code start or stop bullet time for all heroes without a hero instance.
    /// </summary>
    public static void SetBulletTimeEnabledEvent(bool Enabled, float TimeScale)
    {
        if (BulletTimeEnabled != null)
            BulletTimeEnabled(Enabled, TimeScale);
    }

    public PlayerController getController()
    {
        return controller;
    }

    public void setSceneLimits(PlayerBounds limits)
    {
        sceneLimits = limits;
    }

    public Vector3 getPosition()
    {
        return transform.position;
    }

    /// <summary>
    /// When scene limits are on, X is clamped between the top-left and top-right corners and Z
    /// between the bottom-left and top-left corners, and Y passes through unchanged.
    /// </summary>
    private void setPosition(Vector3 value)
    {
        if (sceneLimits.IsEnabled)
        {
            float x = Mathf.Clamp(value.x, sceneLimits.TopLeft.x, sceneLimits.TopRight.x);
            float z = Mathf.Clamp(value.z, sceneLimits.BottomLeft.z, sceneLimits.TopLeft.z);
            transform.position = new Vector3(x, value.y, z);
        }
        else
        {
            transform.position = value;
        }
    }
    #endregion
}
