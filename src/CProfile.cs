/*
 * Holds the player's one profile in the static config, which CProfileManager loads and saves, and
 * exposes it through a persistent singleton component and static helpers: lives that come back
 * over time, options, level states per world and difficulty, records, hero experience and levels,
 * and purchase flags. Instance creates the "Profile" object on first use; its Awake loads the
 * profile and keeps the object across scene loads. Level-ups and experience gains are announced
 * through events whose handlers are stored statically. Purchase setters save at once; the other
 * setters only change config.
 */
using UnityEngine;
using System;

public class CProfile : MonoBehaviour
{
    #region Enums and structs

    /// <summary>
    /// Values 0, 1 and 2 match config.difficulty and the difficulty index of levelStates.
    /// </summary>
    public enum DIFFICULTY { DIFFICULTY_NORMAL, DIFFICULTY_HARD, DIFFICULTY_NIGHTMARE }

    // Estado de cada nivel en cada dificultad
    public enum STATE
    {
        /// <summary>
        /// CLOSED is 0, so every entry of a new int array starts closed.
        /// </summary>
        CLOSED,
        UNLOCKED,
        COMPLETED
    }

    /// <summary>
    /// Filled by getCharacter: current world and level, plus the flat 1-based number of the last
    /// open level.
    /// </summary>
    public struct CHARACTER_INFO
    {
        public int world;
        public int levelWorld;
        public int maxLevelWorld;
    }

    public struct CHARACTER_CONFIG
    {
        public CHARACTER_INFO currentInfo;
    }

    #endregion

    public const int MAX_WORLDS = 3;
    public const int LEVELS_PER_WORLD = 9;
    public const int MAX_DIFFICULTIES = 3;
    /// <summary>
    /// Cap for heroLevel; at it experience is zeroed and getExpPerCentHero reports 1.
    /// </summary>
    public const int MAX_HERO_LEVEL = 90;
    /// <summary>
    /// Level n needs EXP_PER_LEVEL * n experience to reach n + 1, e.g. 300 to go from level 3 to
    /// level 4.
    /// </summary>
    public const int EXP_PER_LEVEL = 100;
    public const int HERO_BASE_LIFE = 150;
    public const int HERO_LIFE_PER_LEVEL = 5;
    /// <summary>
    /// Cap on config.lives; the value -1 stands for unlimited lives and is left untouched by the
    /// life functions.
    /// </summary>
    public const int MAX_LIVES = 5;
    /// <summary>
    /// setTimeLives gives back one life for each full period of this many minutes.
    /// </summary>
    public const int LIVES_RECOVER_MINUTES = 15;

    // Datos del perfil que CProfileManager guarda y carga. Los valores iniciales son los de un jugador nuevo
    [Serializable]
    public class PROFILE_CONFIG
    {
        public int currentWorld = 1;
        public int currentLevel = 1;
        public int difficulty = 0;

        // [mundo, nivel, dificultad] -> STATE
        public int[] levelStates = new int[MAX_WORLDS * LEVELS_PER_WORLD * MAX_DIFFICULTIES];
        // [mundo 1..3, nivel 0..9] -> record
        public int[] maxPoints = new int[MAX_WORLDS * (LEVELS_PER_WORLD + 1)];
        /// <summary>
        /// Indexed by World - 1 in addWorlds, so worlds 1 to 3 use slots 0 to 2.
        /// </summary>
        public int[] worldsCompleted = new int[MAX_WORLDS];

        public int kills;
        public int deaths;
        public int crystals;
        public int decorations;
        public int coins;
        public int lives = MAX_LIVES;
        /// <summary>
        /// The recovery timer starts when the object is constructed.
        /// </summary>
        public DateTime timeLives = DateTime.Now;

        /// <summary>
        /// Four heroes, indexed by the hero type in _addExp; each starts at level 1 with 0
        /// experience.
        /// </summary>
        public int[] heroLevel = { 1, 1, 1, 1 };
        public int[] heroExp = new int[4];
        public int[] weaponLevel = { 1, 1, 1, 1 };

        /// <summary>
        /// Kept in 0..1 by Clamp01 in the setters and shown as the fill of the volume bar.
        /// </summary>
        public float musicVol = 1f;
        public float soundVol = 1f;
        public bool autoShoot = false;
        public bool bloodColor = true;

