using UnityEngine;
using Xunit;

// AchievementsManager, reached through the game's static Achievements calls in a story level.
public class AchievementsTests
{
    // From the logo to story level 1 of world 1, through the menu and the loading scene.
    public static readonly string[] ToStoryLevel = { "wait 3", "click ButtonStory", "wait 0.5", "click ButtonPlay", "wait 0.5", "click ButtonLevel01", "wait 8" };

    static float Progress(string id) => Object.FindObjectOfType<UM_GameServiceManager>().GetAchievementProgress(id);

    [Fact]
    public void HeroKillsAreSavedAndUnlockAtTheThreshold()
    {
        string dir = Play.Start();
        // The saved count is set one short of the 500 threshold. The restart on the same data
        // directory makes the level start from this value, so a single kill must unlock the
        // achievement.
        PlayerPrefs.SetInt("EnemiesKilled", 499);
        Play.Restart(dir);
        Play.Type(ToStoryLevel);
        Assert.Equal(0f, Progress("achievement_defeat_500_enemies"));
        // Firing while moving for 15 seconds must kill at least one enemy, a skeleton among them.
        Play.Type("axis Fire Horizontal 1", "wait 15");
        Assert.True(PlayerPrefs.GetInt("EnemiesKilled") >= 500);
        Assert.True(PlayerPrefs.GetInt("SkeletonsKilled") >= 1);
        Assert.Equal(100f, Progress("achievement_defeat_500_enemies"));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    // The hero's first call (weapon 0, in its Awake) comes before the manager's first frame: it must neither
    // overwrite the saved counters nor miss the game service.
    [Fact]
    public void CountersSurviveARestart()
    {
        string dir = Play.Start();
        Play.Type(ToStoryLevel);
        Object.FindObjectOfType<CHero>().addKilledEnemies(2);
        for (int weapon = 1; weapon <= 20; weapon++) Achievements.AddWeaponsUsed(weapon);
        Play.Restart(dir);
        Play.Type(ToStoryLevel);
        Object.FindObjectOfType<CHero>().addKilledEnemies(1);
        // 3 is the 2 kills saved before the restart plus the 1 after it. A reset on the hero's
        // first call would leave 1.
        Assert.Equal(3, PlayerPrefs.GetInt("EnemiesKilled"));
        // 2097151 is 2^21 - 1, bits 0 to 20 all set: weapon 0 from the hero's Awake in each run,
        // plus weapons 1 to 20.
        Assert.Equal(2097151, PlayerPrefs.GetInt("WeaponsUsed"));
        Assert.Equal(100f, Progress("achievement_use_all_the_weapons"));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    // The hero's kill of a ghost, a spider and an armor counts in each kind's achievement (the bullet's call).
    [Fact]
    public void KillsOfGhostsSpidersAndArmorsCountByKind()
    {
        foreach (var (world, level, type, key) in new[] { (1, 3, CEnemyManager.ENEMY_TYPE.TYPE_GHOST, "GhostsKilled"),
            (3, 3, CEnemyManager.ENEMY_TYPE.TYPE_SPIDER, "SpidersKilled"), (2, 5, CEnemyManager.ENEMY_TYPE.TYPE_ARMOR, "ArmorsKilled") })
        {
            // Each level is picked because it holds a live enemy of that kind. First throws if
            // none is found.
            StoryTests.StartLevel(world, level);
            CEnemy enemy = System.Linq.Enumerable.First(Object.FindObjectsOfType<CEnemy>(), e => e.getType() == type && e.isAlive());
            // Damage equal to the whole health, with the hero as the one dealing it, so the kill
            // is counted for the hero.
            Assert.True(enemy.CauseDamage(enemy.Health, CGameManager.instanceHeroManager().getHero(0)));
            Assert.Equal(1, PlayerPrefs.GetInt(key));
        }
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
