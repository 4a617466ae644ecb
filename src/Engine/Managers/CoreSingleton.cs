/*
 * Keeps process-wide match state in one lazily created instance: the match configuration, the
 * application configuration and the last match result. The first read of instance builds the
 * object and installs a one-player arcade match plus an application configuration built with
 * false. CreateMatch replaces the match configuration on that instance. The create factory methods
 * only build and return a MatchConfiguration without storing it, so a caller must assign the
 * result for it to take effect. The weapon manager's Awake and addLevelManager read the
 * configuration when they run, so it has to be set before then.
 */
using UnityEngine;

/// <summary>
/// The Core is a Singleton class that persist in all scenes and has configuration info of the current application. 
/// In the menu scene, it is set before changing to the game scene.
/// In the game scene, it can be used by all the Manager classes for configuration purposes.
/// </summary>
public class CoreSingleton
{
    /// <summary>
    /// Stays null until the first read of instance, which fills it once.
    /// </summary>
    private static CoreSingleton _instance;

    /// <summary>
    /// It has application configuration like screen resolution, screen brightness, etc.
    /// </summary>
    public ApplicationConfiguration applicationConfiguration;

    /// <summary>
    /// It has the current match configuration: game mode, initial match time for crystals or flags, players number,
    /// their types and their colors.
    /// </summary>
    public MatchConfiguration matchConfiguration;

    /// <summary>
    /// It contains match data results with the information of the game mode and the score of every player.
    /// </summary>
    public MatchResult matchResult = new MatchResult(CGameManager.MODES.MODE_ARCADE, null);

    /// <summary>
    /// Protected, so code outside this class and its subclasses must go through instance.
    /// </summary>
    protected CoreSingleton()
    {
    }

    public static CoreSingleton instance
    {
        get
        {
            if (CoreSingleton._instance == null)
            {
                CoreSingleton._instance = new CoreSingleton();
                
                // The default match is installed before the instance is returned, so the first
                // reader of matchConfiguration gets a usable configuration.
                CoreSingleton._instance.matchConfiguration = createDefaultMatch();
                CoreSingleton._instance.applicationConfiguration = new ApplicationConfiguration(false);
            }

            return CoreSingleton._instance;
        }
    }

    /// <summary>
    /// Replaces the current match configuration; the Players array is kept by reference by
    /// MatchConfiguration, not copied.
    /// </summary>
    public static void CreateMatch(CGameManager.MODES GameMode, PlayerConfiguration[] Players, float InitialTotalTime)
    {
        
        instance.matchConfiguration = new MatchConfiguration(GameMode, Players, InitialTotalTime);
    }

    /// <summary>
    /// One blue TYPE_ANARA hero on team 0 using controller 0, with mouse input on through the
    /// four-argument PlayerConfiguration constructor, in arcade mode with initial total time 0.
    /// </summary>
    public static MatchConfiguration createDefaultMatch()
    {
        PlayerConfiguration[] players = new PlayerConfiguration[1];
        players[0] = new PlayerConfiguration(CHeroManager.HERO_TYPES.TYPE_ANARA, CHeroManager.HERO_COLORS.COLOR_BLUE, 0, 0);
        
        return new MatchConfiguration (CGameManager.MODES.MODE_ARCADE, players, 0);
    }
    
    /// <summary>
    /// Four heroes, each on its own team (0–3) and controller (0–3), in survival mode; four players
    /// make isMultiplayer true, which hides both the enemies HUD and the crystals HUD for survival.
    /// </summary>
    public static MatchConfiguration createMultiplayerMatch()
    {
        PlayerConfiguration[] players = new PlayerConfiguration[4];
        players[0] = new PlayerConfiguration (CHeroManager.HERO_TYPES.TYPE_ANARA, CHeroManager.HERO_COLORS.COLOR_BLUE, 0, 0);
        players[1] = new PlayerConfiguration (CHeroManager.HERO_TYPES.TYPE_TAUR, CHeroManager.HERO_COLORS.COLOR_RED, 1, 1);
        players[2] = new PlayerConfiguration (CHeroManager.HERO_TYPES.TYPE_ADORA, CHeroManager.HERO_COLORS.COLOR_GREEN, 2, 2);
        players[3] = new PlayerConfiguration (CHeroManager.HERO_TYPES.TYPE_DRYAD, CHeroManager.HERO_COLORS.COLOR_YELLOW, 3, 3);

        return new MatchConfiguration(CGameManager.MODES.MODE_SURVIVAL_SP, players, 0);
    }
    
