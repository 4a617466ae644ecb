using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The boss fights of level 9 (Sarkon, Ghoros, Ornak): their command files from the menu to the boss's defeat and
// the story going on, then the rules of the bosses' phases.
public class BossTests
{
    // A player who has reached the world's boss level (the profile's level state written through CProfile's setters)
    // types host/plays/boss-NAME.txt until the boss T has fallen; returns the boss and the lines left (the story going on).
    static (T, string[]) Fight<T>(string boss, int world) where T : CCharacter
    {
        Play.Start();
        // The profile counts worlds and levels from 0, so level 9 of world 1 is (0, 8).
        CProfile.Instance.setUnlockedLevel(world - 1, 8, 0);
        // Saved so the play file, which starts from the menu, finds the boss level open.
        CProfileManager.profileManager.SaveProfile();
        // Walks up from the test binary's folder to the one holding host/plays. If there is none,
        // GetDirectoryName reaches null at the root and Path.Combine throws.
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "host/plays/boss-" + boss + ".txt"))) dir = Path.GetDirectoryName(dir);
        string[] lines = File.ReadAllLines(Path.Combine(dir, "host/plays/boss-" + boss + ".txt"));
        for (int i = 0; i < lines.Length; i++)
        {
            Play.Type(lines[i]);
            T found = UnityEngine.Object.FindObjectOfType<T>();
            // Checked after every line, so the rest starts at the line after the boss fell. A null
            // result means the boss scene is not loaded yet.
            if (found != null && found.Health <= 0) return (found, lines[(i + 1)..]);
        }
        throw new Xunit.Sdk.XunitException(boss + " did not fall");
    }

    // The boss has just fallen (Health 0 or less): the level is complete, the hero hurt, the boss HUD emptied, the boss's achievement unlocked;
    // then the story's next scene loads and the profile keeps the boss level completed.
    static void Defeated(CCharacter boss, string achievement, string[] rest, int world, string next)
    {
        Assert.Equal(CLevelManager.STATES.STATE_COMPLETE_LEVEL, Level.getState());
        // The hero must have been hurt by the fight but must still be alive.
        Assert.InRange(Hero.getCurrentLife(), 1, Hero.getMaxLife() - 1);
        Transform hud = UnityEngine.Object.FindObjectOfType<CHud>().BossHUD.transform;
        Assert.True(hud.gameObject.activeSelf);
        // The child indexes follow the boss HUD's hierarchy. Reordering its children breaks these
        // checks.
        Assert.Equal("life_boss02", hud.GetChild(5).GetChild(0).GetComponent<UISprite>().spriteName);
        Assert.True(hud.GetChild(1).GetChild(0).GetComponent<UISprite>().alpha < 1f);
        Assert.Equal(100f, UnityEngine.Object.FindObjectOfType<UM_GameServiceManager>().GetAchievementProgress(achievement));
        Play.Type(rest);
        Assert.Equal(next, EngineLoop.LoadedScenes[0]);
        Assert.Equal(CProfile.STATE.COMPLETED, CProfile.Instance.getLevelState(world - 1, 8, 0));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    // A boss level started as the menu's level choice does, run through the boss's intro.
    static T StartBoss<T>(int world) where T : CCharacter
    {
        Play.Start();
        // A one-player match is built directly, skipping the menu. The level state is set by hand
        // before loading.
        CoreSingleton.CreateMatch(CGameManager.MODES.MODE_ARCADE, new[] { new PlayerConfiguration(CHeroManager.HERO_TYPES.TYPE_ANARA, CHeroManager.HERO_COLORS.COLOR_BLUE, 0, 0) }, 0);
        CProfile.Instance.setCurrentWorld(world);
        CProfile.Instance.setCurrentLevel(9);
        Loading.LoadLevel(world - 1, 9);
        // 16 seconds covers the loading and the boss's intro, after which the level must be in
        // play.
        Play.Type("wait 16");
        Assert.Equal(CLevelManager.STATES.STATE_GAME, Level.getState());
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    static CLevelManager Level => CGameManager.instanceLevelManager();
    static CHero Hero => CGameManager.instanceHeroManager().getHero(0);
    /// <summary>
    /// Reads a private instance field by name. After a rename, GetField gives null and GetValue
    /// throws NullReferenceException.
    /// </summary>
    static object Field(object o, string name) => o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

    [Fact]
    public void SarkonIsFoughtFromTheMenuToItsDefeatAndTheStoryGoesOnInTheCastle()
    {
        var (sarkon, rest) = Fight<CEnemySarkon>("sarkon", 1);
        // Sarkon fell while in its second anger.
        Assert.Equal(2, sarkon.getCurrentAngry());
        Defeated(sarkon, "achievement_kill_sarkon", rest, 1, "Lvl_Castle_01");
        Assert.Equal(CProfile.STATE.UNLOCKED, CProfile.Instance.getLevelState(1, 0, 0));
        Assert.Equal(2, CProfile.Instance.getCurrentWorld());
    }

    [Fact]
    public void GhorosIsFoughtFromTheMenuToItsDefeatAndTheStoryGoesOnInTheForest()
    {
        var (ghoros, rest) = Fight<CEnemyGhoros>("ghoros", 2);
        Assert.Equal(CEnemyGhoros.GHOROS_MAINSTATE.MAINSTATE3, Field(ghoros, "_mainState"));
        Defeated(ghoros, "achievement_kill_ghoros", rest, 2, "Lvl_Forest_01");
        Assert.Equal(CProfile.STATE.UNLOCKED, CProfile.Instance.getLevelState(2, 0, 0));
    }

    [Fact]
    public void OrnakIsFoughtFromTheMenuToItsDefeatAndTheFinalStoryFollows()
    {
        var (ornak, rest) = Fight<CEnemyOrnak>("ornak", 3);
        Defeated(ornak, "achievement_kill_ornak", rest, 3, Globals.FinalStory);
        Assert.Equal(3, CProfile.Instance.getCurrentWorld());
    }

    // Below 80% of its life Sarkon gets angry once (its barrier dies, three bones a volley), below 60% twice (it crawls).
    [Fact]
    public void SarkonGetsAngryAtEightyAndSixtyPercentOfItsLife()
    {
        var sarkon = StartBoss<CEnemySarkon>(1);
        int barrier = UnityEngine.Object.FindObjectsOfType<CEnemySkeletonBarrier>().Length;
        Assert.Equal(21, barrier);
        // This is 10 short of a fifth of its life, so life stays above 80%. With iMaxLife 1000:
        // 190 damage, life 810. The next 20 bring it to 790, below 80%.
        sarkon.CauseDamage(sarkon.iMaxLife / 5 - 10, null);
        Play.Type("wait 1");
        Assert.Equal(0, sarkon.getCurrentAngry());

        sarkon.CauseDamage(20, null);
        Play.Type("wait 1.5");
        Assert.Equal(1, sarkon.getCurrentAngry());
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<CEnemySkeletonBarrier>(), b => b.isAlive());
        // Bones left from earlier volleys are cleared so the count below holds only the new
        // volley.
        foreach (CBulletBone bone in UnityEngine.Object.FindObjectsOfType<CBulletBone>()) bone.deactivateAll();
        sarkon.setState(CEnemySarkon.SARKON_STATE.STATE_RANGE_ATTACK);
        Play.Type("wait 1.2");
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<CBulletBone>().Length);

        // Another fifth: with iMaxLife 1000, life goes from 790 to 590, below 60%.
        sarkon.CauseDamage(sarkon.iMaxLife / 5, null);
        Play.Type("wait 16");
        Assert.Equal(2, sarkon.getCurrentAngry());
        Assert.True(sarkon.getState() == CEnemySarkon.SARKON_STATE.STATE_CRAWL || sarkon.getState() == CEnemySarkon.SARKON_STATE.STATE_CHANGE_HOLE);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    // A hero who walks up to Sarkon once its spawn shield is gone is swiped (melee) and hurt by touching it.
    [Fact]
    public void SarkonHitsTheHeroWhoComesClose()
    {
        var sarkon = StartBoss<CEnemySarkon>(1);
        // Killing every barrier skeleton removes the spawn shield.
        foreach (CEnemySkeletonBarrier b in UnityEngine.Object.FindObjectsOfType<CEnemySkeletonBarrier>()) b.addLife(-999);
        Play.Type("wait 3");
        int life = Hero.getCurrentLife();
        // Puts the hero 2 units in front of Sarkon.
        Hero.transform.position = sarkon.transform.position + sarkon.transform.forward * 2f;
        Play.Type("wait 0.2");
        // Exactly two contact hits of the first anger level's damage within 0.2 seconds. With a
        // damage of 3, life drops by 6.
        Assert.Equal(life - 2 * sarkon.viDamageAngryAttack[0], Hero.getCurrentLife());
        Play.Type("wait 5");
        // After 5 more seconds, at least two contact hits and two melee swipes have landed.
        Assert.True(Hero.getCurrentLife() <= life - 2 * (sarkon.viDamageAngryAttack[0] + sarkon.viDamageMeleeAttack[0]));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    // Ghoros reads each fury's damage into its own list: the fireballs hurt by damageFireBall, the flames by damageFlames;
    // below 70% and 30% of its life it changes phase.
    [Fact]
    public void GhorosFireballsAndPhasesFollowItsLevelData()
    {
        var ghoros = StartBoss<CEnemyGhoros>(2);
        // One value per fury level; index 0 is the first.
        Assert.Equal(new[] { 3, 4, 5 }, ghoros.damageFireBall);
        Assert.Equal(new[] { 4, 5, 6 }, ghoros.damageFlames);
        Play.Type("wait 4.5");
        ghoros.setState(CEnemyGhoros.GHOROS_STATE.STATE_FIREBALLS);
        Play.Type("wait 2.6");
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<CEnemyBullet>(), b => b.Damage == ghoros.damageFireBall[0]);

        // Just over 30% of its life: with iMaxLife 1000, 310 damage leaves 690, below 70%. Integer
        // division truncates.
        ghoros.CauseDamage(ghoros.iMaxLife * 3 / 10 + 10, null);
        Play.Type("wait 0.1");
        Assert.Equal(CEnemyGhoros.GHOROS_MAINSTATE.MAINSTATE2, Field(ghoros, "_mainState"));
        // Another 400 of 1000 leaves 290, below 30%, which starts the third phase with a change of
        // phase.
        ghoros.CauseDamage(ghoros.iMaxLife * 4 / 10, null);
        Play.Type("wait 0.1");
        Assert.Equal(CEnemyGhoros.GHOROS_MAINSTATE.MAINSTATE3, Field(ghoros, "_mainState"));
        Assert.Equal(CEnemyGhoros.GHOROS_STATE.STATE_CHANGEPHASE, Field(ghoros, "_state"));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    // Ghoros killed at one blow in its first phase dies (no change of phase takes over) and ends the level.
    [Fact]
    public void GhorosKilledAtOneBlowDiesAndEndsTheLevel()
    {
        var ghoros = StartBoss<CEnemyGhoros>(2);
        // The whole health at once, while still in the first phase.
        ghoros.CauseDamage(ghoros.Health, null);
        Play.Type("wait 6");
        Assert.Equal(CEnemyGhoros.GHOROS_STATE.STATE_DEATH, Field(ghoros, "_state"));
        Assert.Equal(CLevelManager.STATES.STATE_COMPLETE_LEVEL, Level.getState());
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    // Ornak killed while wandering lost stays dead (its pending end of wandering does not wake it) and ends the level.
    [Fact]
    public void OrnakKilledWhileLostStaysDeadAndEndsTheLevel()
    {
        var ornak = StartBoss<CEnemyOrnak>(3);
        ornak.setState(CEnemyOrnak.ORNAK_STATE.STATE_CLUELESS);
        // Gives the wandering time to start before the kill.
        Play.Type("wait 1");
        ornak.CauseDamage(ornak.Health, null);
        // Taken after the kill. The body must not move while the wandering's pending end runs out.
        Vector3 at = ornak.transform.position;
        Play.Type("wait 6");
        Assert.Equal(CEnemyOrnak.ORNAK_STATE.STATE_DEATH, Field(ornak, "_state"));
        Assert.Equal(at, ornak.transform.position);
        Assert.Equal(CLevelManager.STATES.STATE_COMPLETE_LEVEL, Level.getState());
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
