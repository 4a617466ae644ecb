using System;
using System.IO;
using UnityEngine;
using Xunit;

// Story mode: playing a level (its missions, the level's end, the time-out) through the host's commands.
public class StoryTests
{
    static CLevelManager Level => CGameManager.instanceLevelManager();
    static CHero Hero => CGameManager.instanceHeroManager().getHero(0);

    // A story level started as the menu's level choice does, run until the intro is over.
    static string StartLevel(int world, int level)
    {
        string dir = Play.Start();
        CoreSingleton.CreateMatch(CGameManager.MODES.MODE_ARCADE, new[] { new PlayerConfiguration(CHeroManager.HERO_TYPES.TYPE_ANARA, CHeroManager.HERO_COLORS.COLOR_BLUE, 0, 0) }, 0);
        CProfile.Instance.setCurrentWorld(world);
        CProfile.Instance.setCurrentLevel(level);
        Loading.LoadLevel(world - 1, level);
        Play.Type("wait 9");
        return dir;
    }

    [Fact]
    public void PlayingLevel1OfWorld1CompletesItAndLevel2OpensAfterARestart()
    {
        string dir = Play.Start();
        string play = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(play, "host/plays/story-level.txt"))) play = Path.GetDirectoryName(play);
        Play.Type(File.ReadAllLines(Path.Combine(play, "host/plays/story-level.txt")));

        Assert.Equal(new[] { "Lvl_Graveyard_02", Globals.HudSceneName }, EngineLoop.LoadedScenes);
        Assert.Equal(0, EngineLoop.ExceptionCount);
        Play.Restart(dir);
        Assert.Equal(CProfile.STATE.COMPLETED, CProfile.Instance.getLevelState(0, 0, 0));
        Assert.Equal(CProfile.STATE.UNLOCKED, CProfile.Instance.getLevelState(0, 1, 0));
        Assert.Equal(CProfile.STATE.CLOSED, CProfile.Instance.getLevelState(0, 2, 0));
    }

    [Fact]
    public void MetTargetsStartTheNextMissionAndTheLastOneCompletesTheLevel()
    {
        StartLevel(1, 1);
        Assert.Equal(CLevelManager.STATES.STATE_GAME, Level.getState());
        Hero.setPickedCrystals(1);
        Hero.setKilledEnemies(1);
        Play.Type("wait 1");
        Assert.Equal(0, Level.getCurrentMission());

        Hero.setKilledEnemies(2);
        Play.Type("wait 4");
        Assert.Equal(CLevelManager.STATES.STATE_COMPLETE_MISSION, Level.getState());
        Play.Type("wait 9");
        Assert.Equal(CLevelManager.STATES.STATE_GAME, Level.getState());
        Assert.Equal(1, Level.getCurrentMission());
        Assert.Equal(0, Hero.getKilledEnemies());
        Assert.Equal(3, Level.getTargetEnemies());

        Hero.setPickedCrystals(2);
        Hero.setKilledEnemies(3);
        Play.Type("wait 4");
        Assert.Equal(CLevelManager.STATES.STATE_COMPLETE_LEVEL, Level.getState());
        Assert.Equal(2, CProfile.Instance.getCurrentLevel());
        Assert.Equal(CProfile.STATE.UNLOCKED, CProfile.Instance.getLevelState(0, 1, 2));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void EnemiesChaseAndHurtTheHeroWhoseLifeTheHudShows()
    {
        StartLevel(1, 1);
        Play.Type("wait 8");

        Assert.InRange(Hero.getCurrentLife(), 1, Hero.getMaxLife() - 1);
        HeroHUD hud = UnityEngine.Object.FindObjectOfType<CHud>().heroesHUD[0];
        Assert.Equal((float)Hero.getCurrentLife() / Hero.getMaxLife(), hud.ProgressBarLife.value, 3);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void TimeOutEndsTheLevelInGameOverWithoutUnlocking()
    {
        StartLevel(1, 3);
        Level._fCurrentTime = 1f;
        Play.Type("wait 2");

        Assert.Equal(CLevelManager.STATES.STATE_GAMEOVER, Level.getState());
        Assert.False(Hero.isAlive());
        Assert.Equal(3, CProfile.Instance.getCurrentLevel());
        Assert.Equal(CProfile.STATE.CLOSED, CProfile.Instance.getLevelState(0, 3, 0));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void EveryStoryLevelStartsFromItsData()
    {
        for (int world = 1; world <= 3; world++)
            for (int level = 1; level <= 8; level++)
            {
                StartLevel(world, level);
                Assert.Equal(Globals.GameSceneNames[world - 1][level], EngineLoop.LoadedScenes[0]);
                Assert.Equal(CLevelManager.STATES.STATE_GAME, Level.getState());
                Assert.InRange(Level.getNumberOfMissions(), 1, 3);
                Assert.Equal(0, EngineLoop.ExceptionCount);
            }
    }
}