        // Compras
        public bool vidax2;
        public bool dmgx2;
        /// <summary>
        /// Highest bought world; 0 means none bought.
        /// </summary>
        public int maxWorld;
        public bool adoraLocked = true;
        public bool dryadLocked = true;
        public bool weaponTimex2;
        public bool itemTimex2;
        public bool unlockedPubli;

        /// <summary>
        /// Arrays otherwise start at 0 (CLOSED), so a new profile has only the first level of the
        /// first world open.
        /// </summary>
        public PROFILE_CONFIG()
        {
            // Mundo 1 nivel 1 abierto en las tres dificultades
            for (int d = 0; d < MAX_DIFFICULTIES; d++)
            {
                // _levelIndex(0, 0, d) is d, so entries 0, 1 and 2 become UNLOCKED.
                levelStates[_levelIndex(0, 0, d)] = (int)STATE.UNLOCKED;
            }
        }
    }

    /// <summary>
    /// Static, so every instance and every static helper read and write the same profile; assigning
    /// a new PROFILE_CONFIG puts back all the new-player values.
    /// </summary>
    public static PROFILE_CONFIG config = new PROFILE_CONFIG();

    private static CProfile _instance;

    /// <summary>
    /// Set through setNumberExp; it is given experience only in single-player matches.
    /// </summary>
    private static ExpNumberLog _hExpNumber;

    // Los eventos se guardan estáticos: cualquier objeto "Profile" da acceso a los mismos datos
    private static Action<int> _onHeroLevelChanged;
    private static Action<int> _onExpQuantityChanged;
    private static Action<bool> _onAutoaimChange;
    private static Action<bool> _onBloodColorChange;

    /// <summary>
    /// Handlers go into static fields, so subscribing through any instance joins the same list, and
    /// a handler stays registered until removed.
    /// </summary>
    public event Action<int> OnHeroLevelChanged
    {
        add { _onHeroLevelChanged += value; }
        remove { _onHeroLevelChanged -= value; }
    }

    public event Action<int> ExpQuantityChanged
    {
        add { _onExpQuantityChanged += value; }
        remove { _onExpQuantityChanged -= value; }
    }

    public event Action<bool> OnAutoaimChange
    {
        add { _onAutoaimChange += value; }
        remove { _onAutoaimChange -= value; }
    }

    public event Action<bool> OnBloodColorChange
    {
        add { _onBloodColorChange += value; }
        remove { _onBloodColorChange -= value; }
    }

