/*
 * Runs the in-game heads-up display. It reads match setup and hero state from game-wide managers,
 * keeps each player's HeroHUD panel, the timer and the coins, lives and ammo labels current, and
 * plays timed banner animations that are always mirrored on a left and a right widget. Awake
 * caches managers and hides unused player panels; Start subscribes to level, profile and
 * bullet-time events and builds four pools of 20 flying icons, which the show and refresh methods
 * launch toward HUD targets and Update retires when they arrive. startWave resets per-hero targets
 * and starts the intro coroutines, and waveComplete loops back into it for the next wave. Four
 * banner coroutines share the _bLockCarteles flag so only one of them shows at a time, and
 * _bClickOnce lets only the first continue or return press start a scene load.
 */
using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// Inspector references are grouped by the Header attributes below; most methods use these widgets
/// without null checks, so every one that a called method touches has to be assigned in the scene.
/// </summary>
public class CHud : MonoBehaviour
{
    /// <summary>
    /// Second step of the icon projection: a world point is turned into a viewport point by
    /// MainCamera, then back into a world point by this camera, so flying icons start where the
    /// event happened on screen.
    /// </summary>
    public Camera GUICamera;

    [Header("SHOW MESSAGES")]
    public TweenPosition left;
    public TweenPosition right;
    public UISprite itemGenericLeft;
    public UILabel labelGenericLeft;
    public UISprite itemGenericRight;
    public UILabel labelGenericRight;

    [Header("Bottom Messages")]
    public UILabel LabelBulletTime;
    public UILabel LabelPlayerLoses;

    [Header("Upper Right Main Hud Widgets")]
    public UISprite SpriteCoinIcon;
    public UILabel LabelCoinsCount;
    public UILabel LabelLivesCount;
    public UISprite SpriteAmmoIcon;
    public UILabel LabelAmmoCount;

    [Header("Upper Center Main Hud Widgets")]
    public UILabel LabelTime;
    public UILabel LabelWave;
    public GameObject TeamBands;
    public GameObject UpperCenterHUD;

    [Header("Messages")]

    [Header("Power-ups Bottom Widgets")]
    public GameObject ReadyLeft;
    public GameObject ReadyRight;
    public GameObject GoLeft;
    public GameObject GoRight;
    public GameObject waveLeft;
    public GameObject waveRight;
    public GameObject waveCompleteLeft;
    public GameObject waveCompleteRight;
    public GameObject timeOutLeft;
    public GameObject timeOutRight;
    public GameObject levelCompleteLeft;
    public GameObject levelCompleteRight;
    public GameObject zombieKilledLeft;
    public GameObject zombieKilledRight;
    public GameObject crystalsLeft;
    public GameObject crystalsRight;
    public GameObject HurryUpLeft;
    public GameObject HurryUpRight;
    public GameObject bossLeft;
    public GameObject bossRight;
    public GameObject levelUpLeft;
    public GameObject levelUpRight;

    [Header("Objectives Messages")]
    public GameObject ObjectivesLeft;
    public GameObject ObjectivesRight;
    public UILabel doneCrystalsLeft;
    public UILabel doneCrystalsRight;
    public UILabel doneEnemiesLeft;
    public UILabel doneEnemiesRight;
    public UILabel labelObjetiveCrystalsLeft;
    public UILabel labelObjetiveCrystalsRight;
    public UILabel labelObjetiveEnemiesLeft;
    public UILabel labelObjetiveEnemiesRight;

    [Header("Boss HUD")]
    public GameObject BossHUD;

    [Header("Panels")]
    public GameObject panelMainMenu;
    [Space(20.0f)]
    MainPanelManagerHud mainPanelManager;

    /// <summary>
    /// Indexed by player index 0 to 3. Slots may be null and most loops skip them; Awake
    /// deactivates slots at or beyond the player count. Start clones the enemy and crystal icon
    /// templates from slot 0, so that slot has to be assigned.
    /// </summary>
    public HeroHUD[] heroesHUD = new HeroHUD[4];

    /// <summary>
    /// Cached from waveLeft and waveRight in InitializeTexts; UpdateWaveTexts writes them, so
    /// InitializeTexts has to run before any wave text update.
    /// </summary>
    private UILabel labelWaveLeft;
    private UILabel labelWaveRight;

    private CProfile goProfile;

    /// <summary>
    /// Filled in Start from heroManager for each player whose HUD slot is set; it has
    /// heroesHUD.Length entries, so entries past the player count stay null, which continueYes and
    /// continueNo check for.
    /// </summary>
    private CHero[] heroes;

    private CLevelManager hLevelManager;
    private CSoundManager _soundManager;
    private MatchConfiguration matchConfiguration;

    [Header("Others")]
    public UISprite sBlood;

    /// <summary>
    /// Together with iCurrentMission this feeds the wave text, shown as iCurrentMission + 1 of
    /// _numMissions.
    /// </summary>
    private int _numMissions;
    private int iCurrentMission;

    private CHeroManager heroManager;

    /// <summary>
    /// Seconds between blink toggles; Start builds BlinkDelay from it and hands it to every
    /// HeroHUD, and blinkClock advances its counter by it.
    /// </summary>
    public float _fBlinkFreq;
    /// <summary>
    /// How long, in scaled seconds, the Go banner stays in before ReadyGo reverses it.
    /// </summary>
    public float _fTimeGo;

    private bool _bLockCarteles; //true if awaiting for a cartel
    /// <summary>
    /// Number of goals in the current wave, 0 to 2 (enemies and crystals, each counted only when
    /// its target is above zero). _iNumCarteles counts the enemies-killed and crystals-obtained
    /// banners played since startWave, and CartelsFinished compares the two.
    /// </summary>
    private int _iNumGoals;
    private int _iNumCarteles;
    /// <summary>
    /// Set to 5 in Start and reused as the length of the intro: ReadyGo splits it in two halves,
    /// waveGo holds its banner for it, and blinkClock blinks for it.
    /// </summary>
    private float _fTimeIntro;

    /// <summary>
    /// Built once in Start so every blink step of blinkClock reuses the same wait instance.
    /// </summary>
    private WaitForSeconds BlinkDelay;

    [System.NonSerialized]
    public Camera MainCamera;

    private float _fSurvivalSPTime;

    [Header("FIND OBJECTS")]
    public Fade FadeGO;
    public GameObject AmmoGO;
    public GameObject CoinsGO;

    /// <summary>
    /// Crystal-progress watchdog state used by Update: the remaining crystal count at the last
    /// check and the seconds until the next check. startWave puts the first check 30 seconds away;
    /// later checks come every 10 seconds.
    /// </summary>
    int _iLastCheckedCrystalsPicked;
    float _fTimeToCheckCrystalsPicked = 10f;

    [Header("WARNINGS")]
    public GameObject goCrystalWarningLeft;
    public GameObject goCrystalWarningRight;
    public UILabel labelCrystalsWarningLeft;
    public UILabel labelCrystalsWarningRight;

    private bool signAmmo;

    [Header("Colors")]
    public Color32[] LifeBarColors;
    public Color32[] ExpBarColors;

    [Space(15.0f)]
    public UILabel[] ReviveCountdownsLabels;
    public UILabel[] ReviveCountdownsLabelsHud;
    /// <summary>
    /// Last known bullet-time state, so the bullet-time label tween plays only on a change of state
    /// and not on repeated notifications.
    /// </summary>
    private bool IsBulletTimeEnabled;
    public GameObject RenderBG;

    #region GETTERS_SETTERS
    public float fSurvivalSPTime
    {
        get { return _fSurvivalSPTime; }
        set { _fSurvivalSPTime = value; }
    }
    #endregion

    #region UNITY_METHODS
    /// <summary>
    /// Resolves the manager singletons and the match configuration that Start, Update and the event
    /// handlers all rely on.
    /// </summary>
    void Awake()
    {
        ItemsData.LoadShopData();
        hLevelManager = CGameManager.instanceLevelManager();
        _soundManager = CGameManager.instanceSoundManager();
        heroManager = CGameManager.instanceHeroManager();
        matchConfiguration = CoreSingleton.instance.matchConfiguration;
        // GameObject.Find returns null when no object has this name, and the GetComponent call
        // then throws, so the scene needs an object named SinglePlayerCamera carrying a Camera.
        MainCamera = GameObject.Find("SinglePlayerCamera").GetComponent<Camera>();
        mainPanelManager = panelMainMenu.GetComponent<MainPanelManagerHud>();

        // Walks all four slots: each assigned panel grows by 0.25 on x and y (added, so a scale of
        // 1 becomes 1.25). With two players, slots 0 and 1 are reset and slots 2 and 3 are
        // deactivated.
        for (int i = 0; i < 4; ++i)
        {
            if (heroesHUD[i] != null)
            {
                heroesHUD[i].transform.localScale += new Vector3(0.25f, 0.25f, 0);
                if (i < matchConfiguration.getNumPlayers())
                {
                    heroesHUD[i].reset();
                }
                else
                {
                    heroesHUD[i].gameObject.SetActive(false);
                }
            }
        }

        // Same additive 0.25 enlargement for the upper centre block (timer and wave label).
        UpperCenterHUD.transform.localScale += new Vector3(0.25f, 0.25f, 0);
    }

