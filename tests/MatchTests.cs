using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Survival and the local multiplayer matches: CSurvivalSPLevelManager and its rule objects (MatchGames), from the menu
// to the end screens, and each rule object's decision of the match's end and its winners.
public class MatchTests
{
    static CLevelManager Level => CGameManager.instanceLevelManager();
    static CHeroManager Heroes => CGameManager.instanceHeroManager();
    static CHero Hero(int i) => Heroes.getHero(i);
    static MatchConfiguration Match => CoreSingleton.instance.matchConfiguration;
    /// <summary>
    /// Takes the first Text with that name; First throws when there is none.
    /// </summary>
    static string Shown(string name) => UnityEngine.Object.FindObjectsOfType<Text>().First(t => t.name == name).text;

    static void PlayFile(string name)
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "host/plays", name))) dir = Path.GetDirectoryName(dir);
        // Lines reading "quit" are dropped so the recorded play does not end the session before
        // the assertions run.
        Play.Type(File.ReadAllLines(Path.Combine(dir, "host/plays", name)).Where(l => l != "quit").ToArray());
    }

    // A match of `players` heroes as the menu creates it (versus: two teams), in level 1 of world 1, run to its game.
    static void StartMatch(CGameManager.MODES mode, int players, float time = 0f)
    {
        Play.Start();
        // Hero type and colour follow the index. In versus a player's team is i / 2, so players 0
        // and 1 form team 0 and players 2 and 3 form team 1; other modes give each player a team
        // of its own.
        CoreSingleton.CreateMatch(mode, Enumerable.Range(0, players).Select(i => new PlayerConfiguration((CHeroManager.HERO_TYPES)i,
            (CHeroManager.HERO_COLORS)i, mode == CGameManager.MODES.MODE_VERSUS ? i / 2 : i, i)).ToArray(), time);
        CProfile.Instance.setCurrentWorld(1);
        CProfile.Instance.setCurrentLevel(1);
        Loading.LoadLevel(0, 1);
        // The 10 s wait covers the loading scene and the level's start.
        Play.Type("wait 10");
        Assert.Equal(CLevelManager.STATES.STATE_GAME, Level.getState());
    }

    /// <summary>
    /// One state per spawned player, in player index order, to compare with the expected list.
    /// </summary>
    static PlayerResultState[] States(GameBehaviour game) =>
        Enumerable.Range(0, Heroes.getNumSpawnedPlayers()).Select(i => game.getMatchResult().getPlayer(i).getState()).ToArray();

    const PlayerResultState W = PlayerResultState.WINNER, L = PlayerResultState.LOSER;

    // The rule object's decision: the match is over, with these results
    static void Ends(GameBehaviour game, params PlayerResultState[] states)
    {
        Assert.True(game.isMatchFinished());
        Assert.Equal(states, States(game));
    }

    // A timed mode's rule object: the match goes on while time is left and is over at 0
    static void EndsAtTime(Func<GameBehaviour> make, params PlayerResultState[] states)
    {
        GameBehaviour game = make();
        // With 1 s left the match must go on; at exactly 0 it must be over.
        game.setCurrentTime(1f);
        Assert.False(game.isMatchFinished());
        game.setCurrentTime(0f);
        Ends(game, states);
    }

    [Fact]
    public void SurvivalEndsWhenTheHeroFallsAndItsRecordOutlivesARestart()
    {
        string dir = Play.Start();
        Play.Type("wait 3", "click ButtonSurvival", "wait 0.5", "click ButtonPlay", "wait 0.5", "click ButtonWorld1", "wait 12");
        Assert.Equal(CGameManager.MODES.MODE_SURVIVAL_SP, Match.getMode());
        float time = Level._fCurrentTime, factor = Match.currentSurvivalFactorForEnemies;
        Play.Type("wait 6");
        // Six seconds of play move the match clock by 6 s, within 0.1 s either way.
        Assert.InRange(Level._fCurrentTime, time + 5.9f, time + 6.1f);
        // The enemies' toughness factor grows while the match runs.
        Assert.True(Match.currentSurvivalFactorForEnemies > factor);

        Hero(0).setKilledEnemies(3);
        Hero(0).setPickedCrystals(2);
        Play.Type("wait 40");
        Assert.False(Hero(0).isAlive());
        Assert.Equal(CLevelManager.STATES.STATE_END_SURVIVAL, Level.getState());
        PlayerResult result = CoreSingleton.instance.matchResult.getPlayer(0);
        int seconds = (int)UnityEngine.Object.FindObjectOfType<CHud>().fSurvivalSPTime;
        // Score is seconds × 10 + kills × 10 + crystals: 45 s, 3 kills and 2 crystals give 450 +
        // 30 + 2 = 482.
        int score = seconds * 10 + result.getKilledEnemies() * 10 + result.getPickedCrystals();
        Assert.True(result.getKilledEnemies() >= 3 && result.getPickedCrystals() >= 2);
        var screen = UnityEngine.Object.FindObjectOfType<ScoreScreenMobile>();
        Assert.Equal(screen, UnityEngine.Object.FindObjectOfType<PauseScreenManager>().CurrentMenuScreen);
        // The screen's texts put two spaces on each side of X and =.
        Assert.Equal(seconds + "  X  10  =  " + seconds * 10, screen.timeCounter.text);
        Assert.Equal(result.getKilledEnemies() + "  X  10  =  " + result.getKilledEnemies() * 10, screen.deathsCounter.text);
        Assert.Equal(result.getPickedCrystals() + "  X  1  =  " + result.getPickedCrystals(), screen.crystalsCounter.text);
        Assert.Equal(score.ToString(), screen.totalCounter.text);
        Assert.Equal("New record!", Shown("NewRecordLeft"));
        Assert.Equal(score, CProfile.Instance.getMaxPoints(1, 1));

        // Retry: the next match's enemies start from the match's first toughness again
        Play.Type("click ButtonRetry", "wait 14");
        Assert.Equal(CLevelManager.STATES.STATE_GAME, Level.getState());
        // After the retry the factor is back between 3 and 3.3.
        Assert.InRange(Match.currentSurvivalFactorForEnemies, 3f, 3.3f);
        Assert.Equal(0, EngineLoop.ExceptionCount);

        // After a restart the record is the profile's, and the next match's start hands it to the leaderboard
        Play.Restart(dir);
        Assert.Equal(score, CProfile.Instance.getMaxPoints(1, 1));
        // The record is in the profile, but the leaderboard still reads 0: it is handed over only
        // when a match starts.
        Assert.Equal(0, Leaderboards_UM.Instance.GetScore("leaderboard_survival_graveyard"));
        Play.Type("wait 3", "click ButtonSurvival", "wait 0.5", "click ButtonPlay", "wait 0.5", "click ButtonWorld1", "wait 12");
        Assert.Equal(score, Leaderboards_UM.Instance.GetScore("leaderboard_survival_graveyard"));
    }

    [Fact]
    public void DeathmatchFromTheMenuNamesTheLastHeroStanding()
    {
        Play.Start();
        PlayFile("match-deathmatch.txt");

        Assert.Equal(CGameManager.MODES.MODE_DEATHMATCH, Match.getMode());
        Assert.Equal(2, Heroes.getNumSpawnedPlayers());
        Assert.False(Hero(0).isAlive());
        Assert.True(Hero(1).isAlive());
        Assert.Equal(PlayerResultState.WINNER, CoreSingleton.instance.matchResult.getPlayer(1).getState());
        Assert.Equal("Player 2 wins!", Shown("LabelWinner"));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void CrystalAttackEndsAtTimeWithMostCrystalsWinningAndFallenHeroesReturn()
    {
        StartMatch(CGameManager.MODES.MODE_CRYSTAL_ATTACK, 3, 300f);
        // The clock counts down from 300 s; after the 10 s start it must still be between 290 and
        // 300.
        Assert.InRange(Level._fCurrentTime, 290f, 300f);
        Hero(0).setPickedCrystals(5);
        Hero(1).setPickedCrystals(2);
        Hero(2).setPickedCrystals(4);
        // With 5 against 2 and 4, the hero with the most crystals wins alone.
        EndsAtTime(() => new CrystalAttackGame(Heroes), W, L, L);
        Hero(2).setPickedCrystals(5);
        // A tie for the most crystals makes every tied hero a winner.
        EndsAtTime(() => new CrystalAttackGame(Heroes), W, L, W);

        // A fallen hero comes back after the mode's wait
        Hero(1).addLife(-1000);
        Play.Type("wait 9");
        // The hero is still down after 9 s and back by 10.5 s, so the return comes between the
        // two.
        Assert.False(Hero(1).isAlive());
        Play.Type("wait 1.5");
        Assert.True(Hero(1).isAlive());
    }

    [Fact]
    public void KillEnemiesEndsAtTimeWithMostKillsWinning()
    {
        StartMatch(CGameManager.MODES.MODE_KILL_ENEMIES, 2, 180f);
        // The enemies come with their life raised for the two players, and all of it
        CEnemy[] enemies = UnityEngine.Object.FindObjectsOfType<CEnemy>().Where(e => e.isAlive()).ToArray();
        Assert.NotEmpty(enemies);
        // Health equal to iMaxLife means each enemy starts with the whole raised life.
        Assert.All(enemies, e => Assert.Equal(e.iMaxLife, e.Health));
        Hero(0).setKilledEnemies(1);
        Hero(1).setKilledEnemies(4);
        EndsAtTime(() => new KillEnemiesGame(Heroes, Level), L, W);
        Hero(0).setKilledEnemies(4);
        // A tie at 4 kills makes both heroes winners.
        EndsAtTime(() => new KillEnemiesGame(Heroes, Level), W, W);
    }

    [Fact]
    public void FlagCaptureKeepsAFlagAPlayerAndEndsAtTimeWithMostFlagsWinning()
    {
        StartMatch(CGameManager.MODES.MODE_FLAG_CAPTURE, 3, 180f);
        Assert.Equal(3, Level.getNumFlags());
        Flag flag = CGameManager.instanceItemManager().flags[0];

        // The shield takes 2000 damage; the owner takes the flag: one, and it is born again 16-32 units from its owner
        flag.onDamage(-1990);
        Assert.Equal(Flag.STATE.BORN, flag.getState());
        flag.onDamage(-10);
        Hero(0).transform.position = flag.getPosition();
        Play.Type("wait 0.2");
        Assert.Equal(1, Hero(0).getPickedFlags());
        Assert.Equal(Flag.STATE.BORN, flag.getState());
        Assert.Equal(3, Level.getNumFlags());
        // The flag count stays at 3, and the flag reappears 16 to 32 units from its owner.
        Assert.InRange(Vector3.Distance(flag.getPosition(), Hero(0).transform.position), 16f, 32f);

        // Another player taking it only sends it back; its owner takes it again: two
        flag.onDamage(-2000);
        Hero(1).transform.position = flag.getPosition();
        Play.Type("wait 0.2");
        // A non-owner's touch adds no flag to that player.
        Assert.Equal(0, Hero(1).getPickedFlags());
        Assert.Equal(Flag.STATE.BORN, flag.getState());
        flag.onDamage(-2000);
        Hero(0).transform.position = flag.getPosition();
        Play.Type("wait 0.2");
        Assert.Equal(2, Hero(0).getPickedFlags());
        Assert.Equal(0, EngineLoop.ExceptionCount);

        // Hero 2 with 1 flag against 2 loses; with a second flag it ties the lead and wins too.
        Hero(2).addFlagPicked(1);
        EndsAtTime(() => new FlagCaptureGame(Heroes, Level), W, L, L);
        Hero(2).addFlagPicked(1);
        EndsAtTime(() => new FlagCaptureGame(Heroes, Level), W, L, W);
    }

    [Fact]
    public void DeathmatchEndsWithOneHeroLeftOrNoneWhenTheLastFallTogether()
    {
        StartMatch(CGameManager.MODES.MODE_DEATHMATCH, 3);
        var game = new DeathmatchGame(Heroes);
        // One hero of three down does not end a deathmatch; a second one down leaves hero 1 the
        // winner.
        Hero(0).die();
        Assert.False(game.isMatchFinished());
        Hero(2).die();
        Ends(game, L, W, L);

        // The last two fall in the same frame: the match ends too, nobody wins
        Hero(2).setCurrentLife(100);
        // A new rule object is built so no decision of the previous one carries over.
        game = new DeathmatchGame(Heroes);
        Assert.False(game.isMatchFinished());
        Hero(1).die();
        Hero(2).die();
        Ends(game, L, L, L);
    }

    [Fact]
    public void VersusEndsWhenATeamIsDownAndTeamMatesRevive()
    {
        StartMatch(CGameManager.MODES.MODE_VERSUS, 4);
        var game = new VersusGame(Heroes);
        // One hero of each team is down, so both teams still stand.
        Hero(2).die();
        Hero(0).die();
        Assert.False(game.isMatchFinished());

        // A team-mate's touch brings a fallen hero back, with half the helper's life
        int life = Hero(1).getCurrentLife();
        Hero(1).transform.position = Hero(0).transform.position;
        Play.Type("wait 0.2");
        Assert.True(Hero(0).isAlive());
        // The helper keeps its life minus half, with the half rounded down: 75 leaves 75 - 37 =
        // 38.
        Assert.Equal(life - life / 2, Hero(1).getCurrentLife());

        Hero(3).die();
        // Heroes 2 and 3 make up team 1. With both down, team 0 wins, its revived hero included.
        Ends(game, W, W, L, L);

        // Both teams down together: the match ends with no winning team
        Hero(3).setCurrentLife(100);
        game = new VersusGame(Heroes);
        Assert.False(game.isMatchFinished());
        Hero(0).die();
        Hero(1).die();
        Hero(3).die();
        // Hero 2 is still down from before, so when 0, 1 and 3 fall every hero loses.
        Ends(game, L, L, L, L);
    }

    [Fact]
    public void SurvivalEndsWithTheHeroAloneOrTheLastOneStandingTogether()
    {
        StartMatch(CGameManager.MODES.MODE_SURVIVAL_SP, 1);
        var game = new SurvivalGame(Heroes);
        Assert.False(game.isMatchFinished());
        Hero(0).die();
        // Alone, the hero ends the match by falling and is still marked the winner.
        Ends(game, W);

        StartMatch(CGameManager.MODES.MODE_SURVIVAL_SP, 3);
        game = new SurvivalGame(Heroes);
        Hero(1).die();
        Assert.False(game.isMatchFinished());
        Hero(0).die();
        Hero(2).die();
        // With three heroes, one fall leaves the match going; when the last two fall together
        // everyone loses.
        Ends(game, L, L, L);
    }
}