    public static CProfile Instance
    {
        get
        {
            // AddComponent runs Awake at once, so the new object is registered, kept across scenes
            // and has loaded the profile before Instance returns.
            if (_instance == null)
            {
                GameObject go = new GameObject("Profile");
                _instance = go.AddComponent<CProfile>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        //	Ya existe
        if (_instance != null && _instance != this)
        {
            // The whole duplicate object is destroyed, and the early return skips LoadProfile, so
            // config is not loaded again.
            Destroy(gameObject);
            return;
        }

        // _instance is set before LoadProfile, so any use of Instance during loading finds this
        // object instead of creating another.
        _instance = this;
        DontDestroyOnLoad(gameObject);
        CProfileManager.profileManager.LoadProfile();
    }

    #region Static

    public static bool getHasPurchased()
    {
        // Any single purchase counts, including a bought world or an unlocked character.
        return config.vidax2 || config.dmgx2 || config.maxWorld > 0 || !config.adoraLocked || !config.dryadLocked
            || config.weaponTimex2 || config.itemTimex2 || config.unlockedPubli;
    }

    public static void addCoins(int Coins)
    {
        // No bounds check; a negative amount subtracts.
        config.coins += Coins;
    }

    public static int getCoins()
    {
        return config.coins;
    }

    // -1 = vidas ilimitadas
    public static int getLives()
    {
        return config.lives;
    }

    public static int getMaxLives()
    {
        return MAX_LIVES;
    }

    // Avanzar la hora de las vidas devuelve una vida por cada periodo completo
    public static void setTimeLives(DateTime TimeLives)
    {
        // Whole minutes are counted before the division: a timer at 10:00 and TimeLives 10:40 give
        // 40 / 15 = 2 lives; a TimeLives earlier than the timer gives none.
        int iRecovered = (int)(TimeLives - config.timeLives).TotalMinutes / LIVES_RECOVER_MINUTES;

        if (config.lives != -1 && iRecovered > 0)
        {
            // Lives 4 plus 2 recovered gives 5, not 6.
            config.lives = Mathf.Min(config.lives + iRecovered, MAX_LIVES);
        }
        // The reference time becomes TimeLives whether or not a life came back.
        config.timeLives = TimeLives;
    }

    // Continuar gasta una vida; al bajar del máximo empieza la cuenta para recuperarla
    public static void useLife()
    {
        // The count starts only when leaving a full stock, so losing a second life does not
        // restart the timer.
        if (config.lives == MAX_LIVES)
        {
            config.timeLives = DateTime.Now;
        }
        // At 0 nothing is taken, and unlimited (-1) is not decremented.
        if (config.lives > 0)
        {
            config.lives--;
        }
    }

    #endregion

    public DateTime getTimeLives()
    {
        return config.timeLives;
    }

    #region Options

    public float getMusicVol()
    {
        return config.musicVol;
    }

    public float getSoundVol()
    {
        return config.soundVol;
    }

    public void setMusicVol(float Volume)
    {
        config.musicVol = Mathf.Clamp01(Volume);
    }

    public void setSoundVol(float Volume)
    {
        config.soundVol = Mathf.Clamp01(Volume);
    }

    public bool getAutoShoot()
    {
        return config.autoShoot;
    }

    public bool getBloodColor()
    {
        return config.bloodColor;
    }

    #endregion

    #region Progress

    public int getCurrentWorld()
    {
        return config.currentWorld;
    }

    public void setCurrentWorld(int World)
    {
        config.currentWorld = World;
    }

    public int getCurrentLevel()
    {
        return config.currentLevel;
    }

    public void setCurrentLevel(int Level)
    {
        config.currentLevel = Level;
    }

    public DIFFICULTY getDifficulty()
    {
        return (DIFFICULTY)config.difficulty;
    }

    // La misma dificultad, como índice (0 normal, 1 difícil, 2 pesadilla)
    public int getDifficulty(bool bIndex)
    {
        // bIndex is not read; the result is the same int that getDifficulty() casts.
        return config.difficulty;
    }

    public void setDifficulty(int Difficulty)
    {
        // Out-of-range values snap to the nearest difficulty, e.g. 5 becomes 2 and -1 becomes 0.
        config.difficulty = Mathf.Clamp(Difficulty, 0, MAX_DIFFICULTIES - 1);
    }

    private static int _levelIndex(int World, int Level, int Difficulty)
    {
        // -1 marks an index outside the array; the callers treat it as closed or ignore the write.
        if (World < 0 || World >= MAX_WORLDS || Level < 0 || Level >= LEVELS_PER_WORLD || Difficulty < 0 || Difficulty >= MAX_DIFFICULTIES)
            return -1;

        // World 1, level 2, difficulty 1 gives (1 * 9 + 2) * 3 + 1 = 34, within the 81 entries.
        return (World * LEVELS_PER_WORLD + Level) * MAX_DIFFICULTIES + Difficulty;
    }

    // World y Level empiezan en 0
    public STATE getLevelState(int World, int Level, int Difficulty)
    {
        int i = _levelIndex(World, Level, Difficulty);
        return i < 0 ? STATE.CLOSED : (STATE)config.levelStates[i];
    }

    public void setUnlockedLevel(int World, int Level, int Difficulty)
    {
        int i = _levelIndex(World, Level, Difficulty);
        // Only CLOSED becomes UNLOCKED, so a completed level is never turned back to unlocked.
        if (i >= 0 && config.levelStates[i] == (int)STATE.CLOSED)
            config.levelStates[i] = (int)STATE.UNLOCKED;
    }

    public void setCompletedLevel(int World, int Level, int Difficulty)
    {
        int i = _levelIndex(World, Level, Difficulty);
        // Overwrites whatever state the level had.
        if (i >= 0)
            config.levelStates[i] = (int)STATE.COMPLETED;
    }

    // Mundo terminado en la historia
    public void addWorlds(int World, int Quantity)
    {
        // A World outside 1..3 indexes outside the array and throws IndexOutOfRangeException.
        config.worldsCompleted[World - 1] += Quantity;
    }

    // Nivel actual y el último nivel abierto en la dificultad actual (botones 1..27 del menú)
    public CHARACTER_CONFIG getCharacter()
    {
        CHARACTER_CONFIG character = new CHARACTER_CONFIG();
        character.currentInfo.world = config.currentWorld;
        character.currentInfo.levelWorld = config.currentLevel;

        // The scan runs in world then level order and the last non-closed level wins, e.g. world 1
        // level 3 gives 1 * 9 + 3 + 1 = 13; with none open it stays 0.
        for (int w = 0; w < MAX_WORLDS; w++)
        {
            for (int l = 0; l < LEVELS_PER_WORLD; l++)
            {
                if (getLevelState(w, l, config.difficulty) != STATE.CLOSED)
                    character.currentInfo.maxLevelWorld = w * LEVELS_PER_WORLD + l + 1;
            }
        }
        return character;
    }

    // World 1..3, Level 0..9
    public int getMaxPoints(int World, int Level)
    {
        // Ten slots per world: world 2, level 4 is 1 * 10 + 4 = 14, out of 30 slots.
        return config.maxPoints[(World - 1) * (LEVELS_PER_WORLD + 1) + Level];
    }

    public void setMaxPoints(int Points, int World, int Level)
    {
        config.maxPoints[(World - 1) * (LEVELS_PER_WORLD + 1) + Level] = Points;
    }

    // Un solo jugador por perfil: el record global es el mejor guardado
    public int getMaxGlobalPoints(int World, int Level)
    {
        return getMaxPoints(World, Level);
    }

    public void addDeath()
    {
        config.deaths++;
    }

    #endregion

    #region Heroes and experience

    public int getLevelHero(int Hero)
    {
        return config.heroLevel[Hero];
    }

    public int getLevelHero(int Hero, bool bDisplay)
    {
        // bDisplay is not read.
        return getLevelHero(Hero);
    }

    public float getExpPerCentHero(int Hero)
    {
        if (config.heroLevel[Hero] >= MAX_HERO_LEVEL)
            return 1f;

        // Level 3 with 150 experience gives 150 / 300 = 0.5.
        return (float)config.heroExp[Hero] / (EXP_PER_LEVEL * config.heroLevel[Hero]);
    }

    public int getHeroLife(int HeroLevel)
    {
        // Level 10 gives 150 + 5 * 10 = 200, or 400 with the doubled-life purchase.
        int iLife = HERO_BASE_LIFE + HERO_LIFE_PER_LEVEL * HeroLevel;
        return config.vidax2 ? iLife * 2 : iLife;
    }

    public int getWeaponLevel(int Hero)
    {
        return config.weaponLevel[Hero];
    }

    public void setNumberExp(ExpNumberLog ExpNumber)
    {
        _hExpNumber = ExpNumber;
    }

    public void addKill(MatchConfiguration Match, int PlayerIndex, int EnemiesKilled, int MaxLife, bool bKiller)
    {
        // MaxLife 250 with 3 kills gives 25 * 3 = 75; a MaxLife below 10 still gives 1 per kill.
        int iExp = Mathf.Max(1, MaxLife / 10) * EnemiesKilled;

        if (bKiller)
        {
            config.kills += EnemiesKilled;
        }
        else
        {
            // Integer division: 75 becomes 37 for a helper who did not land the kill.
            iExp /= 2;
        }
        _addExp(Match, PlayerIndex, iExp);
    }

    public void addKillSurvival(MatchConfiguration Match, int PlayerIndex, int EnemiesKilled, int MaxLife)
    {
        addKill(Match, PlayerIndex, EnemiesKilled, MaxLife, true);
    }

    public void addCrystals(MatchConfiguration Match, int PlayerIndex, int Quantity, bool bAddExperience)
    {
        config.crystals += Quantity;

        // Crystals are always counted; experience, one point per crystal, is optional.
        if (bAddExperience)
            _addExp(Match, PlayerIndex, Quantity);
    }

    public void addDecorationDestroy(MatchConfiguration Match, int PlayerIndex, int MaxLife)
    {
        config.decorations++;
        // MaxLife 100 gives 5 experience; anything below 40 gives 1.
        _addExp(Match, PlayerIndex, Mathf.Max(1, MaxLife / 20));
    }

    // La dificultad multiplica la experiencia; cada nivel pide EXP_PER_LEVEL * nivel
    private void _addExp(MatchConfiguration Match, int PlayerIndex, int Exp)
    {
        // Zero or negative gains change nothing and fire no events.
        if (Exp <= 0)
            return;

        // Normal keeps the amount, hard doubles it and nightmare triples it.
        Exp *= config.difficulty + 1;

        // Experience goes to the hero type the player is using, not to a slot numbered by
        // PlayerIndex.
        int iHero = (int)Match.getPlayerConfiguration(PlayerIndex).getType();
        bool bLevelUp = false;

        config.heroExp[iHero] += Exp;
        // Several levels can be gained at once: level 1 with 0 + 250 experience drops to 150 at
        // level 2, then stops because level 3 needs 200.
        while (config.heroLevel[iHero] < MAX_HERO_LEVEL && config.heroExp[iHero] >= EXP_PER_LEVEL * config.heroLevel[iHero])
        {
            config.heroExp[iHero] -= EXP_PER_LEVEL * config.heroLevel[iHero];
            config.heroLevel[iHero]++;
            bLevelUp = true;
        }
        // At the cap leftover experience is dropped.
        if (config.heroLevel[iHero] >= MAX_HERO_LEVEL)
            config.heroExp[iHero] = 0;

        // Un solo marcador de experiencia: el del jugador en solitario
        if (_hExpNumber != null && !Match.isMultiplayer())
            _hExpNumber.addExp(Exp);

        // Handlers get the player index, not the hero index.
        if (bLevelUp && _onHeroLevelChanged != null)
            _onHeroLevelChanged(PlayerIndex);

        // Fired on every positive gain, level-up or not.
        if (_onExpQuantityChanged != null)
            _onExpQuantityChanged(PlayerIndex);
    }

    #endregion

    #region Purchases

    // Cada compra se guarda en el momento

    public void setVidax2(bool Enabled)
    {
        config.vidax2 = Enabled;
        CProfileManager.profileManager.SaveProfile();
    }

    public void setDmgx2(bool Enabled)
    {
        config.dmgx2 = Enabled;
        CProfileManager.profileManager.SaveProfile();
    }

    public bool getDmgx2()
    {
        return config.dmgx2;
    }

    // World 1 castillo, 2 bosque: abre su primer nivel
    public void setWorld(bool Bought, int World)
    {
        // Only a raise counts: with World 2 already bought, buying World 1 changes nothing and
        // saves nothing.
        if (Bought && World > config.maxWorld)
        {
            config.maxWorld = World;
            for (int d = 0; d < MAX_DIFFICULTIES; d++)
            {
                // World is used as a 0-based index here, so World 1 unlocks entries 27, 28 and 29.
                setUnlockedLevel(World, 0, d);
            }
            CProfileManager.profileManager.SaveProfile();
        }
    }

    // El mundo más alto comprado: 0 ninguno, 1 castillo, 2 bosque
    public int getMaxWorld()
    {
        return config.maxWorld;
    }

    public void unlockAdora()
    {
        config.adoraLocked = false;
        CProfileManager.profileManager.SaveProfile();
    }

    public bool getAdoraLocked()
    {
        return config.adoraLocked;
    }

    public void unlockDryad()
    {
        config.dryadLocked = false;
        CProfileManager.profileManager.SaveProfile();
    }

    public bool getDryadLocked()
    {
        return config.dryadLocked;
    }

    public void unlockWeaponTimex2()
    {
        config.weaponTimex2 = true;
        CProfileManager.profileManager.SaveProfile();
    }

    public bool getWeaponTimex2()
    {
        return config.weaponTimex2;
    }

    public void unlockItemTimex2()
    {
        config.itemTimex2 = true;
        CProfileManager.profileManager.SaveProfile();
    }

    public bool getItemTimex2()
    {
        return config.itemTimex2;
    }

    public void unlockPubli()
    {
        config.unlockedPubli = true;
        CProfileManager.profileManager.SaveProfile();
    }

    public bool getUnlockedPubli()
    {
        return config.unlockedPubli;
    }

    #endregion
}