    void Start()
    {
        // These four subscriptions are undone in OnDestroy; CHero.BulletTimeEnabled is a static
        // event, so a handler left on it would keep calling this component after the scene
        // unloads.
        hLevelManager.LevelStateChanged += LevelStateChanged;
        CHero.BulletTimeEnabled += BulletTimeEnabled;

        // goProfile has to be set before InitializeTexts, because UpdateTexts calls
        // UpdateLevelLabel, which reads the profile.
        goProfile = CProfile.Instance;
        goProfile.OnHeroLevelChanged += OnHeroLevelChanged;
        goProfile.ExpQuantityChanged += SetExpProgressBar;
        InitializeTexts();

        // The main panel's coins, lives and ammo widgets start hidden.
        mainPanelManager.CoinsWidget.SetActive(false);
        mainPanelManager.LivesWidget.SetActive(false);
        mainPanelManager.AmmoWidget.SetActive(false);

        LabelWave.gameObject.SetActive(false);

        BlinkDelay = new WaitForSeconds(_fBlinkFreq);
        // The blood overlay stays active but transparent; only the damage fade in Update raises
        // its alpha.
        sBlood.alpha = 0;
        sBlood.gameObject.SetActive(true);

        // Sized to the panel count, but only the first getNumPlayers entries receive a hero.
        heroes = new CHero[heroesHUD.Length];
        for (int i = 0; i < matchConfiguration.getNumPlayers(); ++i)
        {
            HeroHUD hud = heroesHUD[i];

            if (hud == null)
                continue;

            //reset fade sprites
            hud.SpriteFaceDamage.alpha = 0;
            hud.SpriteFaceDead.alpha = 0;

            heroes[i] = heroManager.getHero(i);
        }

        // Builds four pools of 20 inactive icons under one parent: enemy and crystal icons cloned
        // from player 0's templates, coin and ammo icons from the main widgets. An inactive entry
        // counts as free; the launch methods take the first free one and Update deactivates it
        // when it arrives.
        Transform parent = new GameObject("HUD Icons Instances").transform;
        for (int i = 0; i < goEnemiesDead.Length; ++i)
        {
            goEnemiesDead[i] = Instantiate(heroesHUD[0].SpriteEnemyIcon.gameObject);
            goEnemiesDead[i].transform.parent = parent;
            goEnemiesDead[i].GetComponent<UISprite>().spriteName = heroesHUD[0].SpriteEnemyIcon.spriteName;
            goEnemiesDead[i].SetActive(false);
        }
        for (int i = 0; i < goCrystals.Length; ++i)
        {
            goCrystals[i] = Instantiate(heroesHUD[0].SpriteCrystalIcon.gameObject);
            goCrystals[i].transform.parent = parent;
            goCrystals[i].GetComponent<UISprite>().spriteName = heroesHUD[0].SpriteCrystalIcon.spriteName;
            goCrystals[i].SetActive(false);
        }
        for (int i = 0; i < goCoins.Length; ++i)
        {
            goCoins[i] = Instantiate(SpriteCoinIcon.gameObject);
            goCoins[i].transform.parent = parent;
            goCoins[i].GetComponent<UISprite>().spriteName = SpriteCoinIcon.spriteName;
            goCoins[i].SetActive(false);
        }
        for (int i = 0; i < goAmmo.Length; ++i)
        {
            goAmmo[i] = Instantiate(SpriteAmmoIcon.gameObject);
            goAmmo[i].transform.parent = parent;
            goAmmo[i].GetComponent<UISprite>().spriteName = SpriteAmmoIcon.spriteName;
            goAmmo[i].SetActive(false);
        }

        // Team bands are shown only in versus mode.
        TeamBands.SetActive(matchConfiguration.getMode() == CGameManager.MODES.MODE_VERSUS);
        // Called with moveIcone false, so no icon flies: the ammo call changes nothing, while the
        // coins call still writes the coin count and the lives call writes the lives text.
        refreshAmmoLabel(false, null);
        refreshLivesLabel();
        refreshCoinsLabel(false, null);
        SetPlayerInfoColor();

        _numMissions = hLevelManager.getNumberOfMissions();
        _fTimeIntro = 5;

        for (int i = 0; i < heroManager.getNumPlayers(); ++i)
        {
            HeroHUD heroHud = heroesHUD[i];

            if (heroHud == null)
                continue;

            heroHud._fTimeIntro = _fTimeIntro;
            heroHud.setBlinkFrequency(_fBlinkFreq);
            // The damage fade length is the time of the curve's last key, so Update stops the fade
            // exactly where the curve ends; keys at 0, 0.2 and 0.6 give 0.6 seconds.
            heroHud.DamageAnimationLength = mainPanelManager.DamageAlphaCurve.keys[mainPanelManager.DamageAlphaCurve.length - 1].time;
        }

        // Level labels and experience bars are filled once now that the profile and match
        // configuration are available; later changes arrive through the profile events.
        for (int i = 0; i < matchConfiguration.getNumPlayers(); ++i)
        {
            UpdateLevelLabel(i);
            SetExpProgressBar(i);
        }
    }

    /// <summary>
    /// Removes exactly the handlers added in Start; hLevelManager and goProfile have to still be
    /// reachable here.
    /// </summary>
    void OnDestroy()
    {
        hLevelManager.LevelStateChanged -= LevelStateChanged;
        goProfile.OnHeroLevelChanged -= OnHeroLevelChanged;
        goProfile.ExpQuantityChanged -= SetExpProgressBar;
        CHero.BulletTimeEnabled -= BulletTimeEnabled;
    }