    /// <summary>
    /// Same roster as the survival factory; in deathmatch, canHurtAnotherHeroes returns true, so
    /// the weapon manager lets weapons hit other heroes.
    /// </summary>
    public static MatchConfiguration createDeathMatch()
    {
        PlayerConfiguration[] players = new PlayerConfiguration[4];
        players[0] = new PlayerConfiguration (CHeroManager.HERO_TYPES.TYPE_ANARA, CHeroManager.HERO_COLORS.COLOR_BLUE, 0, 0);
		players[1] = new PlayerConfiguration (CHeroManager.HERO_TYPES.TYPE_TAUR, CHeroManager.HERO_COLORS.COLOR_RED, 1, 1);
		players[2] = new PlayerConfiguration (CHeroManager.HERO_TYPES.TYPE_ADORA, CHeroManager.HERO_COLORS.COLOR_GREEN, 2, 2);
		players[3] = new PlayerConfiguration (CHeroManager.HERO_TYPES.TYPE_DRYAD, CHeroManager.HERO_COLORS.COLOR_YELLOW, 3, 3);

        return new MatchConfiguration(CGameManager.MODES.MODE_DEATHMATCH, players, 0);
    }
    
    public static MatchConfiguration createCrystalAttackMatch()
    {
        PlayerConfiguration[] players = new PlayerConfiguration[4];
        players[0] = new PlayerConfiguration (CHeroManager.HERO_TYPES.TYPE_ANARA, CHeroManager.HERO_COLORS.COLOR_BLUE, 0, 0);
		players[1] = new PlayerConfiguration (CHeroManager.HERO_TYPES.TYPE_TAUR, CHeroManager.HERO_COLORS.COLOR_RED, 1, 1);
		players[2] = new PlayerConfiguration (CHeroManager.HERO_TYPES.TYPE_ADORA, CHeroManager.HERO_COLORS.COLOR_GREEN, 2, 2);
		players[3] = new PlayerConfiguration (CHeroManager.HERO_TYPES.TYPE_DRYAD, CHeroManager.HERO_COLORS.COLOR_YELLOW, 3, 3);

        // Crystal attack passes 300 as its initial total time, where arcade, survival, deathmatch
        // and versus pass 0.
        return new MatchConfiguration(CGameManager.MODES.MODE_CRYSTAL_ATTACK, players, 300);
    }
    
    /// <summary>
    /// The only factory that puts players on shared teams: players 0 and 1 form team 0 and players
    /// 2 and 3 form team 1, while controllers stay 0–3.
    /// </summary>
    public static MatchConfiguration createVersusMatch()
    {
        PlayerConfiguration[] players = new PlayerConfiguration[4];
        players[0] = new PlayerConfiguration (CHeroManager.HERO_TYPES.TYPE_ANARA, CHeroManager.HERO_COLORS.COLOR_BLUE, 0, 0);
		players[1] = new PlayerConfiguration (CHeroManager.HERO_TYPES.TYPE_TAUR, CHeroManager.HERO_COLORS.COLOR_RED, 0, 1);
		players[2] = new PlayerConfiguration (CHeroManager.HERO_TYPES.TYPE_ADORA, CHeroManager.HERO_COLORS.COLOR_GREEN, 1, 2);
		players[3] = new PlayerConfiguration (CHeroManager.HERO_TYPES.TYPE_DRYAD, CHeroManager.HERO_COLORS.COLOR_YELLOW, 1, 3);

        return new MatchConfiguration(CGameManager.MODES.MODE_VERSUS, players, 0);
    }
    
    public static MatchConfiguration createFlagCaptureMatch()
    {
        PlayerConfiguration[] players = new PlayerConfiguration[4];
        players[0] = new PlayerConfiguration (CHeroManager.HERO_TYPES.TYPE_ANARA, CHeroManager.HERO_COLORS.COLOR_BLUE, 0, 0);
		players[1] = new PlayerConfiguration (CHeroManager.HERO_TYPES.TYPE_TAUR, CHeroManager.HERO_COLORS.COLOR_RED, 1, 1);
		players[2] = new PlayerConfiguration (CHeroManager.HERO_TYPES.TYPE_ADORA, CHeroManager.HERO_COLORS.COLOR_GREEN, 2, 2);
		players[3] = new PlayerConfiguration (CHeroManager.HERO_TYPES.TYPE_DRYAD, CHeroManager.HERO_COLORS.COLOR_YELLOW, 3, 3);

        // Flag capture passes 180 as its initial total time.
        return new MatchConfiguration(CGameManager.MODES.MODE_FLAG_CAPTURE, players, 180);
    }
    
    public static MatchConfiguration createKillEnemiesMatch()
    {
        PlayerConfiguration[] players = new PlayerConfiguration[4];
        players[0] = new PlayerConfiguration (CHeroManager.HERO_TYPES.TYPE_ANARA, CHeroManager.HERO_COLORS.COLOR_BLUE, 0, 0);
		players[1] = new PlayerConfiguration (CHeroManager.HERO_TYPES.TYPE_TAUR, CHeroManager.HERO_COLORS.COLOR_RED, 1, 1);
		players[2] = new PlayerConfiguration (CHeroManager.HERO_TYPES.TYPE_ADORA, CHeroManager.HERO_COLORS.COLOR_GREEN, 2, 2);
		players[3] = new PlayerConfiguration (CHeroManager.HERO_TYPES.TYPE_DRYAD, CHeroManager.HERO_COLORS.COLOR_YELLOW, 3, 3);

        // Kill enemies also passes 180, matching flag capture.
        return new MatchConfiguration(CGameManager.MODES.MODE_KILL_ENEMIES, players, 180);
    }
}
