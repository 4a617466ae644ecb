using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Story mode: playing a level (its missions, the level's end, the time-out, items, game over and continue, pause)
// through the host's commands.
public class StoryTests
{
    static CLevelManager Level => CGameManager.instanceLevelManager();
    static CHero Hero => CGameManager.instanceHeroManager().getHero(0);

    // A story level started as the menu's level choice does, run until the intro is over.
    internal static string StartLevel(int world, int level, int heroLevel = 1)
    {
        string dir = Play.Start();
        // The one-hero match must exist before the profile is set and the level loaded.
        CoreSingleton.CreateMatch(CGameManager.MODES.MODE_ARCADE, new[] { new PlayerConfiguration(CHeroManager.HERO_TYPES.TYPE_ANARA, CHeroManager.HERO_COLORS.COLOR_BLUE, 0, 0) }, 0);
        CProfile.Instance.setCurrentWorld(world);
        CProfile.Instance.setCurrentLevel(level);
        // Indexed by hero type; the hero-level damage test relies on this value.
        CProfile.config.heroLevel[(int)CHeroManager.HERO_TYPES.TYPE_ANARA] = heroLevel;
        // The world is counted from 1 here and from 0 by Loading; the level is passed unchanged.
        Loading.LoadLevel(world - 1, level);
        Play.Type("wait 9");
        return dir;
    }

    // The lines of one of the host's command files.
    static string[] Lines(string name)
    {
        string play = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(play, "host/plays", name))) play = Path.GetDirectoryName(play);
        return File.ReadAllLines(Path.Combine(play, "host/plays", name));
    }

    // A new player runs one of the host's command files.
    static string PlayFile(string name)
    {
        string dir = Play.Start();
        Play.Type(Lines(name));
        return dir;
    }

    static bool Shown(string screen)
    {
        Transform t = GameObject.Find("PauseHUD").transform.Find(screen);
        // A screen can be active yet faded out, so both the hierarchy and the alpha are checked.
        return t.gameObject.activeInHierarchy && t.GetComponent<CanvasGroup>().alpha > 0f;
    }

    [Fact]
    public void PlayingLevel1OfWorld1CompletesItAndLevel2OpensAfterARestart()
    {
        string dir = PlayFile("story-level.txt");

        // Only the level's scene and the HUD's stay loaded.
        Assert.Equal(new[] { "Lvl_Graveyard_02", Globals.HudSceneName }, EngineLoop.LoadedScenes);
        Assert.Equal(0, EngineLoop.ExceptionCount);
        // The level states are read back from the saved data after the restart; their indexes
        // count from 0.
        Play.Restart(dir);
        Assert.Equal(CProfile.STATE.COMPLETED, CProfile.Instance.getLevelState(0, 0, 0));
        Assert.Equal(CProfile.STATE.UNLOCKED, CProfile.Instance.getLevelState(0, 1, 0));
        Assert.Equal(CProfile.STATE.CLOSED, CProfile.Instance.getLevelState(0, 2, 0));
    }

    [Fact]
    public void EnemiesChaseAndHurtTheHeroWhoseLifeTheHudShows()
    {
        StartLevel(1, 1);
        // past the shield the hero spawns with; a crystal born at his feet and the skeletons that die on his shield end
        // wave 1 at once, so the enemies that hurt him are those of wave 2
        Play.Type("wait 23");

        // Hurt but still alive.
        Assert.InRange(Hero.getCurrentLife(), 1, Hero.getMaxLife() - 1);
        HeroHUD hud = UnityEngine.Object.FindObjectOfType<CHud>().heroesHUD[0];
        // The life bar holds the life as a fraction of the maximum, compared to 3 decimals.
        Assert.Equal((float)Hero.getCurrentLife() / Hero.getMaxLife(), hud.ProgressBarLife.value, 3);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void TimeOutEndsTheLevelInGameOverWithoutUnlocking()
    {
        StartLevel(1, 3);
        // With one second left, the two-second wait runs the level out of time.
        Level._fCurrentTime = 1f;
        Play.Type("wait 2");

        Assert.Equal(CLevelManager.STATES.STATE_GAMEOVER, Level.getState());
        Assert.False(Hero.isAlive());
        Assert.Equal(3, CProfile.Instance.getCurrentLevel());
        // Index 3 is the level after this one, which stays closed.
        Assert.Equal(CProfile.STATE.CLOSED, CProfile.Instance.getLevelState(0, 3, 0));
        // The continue screen only shows some seconds after the game over.
        Play.Type("wait 6");
        Assert.True(Shown("ContinueScreen"));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void PickedItemsApplyTheirEffectsAndTheHudCountsTheirTimesDown()
    {
        string[] lines = Lines("story-items.txt");
        // The file is cut at these two comment lines, so both must stay in it: a missing one gives
        // -1, and slicing with it throws.
        int crystal = Array.FindIndex(lines, l => l.StartsWith("# A crystal")), running = Array.FindIndex(lines, l => l.StartsWith("# He keeps away"));
        Play.Start();
        Play.Type(lines[..crystal]);
        Assert.InRange(Level._fCurrentTime, 70f, 80f); // 95 s less the 40 s played, plus the hourglass's 20 s
        Assert.True(Hero.getKilledEnemies() >= 3);
        Assert.Equal("Shield", UnityEngine.Object.FindObjectOfType<CHud>().labelGenericLeft.text);

        // Mission 2: the speed boots run at 12 while their 15 s last, then at 8 again
        Play.Type(lines[crystal..running]);
        Assert.Equal(1, Level.getCurrentMission());
        // Five items picked, one of them a weapon and one a shield.
        Assert.Equal((5, 1, 1), (Hero.getPickedItems(), Hero.getPickedWeapons(), Hero.getPickedShields()));
        NavMeshAgent hero = Hero.GetComponent<NavMeshAgent>();
        CActivePowerUpsHud timers = UnityEngine.Object.FindObjectOfType<CHud>().heroesHUD[0].ActivePowerUpsHud;
        Assert.Equal(12f, hero.velocity.magnitude, 3);
        // Slot 1 counts down from 15 s.
        Assert.InRange(timers.activeTimeFloat[1], 13f, 15f);

        Play.Type(lines[running..]);
        Assert.Equal(8f, hero.velocity.magnitude, 3);
        // Every power-up timer has run out.
        Assert.Equal(0f, timers.activeTimeFloat.Max());
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    // An item of the level's data, brought out by the item manager and touched by the hero: the game's own pickup.
    static void Pick(CItemManager.ITEM_TYPE type)
    {
        // The 30 s lifetime keeps the item out long enough to be picked.
        CGameManager.instanceItemManager().respawnItem(type, new CLevelManager.STRITEMCONFIG { fLifeTime = 30 }, UnityEngine.Object.FindObjectOfType<CSpawnZone>(), Vector3.zero, 0, 0);
        Play.Type("wait 1.5");
        // Moving the item onto the hero makes the game's own pickup take it; First throws if the
        // item never came out.
        UnityEngine.Object.FindObjectsOfType<CItem>().First(i => i.getType() == type).transform.position = Hero.transform.position;
        Play.Type("wait 0.1");
    }

    // Each kind of weapon, picked on a level whose data lists it, fired at the nearest enemy for 5 s (the bomb away from
    // it, its bombs fall behind the hero): the flamethrower (a trigger) burns, weapon 9's bullets and the bombs' blasts
    // hurt, the thrown meat lands and draws the enemies, weapon 16 fires its pair of bullets.
    [Fact]
    public void PickedWeaponsOfEachKindHurtOrLureTheEnemies()
    {
        // goTarget is private, so it is read by reflection.
        FieldInfo target = typeof(CEnemy).GetField("goTarget", BindingFlags.NonPublic | BindingFlags.Instance);
        var meat = CItemManager.ITEM_TYPE.TYPE_MEAT;
        var pair = CItemManager.ITEM_TYPE.TYPE_SHOOT16;
        // Worlds and levels count from 1, as StartLevel takes them.
        foreach (var (world, level, item) in new[] { (3, 1, CItemManager.ITEM_TYPE.TYPE_SHOOT12), (2, 1, CItemManager.ITEM_TYPE.TYPE_SHOOT9), (1, 2, CItemManager.ITEM_TYPE.TYPE_BOMB), (2, 2, meat), (3, 5, pair) })
        {
            StartLevel(world, level);
            Play.Type("wait 10"); // past the spawn shield
            // On level 1 of worlds 2 and 3 a crystal lies at the hero's feet and the enemies that reach him die on his
            // shield: mission 1 is complete. The weapon is picked in mission 2, once the rest of the shield is over.
            if (Level.getState() == CLevelManager.STATES.STATE_COMPLETE_MISSION) Play.Type("wait 6");
            int kills = Hero.getKilledEnemies();
            Pick(item);
            bool lured = false, paired = false;
            // 25 rounds of 0.2 s make the 5 s of fire.
            for (int i = 0; i < 25; i++)
            {
                CEnemy[] enemies = UnityEngine.Object.FindObjectsOfType<CEnemy>();
                // With no living enemy the direction is the zero vector, and the hero doesn't
                // fire.
                Vector3 d = enemies.Where(e => e.isAlive()).Select(e => e.transform.position - Hero.transform.position).OrderBy(v => v.sqrMagnitude).FirstOrDefault().normalized;
                if (item == CItemManager.ITEM_TYPE.TYPE_BOMB) d = -d;
                Play.Type($"axis Fire Horizontal {d.x}", $"axis Fire Vertical {d.z}", "wait 0.2");
                // Lured means an enemy's target is thrown meat near the ground, more than 0.5 away
                // from the hero.
                lured |= enemies.Any(e => target.GetValue(e) is GameObject g && g.GetComponent<CBullet>()?.type == CBullet.BULLET_TYPE.TYPE_MEAT
                    && g.transform.position.y < 2f && (g.transform.position - Hero.transform.position).magnitude > 0.5f); // thrown, in reach
                paired |= Level.getBullets().Any(b => !b.isFree() && b.type == Bullet.BULLET_TYPE.TYPE_SHOOT16B);
            }
            // An enemy killed since the pickup, or one left below its full life, counts as hurt.
            bool hurt = Hero.getKilledEnemies() > kills || UnityEngine.Object.FindObjectsOfType<CEnemy>().Any(e => e.Health < e.iMaxLife);
            Assert.True(item == meat ? lured : item == pair ? paired : hurt, item.ToString());
        }
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    // A bomb's blast takes its damage once from the enemy it reaches, however long it lasts.
    [Fact]
    public void ABlastHurtsTheEnemyItReachesOnce()
    {
        StartLevel(1, 2);
        Play.Type("wait 10");
        CEnemy enemy = UnityEngine.Object.FindObjectsOfType<CEnemy>().Where(e => e.isAlive()).OrderBy(e => (e.transform.position - Hero.transform.position).sqrMagnitude).First();
        int life = enemy.Health;
        // The blast is put on the enemy itself; after a second its life must be exactly 10 lower,
        // so a second hit fails the test.
        Level.addBlast(CBlast.BLAST_TYPE.TYPE_BOMB_EXPLOSION, Hero.gameObject, enemy.transform.position, Vector3.zero, 10, 3f, 0.5f, 0f, 0f, 0f, true);
        Play.Type("wait 1");
        Assert.Equal(life - 10, enemy.Health);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    // The hero's level adds to his shots' damage: fired at the nearest enemy, a shot of a level-5 hero takes 4 more life
    // off it than one of a level-1 hero.
    [Fact]
    public void AHeroOfAHigherLevelTakesMoreLifeOffAnEnemyAShot()
    {
        int LifeTakenByAShot(int heroLevel)
        {
            StartLevel(1, 1, heroLevel);
            Play.Type("wait 19"); // past the spawn shield and wave 1 (ended at once by a crystal born at his feet): wave 2's enemies near
            CEnemy enemy = UnityEngine.Object.FindObjectsOfType<CEnemy>().Where(e => e.isAlive()).OrderBy(e => (e.transform.position - Hero.transform.position).sqrMagnitude).First();
            int life = enemy.Health;
            // At most 50 shots of 0.05 s, stopping at the first one that takes life.
            for (int i = 0; i < 50 && enemy.Health == life; i++)
            {
                Vector3 d = (enemy.transform.position - Hero.transform.position).normalized;
                Play.Type($"axis Fire Horizontal {d.x}", $"axis Fire Vertical {d.z}", "wait 0.05");
            }
            return life - enemy.Health;
        }

        int low = LifeTakenByAShot(1);
        Assert.True(low > 0);
        // Four levels more give 4 more life off the enemy per shot.
        Assert.Equal(low + 4, LifeTakenByAShot(5));
    }

    // The sacred dragon, picked on its level (the hero doesn't fire), charges an enemy and then the next: two kills.
    [Fact]
    public void TheSacredDragonChargesEnemyAfterEnemy()
    {
        StartLevel(2, 8);
        Play.Type("wait 10"); // past the spawn shield
        int kills = Hero.getKilledEnemies();
        Pick(CItemManager.ITEM_TYPE.TYPE_SACREDDRAGON);
        Play.Type("wait 15");
        Assert.True(Hero.getKilledEnemies() >= kills + 2);
    }

    [Fact]
    public void AShieldTakesTheDamageThatHurtsTheHeroWithoutIt()
    {
        StartLevel(1, 1);
        // the skeletons that reach the hero (he doesn't fire) die on the shield he spawns with
        Play.Type("wait 5.3");
        Assert.Equal(2, Hero.getKilledEnemies());
        // with them and a crystal born at his feet wave 1 is complete, and no hit hurts a hero between waves: on to wave 2
        Play.Type("wait 11");
        // No respawns and no enemies left, so only the test's own hits change the hero's life.
        Level._setCanRespawnEnemies(false);
        CGameManager.instanceEnemyManager().killAllEnemies(null);
        Play.Type("wait 4"); // past the shield the hero spawns with
        int life = Hero.getCurrentLife();
        Hero.CauseDamage(10, null);
        // A hit of 10 takes 20 off the hero's life.
        Assert.Equal(life - 20, Hero.getCurrentLife());

        // A shield, as a picked one gives: the hits of its 10 s do nothing, the next hurts
        Play.Type("wait 2");
        Hero.setShield(CShield.SHIELD_TYPE.TYPE_SHIELD1);
        // Hits at 2, 4, 6 and 8 s into the shield's 10 s all do nothing.
        for (int i = 0; i < 4; i++)
        {
            Play.Type("wait 2");
            Hero.CauseDamage(10, null);
            Assert.Equal(life - 20, Hero.getCurrentLife());
        }
        Play.Type("wait 2.5");
        Hero.CauseDamage(10, null);
        // The hit at 10.5 s gets through: a second 20 off.
        Assert.Equal(life - 40, Hero.getCurrentLife());
    }

    [Fact]
    public void ContinuingUsesALifeAndReloadsTheLevelAndTheCountdownEndsInTheMenu()
    {
        string dir = PlayFile("story-continue.txt");

        Assert.Equal(new[] { Globals.MenuSceneName }, EngineLoop.LoadedScenes);
        Assert.Equal(0, EngineLoop.ExceptionCount);
        Play.Restart(dir);
        // The continue's spent life was saved and is read back after the restart.
        Assert.Equal(CProfile.getMaxLives() - 1, CProfile.getLives());
    }

    [Fact]
    public void WithNoLivesLeftContinueReloadsNothingAndEndsInTheMenu()
    {
        StartLevel(1, 1);
        CProfile.config.lives = 0;
        // With no lives left the hero is killed, so the continue has nothing to pay with.
        Hero.addLife(-Hero.getCurrentLife());
        Play.Type("wait 2", "click ButtonYes", "wait 1");
        Assert.Equal(CLevelManager.STATES.STATE_GAMEOVER, Level.getState());

        Play.Type("wait 3");
        Assert.Equal(new[] { Globals.MenuSceneName }, EngineLoop.LoadedScenes);
        Assert.Equal(0, CProfile.getLives());
    }

    [Fact]
    public void TheLivesTimerGivesALifeBackForEachFullInterval()
    {
        // A program start: the timer's one-instance flag is fresh
        typeof(LivesTimer).GetField("_bCreated", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
        StartLevel(1, 1);
        CProfile.config.lives = 2;
        DateTime start = DateTime.Now.AddMinutes(-31);
        // From 2 lives, 31 minutes ago gives 4 lives; the stamp moves on by 30 minutes only,
        // keeping the spare minute toward the next life.
        CProfile.config.timeLives = start;
        Play.Type("wait 0.1");

        Assert.Equal(4, CProfile.getLives());
        Assert.Equal(start.AddMinutes(30), CProfile.config.timeLives);
    }

    [Fact]
    public void ThePauseActionStopsTheGameUntilResumeAndRestartAndExitWork()
    {
        StartLevel(1, 1);
        float time = Level._fCurrentTime;
        Play.Type("press PauseResume", "wait 2");
        Assert.Equal(CLevelManager.STATES.STATE_PAUSE, Level.getState());
        // The level's clock stands still while paused.
        Assert.Equal(time, Level._fCurrentTime);
        Assert.True(Shown("PauseScreen"));

        Play.Type("click ButtonResume", "wait 1");
        Assert.Equal(CLevelManager.STATES.STATE_GAME, Level.getState());
        // The clock counts down once the game runs again.
        Assert.True(Level._fCurrentTime < time);

        Play.Type("press PauseResume", "wait 1", "click ButtonRestart", "wait 4");
        Assert.Equal(Globals.GameSceneNames[0][1], EngineLoop.LoadedScenes[0]);
        // A restart loads world 1's first level again with its clock reset to the start, above the
        // time already run down.
        Assert.True(Level._fCurrentTime > time);

        Play.Type("wait 6", "press PauseResume", "wait 1", "click ButtonExit", "wait 1", "click ButtonYes", "wait 3");
        Assert.Equal(new[] { Globals.MenuSceneName }, EngineLoop.LoadedScenes);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