    /// <summary>
    /// Each frame runs the crystal watchdog, the arrival checks for the four icon pools and the
    /// damage fade of each player.
    /// </summary>
    void Update()
    {
        // The watchdog runs only in arcade mode, only while player 0 still has crystals left, and
        // not once the level is over or a level or mission is complete; only player 0's count is
        // checked.
        if (matchConfiguration.getMode() == CGameManager.MODES.MODE_ARCADE && heroesHUD[0].iRemainingCrystals > 0 && hLevelManager.getState() != CLevelManager.STATES.STATE_GAMEOVER
            && hLevelManager.getState() != CLevelManager.STATES.STATE_COMPLETE_LEVEL && hLevelManager.getState() != CLevelManager.STATES.STATE_COMPLETE_MISSION)
        {
            if (_fTimeToCheckCrystalsPicked > 0f)
            {
                _fTimeToCheckCrystalsPicked -= Time.deltaTime;
            }
            else
            {
                // A warning shows when fewer than 10 crystals were collected since the last check.
                // With a baseline of 25, a count of 18 passes 18 >= 15 and shows the warning; a
                // count of 14 does not. The baseline then becomes the current count and the timer
                // restarts at 10 seconds.
                if (heroesHUD[0].iRemainingCrystals >= _iLastCheckedCrystalsPicked - 10)
                {
                    StartCoroutine(showCrystalWarning());
                }

                _iLastCheckedCrystalsPicked = heroesHUD[0].iRemainingCrystals;
                _fTimeToCheckCrystalsPicked = 10f;
            }
        }

        // An icon counts as arrived once it is within 0.5 world units of its target; the target
        // icon pulses and the flying copy returns to the pool.
        for (int i = 0; i < goCoins.Length; ++i)
        {
            if (goCoins[i].activeInHierarchy && Vector3.Distance(goCoins[i].transform.position, CoinsGO.transform.position) < .5f)
            {
                StartCoroutine(ScaleIconCoins());
                goCoins[i].SetActive(false);
            }
        }

        for (int i = 0; i < goAmmo.Length; ++i)
        {
            if (goAmmo[i].activeInHierarchy && Vector3.Distance(goAmmo[i].transform.position, AmmoGO.transform.position) < .5f)
            {
                StartCoroutine(ScaleIconAmmo());
                goAmmo[i].SetActive(false);
            }
        }

        // Enemy and crystal icons are tested against every active player's target icons, so an
        // icon pulses whichever player's icon it comes close to.
        for (int h = 0; h < heroManager.getNumPlayers(); h++)
        {
            for (int i = 0; i < goEnemiesDead.Length; ++i)
            {
                if (goEnemiesDead[i].activeInHierarchy && Vector3.Distance(goEnemiesDead[i].transform.position, heroesHUD[h].SpriteEnemyIcon.transform.position) < .5f)
                {
                    StartCoroutine(ScaleIconEnemies(h));
                    goEnemiesDead[i].SetActive(false);
                }
            }
            for (int i = 0; i < goCrystals.Length; ++i)
            {
                if (goCrystals[i].activeInHierarchy && Vector3.Distance(goCrystals[i].transform.position, heroesHUD[h].SpriteCrystalIcon.transform.position) < .5f)
                {
                    StartCoroutine(ScaleIconCrystals(h));
                    goCrystals[i].SetActive(false);
                }
            }

            if (heroesHUD[h] == null)
                continue;

            // DamageTime adds scaled frame time, and the curve value v drives three alphas: damage
            // face v, normal face 1 - v and blood overlay v, so v = 0.7 gives 0.3 and 0.7. When
            // several players fade at once, the overlay takes the value of the last player handled
            // in this loop.
            if (heroesHUD[h].DamageAnimation)
            {
                heroesHUD[h].DamageTime = Time.deltaTime + heroesHUD[h].DamageTime;
                float value = mainPanelManager.DamageAlphaCurve.Evaluate(heroesHUD[h].DamageTime);
                heroesHUD[h].SpriteFaceNormal.alpha = 1 - value;
                heroesHUD[h].SpriteFaceDamage.alpha = value;
                sBlood.alpha = value;

                if (heroesHUD[h].DamageTime > heroesHUD[h].DamageAnimationLength)
                {
                    heroesHUD[h].DamageAnimation = false;
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Disabling the component stops Update (watchdog, icon arrivals, damage fade) during a pause;
    /// coroutines already started keep running, because disabling a MonoBehaviour does not stop
    /// them. Other states are ignored.
    /// </summary>
    void LevelStateChanged(CLevelManager.STATES State)
    {
        switch (State)
        {
            case CLevelManager.STATES.STATE_PAUSE:
                enabled = false;
                break;

            case CLevelManager.STATES.STATE_RESUME:
                enabled = true;
                break;
        }
    }

    /// <summary>
    /// Reacts only to changes of state: entering bullet time enables the label and slides it in,
    /// leaving it slides the label back. The label stays enabled until DisableLabelBulletTime runs,
    /// and the time scale argument is not read here.
    /// </summary>
    void BulletTimeEnabled(bool Enabled, float TimeScale)
    {
        if (Enabled)
        {
            if (!IsBulletTimeEnabled)
            {
                IsBulletTimeEnabled = true;
                LabelBulletTime.enabled = true;
                LabelBulletTime.GetComponent<TweenPosition>().PlayForward();
            }
        }
        else if (IsBulletTimeEnabled)
        {
            IsBulletTimeEnabled = false;
            LabelBulletTime.GetComponent<TweenPosition>().PlayReverse();
        }
    }

    /// <summary>
    /// Hides the label only if bullet time has not been turned back on in the meantime, so a late
    /// call cannot hide a label that is showing again.
    /// </summary>
    public void DisableLabelBulletTime()
    {
        if (!IsBulletTimeEnabled)
        {
            LabelBulletTime.enabled = false;
        }
    }

    /// <summary>
    /// No level-up banner once the game is over.
    /// </summary>
    void OnHeroLevelChanged(int PlayerIndex)
    {
        if (hLevelManager.getState() != CLevelManager.STATES.STATE_GAMEOVER)
        {
            StartCoroutine(characterLevelUp(PlayerIndex));
        }
    }

    /// <summary>
    /// Maps the hero index to the player's configured hero type and shows the profile's experience
    /// percentage for that type.
    /// </summary>
    void SetExpProgressBar(int HeroIndex)
    {
        MatchConfiguration match = CoreSingleton.instance.matchConfiguration;
        int indexType = (int)match.getPlayerConfiguration(HeroIndex).getType();
        heroesHUD[HeroIndex].ProgressBarExperience.value = goProfile.getExpPerCentHero(indexType);
    }

    /// <summary>
    /// Hides every banner, warning and sign so nothing is visible before its coroutine turns it on,
    /// then fills the texts.
    /// </summary>
    void InitializeTexts()
    {
        ReadyLeft.SetActive(false);
        ReadyRight.SetActive(false);
        GoLeft.SetActive(false);
        GoRight.SetActive(false);
        waveCompleteLeft.SetActive(false);
        waveCompleteRight.SetActive(false);
        // Cached here, before UpdateTexts, because UpdateWaveTexts writes to them.
        labelWaveLeft = waveLeft.GetComponent<UILabel>();
        labelWaveRight = waveRight.GetComponent<UILabel>();

        waveLeft.SetActive(false);
        waveRight.SetActive(false);
        timeOutLeft.SetActive(false);
        timeOutRight.SetActive(false);
        levelCompleteLeft.SetActive(false);
        levelCompleteRight.SetActive(false);
        zombieKilledLeft.SetActive(false);
        zombieKilledRight.SetActive(false);
        crystalsLeft.SetActive(false);
        crystalsRight.SetActive(false);
        HurryUpLeft.SetActive(false);
        HurryUpRight.SetActive(false);
        bossLeft.SetActive(false);
        bossRight.SetActive(false);
        levelUpLeft.SetActive(false);
        levelUpRight.SetActive(false);
        left.gameObject.SetActive(false);
        right.gameObject.SetActive(false);
        ObjectivesLeft.SetActive(false);
        ObjectivesRight.SetActive(false);
        goCrystalWarningLeft.SetActive(false);
        goCrystalWarningRight.SetActive(false);

        UpdateTexts();
    }

    /// <summary>
    /// Fills every banner label from CLocalization, so calling it again re-reads the current
    /// strings, including the wave, level and done texts.
    /// </summary>
    public void UpdateTexts()
    {
        ReadyLeft.GetComponent<UILabel>().text = CLocalization.GetText("hud.ready");
        ReadyRight.GetComponent<UILabel>().text = CLocalization.GetText("hud.ready");
        GoLeft.GetComponent<UILabel>().text = CLocalization.GetText("hud.go");
        GoRight.GetComponent<UILabel>().text = CLocalization.GetText("hud.go");
        waveCompleteLeft.GetComponent<UILabel>().text = CLocalization.GetText("hud.wave_complete");
        waveCompleteRight.GetComponent<UILabel>().text = CLocalization.GetText("hud.wave_complete");
        timeOutLeft.GetComponent<UILabel>().text = CLocalization.GetText("hud.time_out");
        timeOutRight.GetComponent<UILabel>().text = CLocalization.GetText("hud.time_out");
        levelCompleteLeft.GetComponent<UILabel>().text = CLocalization.GetText("hud.level_complete");
        levelCompleteRight.GetComponent<UILabel>().text = CLocalization.GetText("hud.level_complete");
        zombieKilledLeft.GetComponent<UILabel>().text = CLocalization.GetText("hud.enemies_killed");
        zombieKilledRight.GetComponent<UILabel>().text = CLocalization.GetText("hud.enemies_killed");
        crystalsLeft.GetComponent<UILabel>().text = CLocalization.GetText("hud.crystals_obtained");
        crystalsRight.GetComponent<UILabel>().text = CLocalization.GetText("hud.crystals_obtained");
        HurryUpLeft.GetComponent<UILabel>().text = CLocalization.GetText("hud.hurry_up");
        HurryUpRight.GetComponent<UILabel>().text = CLocalization.GetText("hud.hurry_up");
        bossLeft.GetComponent<UILabel>().text = CLocalization.GetText("hud.boss_01");
        bossRight.GetComponent<UILabel>().text = CLocalization.GetText("hud.boss_01");
        levelUpLeft.GetComponent<UILabel>().text = CLocalization.GetText("hud.level_up");
        levelUpRight.GetComponent<UILabel>().text = CLocalization.GetText("hud.level_up");
        LabelBulletTime.text = CLocalization.GetText("hud.bullet_time");

        // Formats the wave text from iCurrentMission and _numMissions as they stand at the moment
        // of the call.
        UpdateWaveTexts();

        for (int i = 0; i < matchConfiguration.getNumPlayers(); ++i)
        {
            UpdateLevelLabel(i);
        }

        // One done text serves both the shared objective labels and every player panel.
        string text = CLocalization.GetText("tutorial.done");
        doneCrystalsLeft.text = text;
        doneCrystalsRight.text = text;
        doneEnemiesLeft.text = text;
        doneEnemiesRight.text = text;

        for (int i = 0; i < matchConfiguration.getNumPlayers(); ++i)
        {
            if (heroesHUD[i] == null)
                continue;

            heroesHUD[i].LabelDoneCrystal.text = text;
            heroesHUD[i].LabelDoneEnemy.text = text;
        }
    }

    /// <summary>
    /// Builds the level label text and the hero level from the profile for the player's configured
    /// hero type; a null slot is skipped.
    /// </summary>
    void UpdateLevelLabel(int PlayerIndex)
    {
        if (heroesHUD[PlayerIndex] != null)
        {
            heroesHUD[PlayerIndex].LabelLevel.text = CLocalization.GetText("generic.lvl") + " " + goProfile.getLevelHero((int)matchConfiguration.getPlayerConfiguration(PlayerIndex).getType(), false);
        }
    }

    /// <summary>
    /// Starts a wave: reads the enemy and crystal targets from the level manager, resets every
    /// active player panel, sets up the counters for the current mode, resets the watchdog and
    /// banner counters, and then starts the intro coroutines.
    /// </summary>
    public void startWave()
    {
        int targetEnemies = hLevelManager.getTargetEnemies();
        int targetCrystals = hLevelManager.getTargetScore();

        for (int i = 0; i < matchConfiguration.getNumPlayers(); i++)
        {
            HeroHUD hud = heroesHUD[i];

            if (hud == null)
                continue;

            hud.setTargetEnemies(targetEnemies);
            hud.setTargetCrystals(targetCrystals);
            hud.setRemainingEnemies(targetEnemies);
            hud.setRemainingCrystals(targetCrystals);

            // Arcade counters count down from the target and show only for a target above zero.
            // The other modes start at 0 and count up, with visibility taken from the match
            // configuration.
            switch (matchConfiguration.getMode())
            {
                case CGameManager.MODES.MODE_ARCADE:
                    {
                        hud.EnableEnemyHUDCounter(targetEnemies > 0);
                        hud.EnableCrystalHUDCounter(targetCrystals > 0);
                        hud.SetEnemyHUDCount(targetEnemies);
                        hud.SetCrystalHUDCount(targetCrystals);
                        break;
                    }
                case CGameManager.MODES.MODE_SURVIVAL_SP:
                    {
                        hud.EnableEnemyHUDCounter(matchConfiguration.IsEnemiesHUDNeeded());
                        // The crystal counter shows only when the configuration asks for it and
                        // the level can spawn at least one crystal; needing it with a maximum of 0
                        // still hides it.
                        hud.EnableCrystalHUDCounter(matchConfiguration.IsCrystalsHUDNeeded() == false ? false : hLevelManager.getMaxRespawnCrystals() == 0 ? false : true);
                        hud.SetEnemyHUDCount(0);
                        hud.SetCrystalHUDCount(0);
                        break;
                    }
                default:
                    {
                        hud.EnableEnemyHUDCounter(matchConfiguration.IsEnemiesHUDNeeded());
                        hud.EnableCrystalHUDCounter(matchConfiguration.IsCrystalsHUDNeeded());
                        hud.SetEnemyHUDCount(0);
                        hud.SetCrystalHUDCount(0);
                        break;
                    }
            }
        }

        iCurrentMission = hLevelManager.getCurrentMission();
        // The first watchdog check comes after 30 seconds against the full target, so collecting
        // 10 crystals in that time avoids the first warning.
        _fTimeToCheckCrystalsPicked = 30f;
        _iLastCheckedCrystalsPicked = targetCrystals;
        _iNumCarteles = 0;
        _iNumGoals = 0;

        // With both targets above zero, two goal banners are expected before CartelsFinished
        // returns true.
        if (targetEnemies > 0)
            _iNumGoals++;

        if (targetCrystals > 0)
            _iNumGoals++;

        // waveGo runs only in arcade mode; ReadyGo always runs, and both run at the same time.
        if (matchConfiguration.getMode() == CGameManager.MODES.MODE_ARCADE)
        {
            StartCoroutine(waveGo());
        }

        StartCoroutine(ReadyGo());
    }

    /// <summary>
    /// Hides both counters on every assigned panel.
    /// </summary>
    public void setBossCrystalLabel()
    {
        foreach (HeroHUD item in heroesHUD)
        {
            if (item == null)
                continue;

            item.EnableCrystalHUDCounter(false);
            item.EnableEnemyHUDCounter(false);
        }
    }

    /// <summary>
    /// With _fTimeIntro at 5: at 0 s all four banners are activated, at 2.5 s Ready slides in, at 5
    /// s Ready slides out and Go slides in, and after _fTimeGo more seconds Go slides out and the
    /// wave label is set. All waits are in scaled time, so a slowed time scale stretches the
    /// sequence.
    /// </summary>
    public IEnumerator ReadyGo()
    {
        ReadyLeft.SetActive(true);
        ReadyRight.SetActive(true);
        GoLeft.SetActive(true);
        GoRight.SetActive(true);

        yield return new WaitForSeconds(_fTimeIntro / 2.0f);

        TweenPosition tpReadyLeft = ReadyLeft.GetComponent<TweenPosition>();
        TweenPosition tpReadyRight = ReadyRight.GetComponent<TweenPosition>();
        TweenPosition tpGoLeft = GoLeft.GetComponent<TweenPosition>();
        TweenPosition tpGoRight = GoRight.GetComponent<TweenPosition>();

        tpReadyLeft.enabled = true;
        tpReadyRight.enabled = true;
        tpReadyLeft.PlayForward();
        tpReadyRight.PlayForward();

        yield return new WaitForSeconds(_fTimeIntro / 2.0f);

        tpReadyLeft.PlayReverse();
        tpReadyRight.PlayReverse();
        tpGoLeft.enabled = true;
        tpGoRight.enabled = true;
        tpGoLeft.PlayForward();
        tpGoRight.PlayForward();

        yield return new WaitForSeconds(_fTimeGo);

        tpGoLeft.PlayReverse();
        tpGoRight.PlayReverse();

        // After the intro the wave label shows only in arcade mode and only when the profile's
        // current level is not 9.
        if (matchConfiguration.getMode() == CGameManager.MODES.MODE_ARCADE)
        {
            if (goProfile.getCurrentLevel() == 9)
            {
                LabelWave.gameObject.SetActive(false);
            }
            else
            {
                LabelWave.gameObject.SetActive(true);
            }
        }
        else
        {
            LabelWave.gameObject.SetActive(false);
        }

        // Waits for the Go tween to finish sliding out before hiding the four banners; the Ready
        // widgets use the same wait.
        yield return new WaitForSeconds(tpGoLeft.duration);
        ReadyLeft.SetActive(false);
        ReadyRight.SetActive(false);
        GoLeft.SetActive(false);
        GoRight.SetActive(false);
    }

    /// <summary>
    /// Plays the level-up sound and banner, briefly slows time and refreshes the player's level
    /// label; the banner holds 2 scaled seconds and is hidden after its tween slides out.
    /// </summary>
    public IEnumerator characterLevelUp(int PlayerIndex)
    {
        _soundManager.playSound(CSoundManager.SOUND.SND_LEVELUP, transform.position, goProfile.getSoundVol());

        levelUpLeft.SetActive(true);
        levelUpRight.SetActive(true);
        TweenPosition tpLeft = levelUpLeft.GetComponent<TweenPosition>();
        TweenPosition tpRight = levelUpRight.GetComponent<TweenPosition>();
        tpLeft.enabled = true;
        tpRight.enabled = true;
        tpLeft.PlayForward();
        tpRight.PlayForward();
        // Runs as a separate coroutine, so it stretches the 2-second wait below: 0.3 scaled
        // seconds at normal speed, then 1 real second at scale 0.3 covers another 0.3 scaled
        // seconds, leaving 1.4, for about 2.7 real seconds in all.
        StartCoroutine(ralentize(0.3f, 1.0f, 0.3f));
        UpdateLevelLabel(PlayerIndex);
        yield return new WaitForSeconds(2.0f);
        tpLeft.PlayReverse();
        tpRight.PlayReverse();
        yield return new WaitForSeconds(tpLeft.duration);
        levelUpLeft.SetActive(false);
        levelUpRight.SetActive(false);
    }

    /// <summary>
    /// Shows the caller's message unchanged, with the item's icon.
    /// </summary>
    public void showItem(CItemManager.ITEM_TYPE type, string msg, bool down, float time)
    {
        StartCoroutine(showSign(type, msg, down, time));
    }

    public void showPickUpPowerUp(CItemManager.ITEM_TYPE type, bool down, float time)
    {
        string msg = CLocalization.GetText("hud.obtained");
        StartCoroutine(showSign(type, msg, down, time));
    }
    public void showUsePowerUp(CItemManager.ITEM_TYPE type, bool down, float time)
    {
        string msg = CLocalization.GetText("hud.used");
        StartCoroutine(showSign(type, msg, down, time));
    }

    /// <summary>
    /// Picks the message by item type; the +20 and -20 texts are fixed and not read from the item.
    /// badItem only matters for TYPE_HOURGLASS2, and unlisted types show the item's localized name.
    /// </summary>
    public void showPickUpItem(CItemManager.ITEM_TYPE type, bool down, float time, bool badItem)
    {
        switch (type)
        {
            case CItemManager.ITEM_TYPE.TYPE_HOURGLASS:
                {
                    string msg = CLocalization.GetText("hud.obtained") + " +20";
                    StartCoroutine(showSign(type, msg, down, time));
                    break;
                }
            case CItemManager.ITEM_TYPE.TYPE_HOURGLASS2:
                {
                    Debug.Log("picked Hourglass");
                    string msg;
                    if (badItem)
                        msg = CLocalization.GetText("hud.subtracted") + " -20";
                    else
                        msg = CLocalization.GetText("hud.obtained") + " +20";

                    StartCoroutine(showSign(type, msg, down, time));
                    break;
                }
            case CItemManager.ITEM_TYPE.TYPE_CONFUSION_POTION:
                {
                    string msg = CLocalization.GetText("hud.confused");
                    StartCoroutine(showSign(type, msg, down, time));
                    break;
                }
            case CItemManager.ITEM_TYPE.TYPE_INVISIBILITY_POTION:
                {
                    string msg = CLocalization.GetText("hud.invisible");
                    StartCoroutine(showSign(type, msg, down, time));
                    break;
                }
            case CItemManager.ITEM_TYPE.TYPE_HEART:
                {
                    string msg = CLocalization.GetText("hud.obtained");
                    StartCoroutine(showSign(type, msg, down, time));
                    break;
                }
            default:
                {
                    string msg = CLocalization.GetText(ItemsData.getItemNameID(type));
                    StartCoroutine(showSign(type, msg, down, time));
                    break;
                }
        }
    }

    /// <summary>
    /// Only coins and ammo have texts; any other reward type still shows the sign, with empty text
    /// and no icon.
    /// </summary>
    public void showPickUpreward(CItemManager.REWARD_TYPE type, bool down, float time)
    {
        string msg = string.Empty;
        switch (type)
        {
            case CItemManager.REWARD_TYPE.TYPE_COIN:
                msg = CLocalization.GetText("hud.extra_coins");
                break;

            case CItemManager.REWARD_TYPE.TYPE_AMMO:
                msg = CLocalization.GetText("hud.extra_ammo");
                break;
            default:
                break;
        }

        StartCoroutine(showSign(msg, down, time));
    }

    /// <summary>
    /// TYPE_MAX marks a sign without an item icon; the other overload's enumerator is returned
    /// directly, so both run as one coroutine.
    /// </summary>
    IEnumerator showSign(string msg, bool down, float time)
    {
        return showSign(CItemManager.ITEM_TYPE.TYPE_MAX, msg, down, time);
    }

    /// <summary>
    /// With an item, both icons get its sprite, the labels shift 50 units right to make room, and
    /// the anchors are rebuilt; without one, the icons are hidden and the labels centred. The sign
    /// then slides in, holds `time` scaled seconds and slides out. It does not use _bLockCarteles,
    /// so a second call while one runs rewrites the same widgets.
    /// </summary>
    IEnumerator showSign(CItemManager.ITEM_TYPE type, string msg, bool down, float time)
    {
        if (type != CItemManager.ITEM_TYPE.TYPE_MAX)
        {
            ItemsData.SetItemUISprite(type, itemGenericLeft, itemGenericLeft.height);
            ItemsData.SetItemUISprite(type, itemGenericRight, itemGenericRight.height);
            itemGenericLeft.enabled = true;
            itemGenericRight.enabled = true;
            labelGenericLeft.transform.localPosition = new Vector3(50, 0, 0);
            labelGenericRight.transform.localPosition = new Vector3(50, 0, 0);
            itemGenericLeft.ResetAnchors();
            itemGenericRight.ResetAnchors();
            itemGenericLeft.UpdateAnchors();
            itemGenericRight.UpdateAnchors();
        }
        else
        {
            itemGenericLeft.enabled = false;
            itemGenericRight.enabled = false;
            labelGenericLeft.transform.localPosition = new Vector3(0, 0, 0);
            labelGenericRight.transform.localPosition = new Vector3(0, 0, 0);
        }

        labelGenericLeft.text = msg;
        labelGenericRight.text = msg;
        left.gameObject.SetActive(true);
        right.gameObject.SetActive(true);
        left.enabled = true;
        right.enabled = true;
        left.PlayForward();
        right.PlayForward();
        yield return new WaitForSeconds(time);
        left.PlayReverse();
        right.PlayReverse();
        yield return new WaitForSeconds(left.duration);
        left.gameObject.SetActive(false);
        right.gameObject.SetActive(false);
    }

    /// <summary>
    /// Holds the crystal warning for 3 scaled seconds and hides it after the tween slides out;
    /// Update can start it again at each 10-second check.
    /// </summary>
    IEnumerator showCrystalWarning()
    {
        labelCrystalsWarningLeft.text = CLocalization.GetText("hud.crystals_warning");
        labelCrystalsWarningRight.text = CLocalization.GetText("hud.crystals_warning");
        goCrystalWarningLeft.SetActive(true);
        goCrystalWarningRight.SetActive(true);
        goCrystalWarningLeft.GetComponent<TweenPosition>().PlayForward();
        goCrystalWarningRight.GetComponent<TweenPosition>().PlayForward();
        yield return new WaitForSeconds(3f);
        goCrystalWarningLeft.GetComponent<TweenPosition>().PlayReverse();
        goCrystalWarningRight.GetComponent<TweenPosition>().PlayReverse();
        yield return new WaitForSeconds(goCrystalWarningLeft.GetComponent<TweenPosition>().duration);
        goCrystalWarningLeft.SetActive(false);
        goCrystalWarningRight.SetActive(false);
    }

    /// <summary>
    /// Blinks the goals, then waits `delay` plus 1 second before enabling the boss banner tweens,
    /// holds 4 seconds and slides them out.
    /// </summary>
    public IEnumerator bossGo(float delay = 0)
    {
        blinkGoals();

        yield return new WaitForSeconds(delay);

        yield return new WaitForSeconds(1);

        bossLeft.SetActive(true);
        bossRight.SetActive(true);
        bossLeft.GetComponent<TweenPosition>().enabled = true;
        bossRight.GetComponent<TweenPosition>().enabled = true;

        yield return new WaitForSeconds(4);

        bossLeft.GetComponent<TweenPosition>().PlayReverse();
        bossRight.GetComponent<TweenPosition>().PlayReverse();
        yield return new WaitForSeconds(bossLeft.GetComponent<TweenPosition>().duration);
        bossLeft.SetActive(false);
        bossRight.SetActive(false);
    }

    /// <summary>
    /// In arcade mode, writes each objective count, or clears it and shows the done marker when the
    /// target is 0, then slides the wave and objectives banners in for _fTimeIntro seconds.
    /// </summary>
    public IEnumerator waveGo()
    {
        blinkGoals(); //Parpadean los iconos Heroes, Enemigos y Cristales

        // A target of 0 means the goal is already met, so an enemy target of 0 gives an empty
        // enemy count and the done marker.
        if (hLevelManager.getTargetEnemies() == 0)
        {
            labelObjetiveEnemiesLeft.text = string.Empty;
            labelObjetiveEnemiesRight.text = string.Empty;
            doneEnemiesLeft.gameObject.SetActive(true);
            doneEnemiesRight.gameObject.SetActive(true);
        }
        else
        {
            labelObjetiveEnemiesLeft.text = hLevelManager.getTargetEnemies().ToString();
            labelObjetiveEnemiesRight.text = hLevelManager.getTargetEnemies().ToString();
            doneEnemiesLeft.gameObject.SetActive(false);
            doneEnemiesRight.gameObject.SetActive(false);
        }

        if (hLevelManager.getTargetScore() == 0)
        {
            labelObjetiveCrystalsLeft.text = string.Empty;
            labelObjetiveCrystalsRight.text = string.Empty;
            doneCrystalsLeft.gameObject.SetActive(true);
            doneCrystalsRight.gameObject.SetActive(true);
        }
        else
        {
            labelObjetiveCrystalsLeft.text = hLevelManager.getTargetScore().ToString();
            labelObjetiveCrystalsRight.text = hLevelManager.getTargetScore().ToString();
            doneCrystalsLeft.gameObject.SetActive(false);
            doneCrystalsRight.gameObject.SetActive(false);
        }

        UpdateWaveTexts();

        //Apareccer el cartel
        waveLeft.SetActive(true);
        waveRight.SetActive(true);
        waveLeft.GetComponent<TweenPosition>().enabled = true;
        waveRight.GetComponent<TweenPosition>().enabled = true;

        ObjectivesLeft.SetActive(true);
        ObjectivesRight.SetActive(true);
        ObjectivesLeft.GetComponent<TweenPosition>().enabled = true;
        ObjectivesRight.GetComponent<TweenPosition>().enabled = true;

        waveLeft.GetComponent<TweenPosition>().PlayForward();
        waveRight.GetComponent<TweenPosition>().PlayForward();

        ObjectivesLeft.GetComponent<TweenPosition>().PlayForward();
        ObjectivesRight.GetComponent<TweenPosition>().PlayForward();

        yield return new WaitForSeconds(_fTimeIntro);

        // After the intro, the level manager is told the wave has finished for any mission index
        // other than 0.
        if (hLevelManager.getCurrentMission() != 0)
        {
            hLevelManager.SetWaveFinished(true);
        }

        waveLeft.GetComponent<TweenPosition>().PlayReverse();
        waveRight.GetComponent<TweenPosition>().PlayReverse();
        ObjectivesLeft.GetComponent<TweenPosition>().PlayReverse();
        ObjectivesRight.GetComponent<TweenPosition>().PlayReverse();
        yield return new WaitForSeconds(waveLeft.GetComponent<TweenPosition>().duration);
        waveLeft.SetActive(false);
        waveRight.SetActive(false);
        ObjectivesLeft.SetActive(false);
        ObjectivesRight.SetActive(false);
    }

    /// <summary>
    /// Needs a CCameraIntro component on MainCamera.
    /// </summary>
    void camFinish()
    {
        MainCamera.GetComponent<CCameraIntro>().camfinish();
    }

    /********************************************* CARTELS *********************************************/
    //Causa el parpadeo de los iconos de los personajes, enemigos  y cristales
    public void blinkGoals()
    {
        // Makes the panel of each active player blink and starts the clock blink.
        for (int i = 0; i < matchConfiguration.getNumPlayers(); i++)
        {
            heroesHUD[i].blinkGoals();
        }
        StartCoroutine(blinkClock());
    }

    /// <summary>
    /// Writes the mission time first, then toggles the time label and its first child, the clock
    /// sprite, every _fBlinkFreq seconds until the counter reaches _fTimeIntro. With 5 and 0.25
    /// that is 20 toggles; the label is set visible at the end in any case.
    /// </summary>
    IEnumerator blinkClock()
    {
        float counter = 0.0f;
        GameObject ClockSprite = LabelTime.transform.GetChild(0).gameObject;
        showTime((int)hLevelManager.getMissionTime());

        while (counter < _fTimeIntro)
        {
            LabelTime.enabled = !LabelTime.enabled;

            if (ClockSprite != null)
            {
                ClockSprite.SetActive(LabelTime.enabled);
            }

            yield return BlinkDelay;
            counter += _fBlinkFreq;
        }

        LabelTime.enabled = true;

        if (ClockSprite != null)
        {
            ClockSprite.SetActive(LabelTime.enabled);
        }
    }

    /// <summary>
    /// The wave index is shown 1-based: iCurrentMission 2 with 5 missions passes 3 and 5 to the
    /// localized format.
    /// </summary>
    void UpdateWaveTexts()
    {
        string text = string.Format(CLocalization.GetText("hud.current_wave"), iCurrentMission + 1, _numMissions);
        labelWaveLeft.text = text;
        labelWaveRight.text = text;
        LabelWave.text = text;
    }

    /// <summary>
    /// Polls every 0.1 seconds until no locked banner is showing, then holds the lock for the whole
    /// 3.75 seconds (2.75 in, 1 out) before disabling the tweens, hiding the banner and releasing
    /// it.
    /// </summary>
    public IEnumerator metodoHurry()
    {
        WaitForSeconds Delay = new WaitForSeconds(.1f);

        while (_bLockCarteles)
        {
            yield return Delay;
        }

        // The check and the set happen in the same frame with no yield between them, and
        // coroutines all run on the main thread, so two waiting banners cannot both take the lock.
        _bLockCarteles = true;

        //Mostrar cartel
        HurryUpLeft.SetActive(true);
        HurryUpRight.SetActive(true);
        HurryUpLeft.GetComponent<TweenRotation>().enabled = true;
        HurryUpRight.GetComponent<TweenRotation>().enabled = true;
        HurryUpLeft.GetComponent<TweenPosition>().enabled = true;
        HurryUpRight.GetComponent<TweenPosition>().enabled = true;
        HurryUpLeft.GetComponent<TweenRotation>().PlayForward();
        HurryUpRight.GetComponent<TweenRotation>().PlayForward();
        HurryUpLeft.GetComponent<TweenPosition>().PlayForward();
        HurryUpRight.GetComponent<TweenPosition>().PlayForward();

        _soundManager.playSound(CSoundManager.SOUND.SND_HURRY_UP, transform.position, goProfile.getSoundVol());

        yield return new WaitForSeconds(2.75f);

        HurryUpLeft.GetComponent<TweenPosition>().PlayReverse();
        HurryUpRight.GetComponent<TweenPosition>().PlayReverse();

        yield return new WaitForSeconds(1.0f);

        HurryUpLeft.GetComponent<TweenRotation>().enabled = false;
        HurryUpRight.GetComponent<TweenRotation>().enabled = false;
        HurryUpLeft.GetComponent<TweenPosition>().enabled = false;
        HurryUpRight.GetComponent<TweenPosition>().enabled = false;
        HurryUpLeft.SetActive(false);
        HurryUpRight.SetActive(false);

        _bLockCarteles = false;
    }

    /// <summary>
    /// Waits half a second, then starts metodoTimeOut as its own coroutine.
    /// </summary>
    public IEnumerator waitMetodoTimeOut()
    {
        yield return new WaitForSeconds(.5f);
        StartCoroutine(metodoTimeOut());
    }

    /// <summary>
    /// Takes the banner lock, shows the time-out banner for 1.5 seconds, and releases the lock as
    /// the banner starts to slide out; it then calls SetTimeoutFinished(false), hides the banner 1
    /// second later, runs the fade and schedules the continue screen.
    /// </summary>
    public IEnumerator metodoTimeOut()
    {
        while (_bLockCarteles)
        {
            yield return new WaitForSeconds(.1f);
        }

        _bLockCarteles = true;

        timeOutLeft.SetActive(true);
        timeOutRight.SetActive(true);
        timeOutLeft.GetComponent<TweenPosition>().enabled = true;
        timeOutRight.GetComponent<TweenPosition>().enabled = true;
        timeOutLeft.GetComponent<TweenPosition>().PlayForward();
        timeOutRight.GetComponent<TweenPosition>().PlayForward();
        yield return new WaitForSeconds(1.5f);
        timeOutLeft.GetComponent<TweenPosition>().PlayReverse();
        timeOutRight.GetComponent<TweenPosition>().PlayReverse();
        _bLockCarteles = false;
        hLevelManager.SetTimeoutFinished(false);

        yield return new WaitForSeconds(1.0f);
        timeOutLeft.SetActive(false);
        timeOutRight.SetActive(false);
        FadeGO.FadeOut();
        FadeGO.FadeIn();
        // waitPanelContinue opens the continue screen 1.5 seconds later.
        StartCoroutine(waitPanelContinue());
    }

    /// <summary>
    /// Does not wait for the banner lock. Shows the wave-complete banner for 2 seconds, gives 1
    /// second for it to slide out, then calls startWave, which reads the mission index and targets
    /// from the level manager at that moment.
    /// </summary>
    public IEnumerator waveComplete()
    {
        waveCompleteLeft.SetActive(true);
        waveCompleteRight.SetActive(true);
        LabelWave.gameObject.SetActive(false);
        waveCompleteLeft.GetComponent<TweenPosition>().enabled = true;
        waveCompleteRight.GetComponent<TweenPosition>().enabled = true;
        waveCompleteLeft.GetComponent<TweenPosition>().PlayForward();
        waveCompleteRight.GetComponent<TweenPosition>().PlayForward();

        yield return new WaitForSeconds(2);

        waveCompleteLeft.GetComponent<TweenPosition>().PlayReverse();
        waveCompleteRight.GetComponent<TweenPosition>().PlayReverse();

        yield return new WaitForSeconds(1);

        waveCompleteLeft.SetActive(false);
        waveCompleteRight.SetActive(false);
        startWave();
    }

    /// <summary>
    /// Also ignores the banner lock; the level-complete banner holds 2 seconds and hides after its
    /// tween slides out.
    /// </summary>
    public IEnumerator metodoLevelComplete()
    {
        levelCompleteLeft.SetActive(true);
        levelCompleteRight.SetActive(true);
        LabelWave.gameObject.SetActive(false);
        levelCompleteLeft.GetComponent<TweenPosition>().enabled = true;
        levelCompleteRight.GetComponent<TweenPosition>().enabled = true;
        levelCompleteLeft.GetComponent<TweenPosition>().PlayForward();
        levelCompleteRight.GetComponent<TweenPosition>().PlayForward();

        yield return new WaitForSeconds(2.0f);

        levelCompleteLeft.GetComponent<TweenPosition>().PlayReverse();
        levelCompleteRight.GetComponent<TweenPosition>().PlayReverse();

        yield return new WaitForSeconds(levelCompleteLeft.GetComponent<TweenPosition>().duration);
        levelCompleteLeft.SetActive(false);
        levelCompleteRight.SetActive(false);
    }

    /// <summary>
    /// Same locking pattern as metodoHurry with a 1.5-second hold; the lock is released when the
    /// banner starts to slide out, and _iNumCarteles is counted at that point, which is what
    /// CartelsFinished compares against the goals.
    /// </summary>
    public IEnumerator metodoEnemiesKilled()
    {
        while (_bLockCarteles)
        {
            yield return new WaitForSeconds(.1f);
        }

        _bLockCarteles = true;

        zombieKilledLeft.SetActive(true);
        zombieKilledRight.SetActive(true);
        zombieKilledLeft.GetComponent<TweenPosition>().enabled = true;
        zombieKilledRight.GetComponent<TweenPosition>().enabled = true;
        zombieKilledLeft.GetComponent<TweenPosition>().PlayForward();
        zombieKilledRight.GetComponent<TweenPosition>().PlayForward();
        yield return new WaitForSeconds(1.5f);
        zombieKilledLeft.GetComponent<TweenPosition>().PlayReverse();
        zombieKilledRight.GetComponent<TweenPosition>().PlayReverse();
        _bLockCarteles = false;
        _iNumCarteles++;
        yield return new WaitForSeconds(zombieKilledLeft.GetComponent<TweenPosition>().duration);
        zombieKilledLeft.SetActive(false);
        zombieKilledRight.SetActive(false);
    }

    /// <summary>
    /// Crystal version of metodoEnemiesKilled; it too counts toward _iNumCarteles.
    /// </summary>
    public IEnumerator metodoCrystalObtained()
    {
        while (_bLockCarteles)
        {
            yield return new WaitForSeconds(.1f);
        }

        _bLockCarteles = true;

        crystalsLeft.SetActive(true);
        crystalsRight.SetActive(true);
        crystalsLeft.GetComponent<TweenPosition>().enabled = true;
        crystalsRight.GetComponent<TweenPosition>().enabled = true;
        crystalsLeft.GetComponent<TweenPosition>().PlayForward();
        crystalsRight.GetComponent<TweenPosition>().PlayForward();
        yield return new WaitForSeconds(1.5f);
        crystalsLeft.GetComponent<TweenPosition>().PlayReverse();
        crystalsRight.GetComponent<TweenPosition>().PlayReverse();
        _bLockCarteles = false;
        _iNumCarteles++;
        yield return new WaitForSeconds(crystalsLeft.GetComponent<TweenPosition>().duration);
        crystalsLeft.SetActive(false);
        crystalsRight.SetActive(false);
    }

    /// <summary>
    /// Shared by all five icon launchers: the first launch call of any kind after load flies no
    /// icon and only clears the flag. Start's refresh calls pass moveIcone false and leave it
    /// untouched.
    /// </summary>
    bool bFirst = true;
    /// <summary>
    /// Twenty icons per pool; when all of a pool's icons are in flight, a launch finds no free
    /// entry and flies nothing, while the counters still update.
    /// </summary>
    GameObject[] goEnemiesDead = new GameObject[20];
    GameObject[] goCrystals = new GameObject[20];
    GameObject[] goCoins = new GameObject[20];
    GameObject[] goAmmo = new GameObject[20];
    /// <summary>
    /// Each flag is true while its target icon is not pulsing; the ScaleIcon coroutines clear it
    /// for 0.2 seconds so arrivals during a pulse do not stack scale changes.
    /// </summary>
    bool bEnemiesIcon = true;
    bool bCrystalsIcon = true;
    bool bCoinsIcon = true;
    bool bAmmoIcon = true;

    /// <summary>
    /// Flies an enemy icon from the kill position to the player's enemy icon over 0.8 seconds, then
    /// shows the player's kill count counting up; in this mode the remaining value is set to the
    /// kill count.
    /// </summary>
    public void showEnemiesKilledSurvival(int PlayerIndex, Transform vPos)
    {
        HeroHUD hud = heroesHUD[PlayerIndex];
        if (hud == null)
            return;

        if (!bFirst)
        {
            for (int i = 0; i < goEnemiesDead.Length; ++i)
            {
                if (!goEnemiesDead[i].activeInHierarchy)
                {
                    Vector3 vp = MainCamera.WorldToViewportPoint(vPos.position);
                    vp = GUICamera.ViewportToWorldPoint(vp);
                    vp.z = 0f;

                    goEnemiesDead[i].transform.position = vp;
                    goEnemiesDead[i].SetActive(true);
                    TweenTransform.Begin(goEnemiesDead[i], 0.8f, goEnemiesDead[i].transform, hud.SpriteEnemyIcon.gameObject.transform);
                    // Setting i to the length ends the loop after the first free icon, so each
                    // call launches at most one.
                    i = goEnemiesDead.Length;
                }
            }
        }
        else
        {
            bFirst = false;
        }

        hud.setRemainingEnemies(heroes[PlayerIndex].getKilledEnemies());
        hud.SetEnemyHUDCount(heroes[PlayerIndex].getKilledEnemies());
    }

    /// <summary>
    /// Returns at once when the player has no enemies left, so once the target is reached no icon
    /// flies and the counter is not touched.
    /// </summary>
    public void showEnemiesKilled(int playerIndex, Transform vPos)
    {
        HeroHUD hud = heroesHUD[playerIndex];
        if (hud == null)
            return;

        if (hud.iRemainingEnemies == 0)
            return;

        if (!bFirst)
        {
            for (int i = 0; i < goEnemiesDead.Length; ++i)
            {
                if (!goEnemiesDead[i].activeInHierarchy)
                {
                    Vector3 vp = MainCamera.WorldToViewportPoint(vPos.position);
                    vp = GUICamera.ViewportToWorldPoint(vp);
                    vp.z = 0f;

                    goEnemiesDead[i].transform.position = vp;
                    goEnemiesDead[i].SetActive(true);
                    TweenTransform.Begin(goEnemiesDead[i], 0.8f, goEnemiesDead[i].transform, hud.SpriteEnemyIcon.gameObject.transform);
                    i = goEnemiesDead.Length;
                }
            }
        }
        else
        {
            bFirst = false;
        }

        updateEnemiesKilled(playerIndex);
    }

    /// <summary>
    /// Remaining equals target minus kills: target 15 with 12 kills shows 3, while 15 kills give 0
    /// and hide the counter. A target of 0 or a negative remaining value also hides it.
    /// </summary>
    void updateEnemiesKilled(int playerIndex)
    {
        HeroHUD hud = heroesHUD[playerIndex];
        if (hud == null)
            return;

        hud.setRemainingEnemies(hud.iTargetEnemies - heroes[playerIndex].getKilledEnemies());

        if (hud.iTargetEnemies > 0 && hud.iRemainingEnemies > 0)
        {
            hud.SetEnemyHUDCount(hud.iRemainingEnemies);
        }
        else
        {
            hud.EnableEnemyHUDCounter(false);
        }
    }

    /// <summary>
    /// Only launches the flying crystal icon; the counter is updated separately by
    /// updatePickedCrystals. Unlike the enemy launchers, the flag is cleared on every call.
    /// </summary>
    public void showPickedCrystals(int playerIndex, Transform vPos)
    {
        HeroHUD hud = heroesHUD[playerIndex];
        if (hud == null)
            return;

        if (!bFirst)
        {
            for (int i = 0; i < goCrystals.Length; ++i)
            {
                if (!goCrystals[i].activeInHierarchy)
                {
                    Vector3 vp = MainCamera.WorldToViewportPoint(vPos.position);
                    vp = GUICamera.ViewportToWorldPoint(vp);
                    vp.z = 0f;

                    goCrystals[i].transform.position = vp;
                    goCrystals[i].SetActive(true);
                    TweenTransform.Begin(goCrystals[i], 0.8f, goCrystals[i].transform, hud.SpriteCrystalIcon.gameObject.transform);
                    i = goCrystals.Length;
                }
            }

        }
        bFirst = false;
    }

    /// <summary>
    /// Arcade mode counts down: target 20 with 7 picked shows 13, and 20 or more picked hides the
    /// counter. Other modes count picked crystals up, but only when crystals can respawn; otherwise
    /// nothing changes. Update's watchdog reads player 0's remaining value.
    /// </summary>
    public void updatePickedCrystals(int playerIndex)
    {
        HeroHUD hud = heroesHUD[playerIndex];
        if (hud == null)
            return;

        CGameManager.MODES mode = matchConfiguration.getMode();
        switch (mode)
        {
            case CGameManager.MODES.MODE_ARCADE:
                hud.iRemainingCrystals = (hud.iTargetCrystals - heroes[playerIndex].getPickedCrystals());

                if (hud.iTargetCrystals > 0 && hud.iRemainingCrystals > 0)
                {
                    hud.SetCrystalHUDCount(hud.iRemainingCrystals);
                }
                else
                {
                    hud.EnableCrystalHUDCounter(false);
                }

                break;
            default:
                if (matchConfiguration.canRespawnCrystals())
                {
                    hud.iRemainingCrystals = heroes[playerIndex].getPickedCrystals();
                    hud.SetCrystalHUDCount(hud.iRemainingCrystals);
                }
                break;
        }
    }

    /// <summary>
    /// Raises the profile difficulty by one only while it is below 2, so this method never takes
    /// the stored value past 2.
    /// </summary>
    public void cartelGameCompleteInfo()
    {
        if (goProfile.getDifficulty(false) < 2) //Solo puede subir hasta 3
            goProfile.setDifficulty(goProfile.getDifficulty(false) + 1);
    }
    /********************************************* FIN CARTELS *********************************************/


    int OldTime = -1234;
    /// <summary>
    /// Fixed five-character mm:ss buffer whose colon at index 2 is never rewritten; showTime
    /// overwrites only the four digits. OldTime starts at a value no real time takes, so the first
    /// showTime call always writes.
    /// </summary>
    StringBuilder sb = new StringBuilder("99:99", 5);

    /// <summary>
    /// Skips the label write when the second has not changed. 125 gives min 2 and sec 5, so
    /// "02:05"; adding 48 turns a digit 0 to 9 into its character. Only 0 to 5999 seconds (up to
    /// 99:59) fit two digits per field.
    /// </summary>
    public void showTime(int Time)
    {
        if (Time != OldTime)
        {
            int min = Mathf.FloorToInt(Time / 60f);
            int sec = Mathf.FloorToInt(Time - min * 60);
            sb[0] = (char)((min / 10) + 48);
            sb[1] = (char)((min % 10) + 48);
            sb[3] = (char)((sec / 10) + 48);
            sb[4] = (char)((sec % 10) + 48);
            LabelTime.text = sb.ToString();
            OldTime = Time;
        }
    }

    /// <summary>
    /// Passes each active player's hero type and color, plus the life and experience bar colors
    /// indexed by that color, to the player's panel.
    /// </summary>
    void SetPlayerInfoColor()
    {
        MatchConfiguration match = CoreSingleton.instance.matchConfiguration;
        for (int i = 0; i < match.getNumPlayers(); i++)
        {
            HeroHUD heroHud = heroesHUD[i];

            if (heroHud == null)
                continue;

            CHeroManager.HERO_COLORS hud_color = match.getPlayerConfiguration(i).getColor();

            heroHud.setPlayerInfoColor(match.getPlayerConfiguration(i).getType(), hud_color, LifeBarColors[(int)hud_color], ExpBarColors[(int)hud_color]);
        }
    }

    /// <summary>
    /// True when the counted goal banners match the goals; with no goals it is true straight after
    /// startWave.
    /// </summary>
    public bool CartelsFinished()
    {
        return _iNumGoals == _iNumCarteles;
    }


    /// <summary>
    /// Restarts the damage fade from the curve's start; Update advances it from the next frame.
    /// </summary>
    public void PlayDamageAnimation(int playerIndex)
    {
        heroesHUD[playerIndex].DamageTime = 0;
        heroesHUD[playerIndex].DamageAnimation = true;
    }

    /// <summary>
    /// Tints the blood overlay by hero color, with the default case covering any other color, and
    /// picks one of four sprites at random; the integer Random.Range excludes its upper bound, so
    /// iAux is 0 to 3.
    /// </summary>
    public void SetScreenBloodProperties(CHeroManager.HERO_COLORS Color)
    {
        switch (Color)
        {
            case CHeroManager.HERO_COLORS.COLOR_BLUE:
                sBlood.color = new UnityEngine.Color(0.17f, 0.42f, 0.91f);
                break;

            case CHeroManager.HERO_COLORS.COLOR_YELLOW:
                sBlood.color = new UnityEngine.Color(0.95f, 0.9f, 0.08f);
                break;

            case CHeroManager.HERO_COLORS.COLOR_GREEN:
                sBlood.color = new UnityEngine.Color(0.13f, 0.78f, 0.05f);
                break;

            default:
                sBlood.color = new UnityEngine.Color(0.8f, 0f, 0f);
                break;
        }

        int iAux = Random.Range(0, (int)4);

        switch (iAux)
        {
            case 0:
                sBlood.spriteName = "ScreenBlood01";
                break;

            case 1:
                sBlood.spriteName = "ScreenBlood02";
                break;

            case 2:
                sBlood.spriteName = "ScreenBlood03";
                break;

            case 3:
                sBlood.spriteName = "ScreenBlood04";
                break;
        }
    }

    /// <summary>
    /// Sets the life bar to the ratio of current to maximum life, so 30 of 120 gives 0.25.
    /// </summary>
    public void showLife(int playerIndex, float currentLife, float maxLife)
    {
        HeroHUD hud = heroesHUD[playerIndex];
        if (hud == null)
            return;

        float value = (float)currentLife / (float)maxLife;
        hud.ProgressBarLife.value = value;
    }

    /// <summary>
    /// Counts decimal digits by recursion on n / 10: 1234 gives 4. Any value below 10, negatives
    /// included, gives 1.
    /// </summary>
    int cifras(int n)
    {
        if (n < 10)
            return 1;
        else
            return 1 + cifras(n / 10);
    }

    /// <summary>
    /// After 1.5 seconds, finds the object named PauseHUD and opens its continue screen.
    /// </summary>
    public IEnumerator waitPanelContinue()
    {
        yield return new WaitForSeconds(1.5f);
        ContinueScreenManager ContinueManager = GameObject.Find("PauseHUD").GetComponent<ContinueScreenManager>();
        ContinueManager.EnableContinueScreen();
    }

    /// <summary>
    /// Lets only the first press on continue or return act; setClickOnce can re-arm or block it.
    /// </summary>
    bool _bClickOnce = true;

    /// <summary>
    /// With any lives value other than 0 (including -1, which refreshLivesLabel shows as
    /// unlimited), spends a life, releases every hero and reloads; survival mode loads straight
    /// away with level index minus 1, other modes save first and load after 2 seconds. With 0 lives
    /// it hands over to continueNo.
    /// </summary>
    public void continueYes()
    {
        if (_bClickOnce)
        {
            _bClickOnce = false;

            if (CProfile.getLives() != 0)
            {
                CProfile.useLife();
                for (int i = 0; i < heroes.Length; ++i)
                {
                    if (heroes[i] != null)
                    {
                        heroes[i].setState(CHeroManager.HERO_STATE.ST_RELEASE);
                    }
                }

                if (matchConfiguration.getMode() != CGameManager.MODES.MODE_SURVIVAL_SP)
                {
                    StartCoroutine(WaitForContinue());
                }
                else
                {
                    Loading.LoadLevel(goProfile.getCurrentWorld() - 1, goProfile.getCurrentLevel() - 1);					
                }
            }
            else
            {
                // Re-armed first because continueNo checks the same flag and would otherwise do
                // nothing.
                _bClickOnce = true;
                continueNo();
            }
        }
    }

    /// <summary>
    /// Marks every hero as dead for good, then saves and returns to the menu scene after 2 seconds.
    /// </summary>
    public void continueNo()
    {
        if (_bClickOnce)
        {
            _bClickOnce = false;

            for (int i = 0; i < heroes.Length; ++i)
            {
                if (heroes[i] != null)
                {
                    heroes[i].setState(CHeroManager.HERO_STATE.ST_DEATH_FOREVER);
                }
            }
            StartCoroutine(WaitForReturnMenu());
        }
    }

    public IEnumerator WaitForContinue()
    {
        yield return new WaitForSeconds(2.0f);
        CProfileManager.profileManager.SaveProfile();
        Loading.LoadLevel(goProfile.getCurrentWorld() - 1, goProfile.getCurrentLevel());
    }

    public IEnumerator WaitForReturnMenu()
    {
        yield return new WaitForSeconds(2.0f);
        CProfileManager.profileManager.SaveProfile();
        Loading.LoadLevel("MenuUI4Android");
    }

    /// <summary>
    /// Only launches a flying ammo icon, at 3.5 scale, placed by a zero-length position tween at
    /// vPos's local position instead of a camera projection, then moved to AmmoGO over 0.8 seconds;
    /// no label text is written.
    /// </summary>
    public void refreshAmmoLabel(bool moveIcone, Transform vPos = null)
    {
        if (moveIcone && vPos != null)
        {
            if (!bFirst)
            {
                for (int i = 0; i < goAmmo.Length; ++i)
                {
                    if (!goAmmo[i].activeInHierarchy)
                    {
                        goAmmo[i].transform.localScale = new Vector3(3.5f,3.5f,3.5f);
                        TweenPosition.Begin(goAmmo[i], 0.0f, vPos.localPosition);
                        goAmmo[i].SetActive(true);
                        TweenTransform.Begin(goAmmo[i], 0.8f, goAmmo[i].transform, AmmoGO.transform);
                        i = goAmmo.Length;
                    }
                }
            }
            bFirst = false;
        }
    }

    /// <summary>
    /// Same launch as the ammo version at scale 2, but the coin count label is written on every
    /// call, even when no icon flies.
    /// </summary>
    public void refreshCoinsLabel(bool moveIcone, Transform vPos = null)
    {
        if (moveIcone && vPos != null)
        {

            if (!bFirst)
            {
                for (int i = 0; i < goCoins.Length; ++i)
                {
                    if (!goCoins[i].activeInHierarchy)
                    {
                        goCoins[i].transform.localScale = new Vector3(2, 2, 2);
                        TweenPosition.Begin(goCoins[i], 0.0f, vPos.localPosition);
                        goCoins[i].SetActive(true);
                        TweenTransform.Begin(goCoins[i], 0.8f, goCoins[i].transform, CoinsGO.transform);
                        i = goCoins.Length;
                    }
                }
            }
            bFirst = false;
        }

        LabelCoinsCount.text = CProfile.getCoins().ToString();
    }

    /// <summary>
    /// A lives value of -1 is shown as the infinity sign; otherwise as lives over maximum, for
    /// example 3/5.
    /// </summary>
    public void refreshLivesLabel()
    {
        if (CProfile.getLives() == -1)
        {
            LabelLivesCount.text = "∞";
        }
        else
        {
            LabelLivesCount.text = string.Format ("{0}/{1}", CProfile.getLives(), CProfile.getMaxLives());
        }
    }
    
    /// <summary>
    /// Grows the coin icon to 1.5 times over 0.1 seconds, then tweens toward the scale at that
    /// moment divided by 1.5, so a scale of 1 goes to 1.5 and back to 1. The flag makes calls
    /// during a pulse do nothing.
    /// </summary>
    IEnumerator ScaleIconCoins()
    {
        if (bCoinsIcon)
        {
            bCoinsIcon = false;
            TweenScale.Begin(SpriteCoinIcon.gameObject, 0.1f, SpriteCoinIcon.transform.localScale * 1.5f);
            yield return new WaitForSeconds(0.1f);
            TweenScale.Begin(SpriteCoinIcon.gameObject, 0.1f, SpriteCoinIcon.transform.localScale / 1.5f);
            yield return new WaitForSeconds(0.1f);
            bCoinsIcon = true;
        }
        yield return null;
    }

    IEnumerator ScaleIconAmmo()
    {
        if (bAmmoIcon)
        {
            bAmmoIcon = false;
            TweenScale.Begin(SpriteAmmoIcon.gameObject, 0.1f, SpriteAmmoIcon.transform.localScale * 1.5f);
            yield return new WaitForSeconds(0.1f);
            TweenScale.Begin(SpriteAmmoIcon.gameObject, 0.1f, SpriteAmmoIcon.transform.localScale / 1.5f);
            yield return new WaitForSeconds(0.1f);
            bAmmoIcon = true;
        }
        yield return null;
    }

    /// <summary>
    /// The flag is shared by all players, so only one player's crystal icon pulses at a time; the
    /// enemy version works the same way.
    /// </summary>
    IEnumerator ScaleIconCrystals(int PlayerIndex)
    {
        if (bCrystalsIcon)
        {
            bCrystalsIcon = false;
            TweenScale.Begin(heroesHUD[PlayerIndex].SpriteCrystalIcon.gameObject, 0.1f, heroesHUD[PlayerIndex].SpriteCrystalIcon.transform.localScale * 1.5f);
            yield return new WaitForSeconds(0.1f);
            TweenScale.Begin(heroesHUD[PlayerIndex].SpriteCrystalIcon.gameObject, 0.1f, heroesHUD[PlayerIndex].SpriteCrystalIcon.transform.localScale / 1.5f);
            yield return new WaitForSeconds(0.1f);
            bCrystalsIcon = true;
        }
        yield return null;
    }

    IEnumerator ScaleIconEnemies(int PlayerIndex)
    {
        if (bEnemiesIcon)
        {
            bEnemiesIcon = false;
            TweenScale.Begin(heroesHUD[PlayerIndex].SpriteEnemyIcon.gameObject, 0.1f, heroesHUD[PlayerIndex].SpriteEnemyIcon.transform.localScale * 1.5f);
            yield return new WaitForSeconds(0.1f);
            TweenScale.Begin(heroesHUD[PlayerIndex].SpriteEnemyIcon.gameObject, 0.1f, heroesHUD[PlayerIndex].SpriteEnemyIcon.transform.localScale / 1.5f);
            yield return new WaitForSeconds(0.1f);
            bEnemiesIcon = true;
        }
        yield return null;
    }

    /******************************** RECUPERAR COMPORTAMIENTO BUTTONS ****************************/
    public void setClickOnce(bool b)
    {
        // Passing true re-arms continueYes and continueNo after one of them has run.
        _bClickOnce = b;
    }
    /******************************** RECUPERAR COMPORTAMIENTO BUTTONS ****************************/

    IEnumerator ralentize(float wait, float time, float scale)
    {
        // Slows time to `scale` for `time` real seconds, measured with unscaled time so the slow
        // period does not stretch itself, then restores 1. If player 0's bullet time is active
        // when the wait ends, the time scale is left untouched at both ends.
        yield return  new WaitForSeconds(wait);
        bool IsBulletTime = heroes[0].isStatusEffectActivate(CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_BULLETTIME);

        if (!IsBulletTime)
        {
            Time.timeScale = scale;
        }

        float pauseEndTime = Time.unscaledTime + time;
        while (Time.unscaledTime < pauseEndTime)
        {
            yield return 0;
        }

        if (!IsBulletTime)
        {
            Time.timeScale = 1f;
        }
    }

    /// <summary>
    /// Reads the player's remaining crystal value, which in non-arcade modes is the picked count
    /// set by updatePickedCrystals.
    /// </summary>
    public int getIRemainingCrystals(int playerIndex)
    {
        return heroesHUD[playerIndex].iRemainingCrystals;
    }

    public void ShowPlayerLosesLabel(int PlayerIndex)
    {
        StartCoroutine(StartPlayerLosesLabelSequence(PlayerIndex));
    }

    IEnumerator StartPlayerLosesLabelSequence(int PlayerIndex)
    {
        TweenPosition LabelTween = LabelPlayerLoses.GetComponent<TweenPosition>();
        // Shows the player by controller number counted from 1, so controller index 0 appears as
        // 1; the label holds 2 seconds and is disabled after its tween slides out.
        LabelPlayerLoses.text = string.Format(CLocalization.GetText("hud.player_lost"), CoreSingleton.instance.matchConfiguration.getPlayerConfiguration(PlayerIndex).getControllerIndex() + 1);
        LabelPlayerLoses.enabled = true;
        LabelTween.PlayForward();
        yield return new WaitForSeconds(2.0f);
        LabelTween.PlayReverse();
        yield return new WaitForSeconds(LabelTween.duration);
        LabelPlayerLoses.enabled = false;
    }
}
