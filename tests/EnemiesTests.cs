using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static CEnemyManager.ENEMY_TYPE;
using static CItemManager.REWARD_TYPE;

// The enemy kinds the story levels' data bring besides the skeletons, zombies, trolls, goblins, servants and vampire zombies,
// and the coins they drop.
public class EnemiesTests
{
    // Each kind of the level spawns, comes at the hero as its behaviour says (an attack: the big ones' swing or slam, the
    // spiders' and dragons' leap; the flame dragon's flame; a bullet of its own at the hero; the gnomes wander off), then
    // dies from the hero's fire, which turns to the nearest enemy of those kinds once its kind has come at the hero (the
    // hero steps back from it within 4 m: its shots start 2 m out); once every kind has come and none of them is alive, the
    // hero fights the nearest of the level's other enemies the same way, so that it lives to meet the next one (level 1-5:
    // the first fat zombie walks into the hero's spawn shield, the second immolates itself, the third is shot).
    [Theory]
    [InlineData(1, 3, TYPE_SKELETON_ZONE, TYPE_GHOST, TYPE_BIG_BAT, TYPE_ZOMBIE_TWISTER, TYPE_FATROLLINGZOMBIE)]
    [InlineData(1, 4, TYPE_SKELETON_SHOOTER, TYPE_GRAVEKEEPER, TYPE_GHOST_SHOOTER)]
    [InlineData(1, 5, TYPE_FATZOMBIE)]
    [InlineData(2, 3, TYPE_TROLL2, TYPE_JOKER)]
    [InlineData(2, 5, TYPE_BIGTROLL, TYPE_ARMOR)]
    [InlineData(2, 6, TYPE_MINIDRAGON, TYPE_MINIDRAGON_FLAME)]
    [InlineData(2, 7, TYPE_MINIDRAGONSHOOTER, TYPE_MINIDRAGON_SHOOTER_2)]
    [InlineData(3, 3, TYPE_SPIDER, TYPE_MINISPIDER)]
    [InlineData(3, 5, TYPE_GNOME, TYPE_GNOME_WANDERER)]
    public void EachKindComesAtTheHeroAndDiesFromItsFire(int world, int level, params CEnemyManager.ENEMY_TYPE[] kinds)
    {
        StoryTests.StartLevel(world, level);
        Transform hero = CGameManager.instanceHeroManager().getHero(0).transform;
        var acted = new HashSet<CEnemyManager.ENEMY_TYPE>();
        var died = new HashSet<CEnemyManager.ENEMY_TYPE>();
        var born = new Dictionary<CEnemy, Vector3>();
        // Steps of 0.1 s for at most 30 s, so at most 300 rounds; the loop leaves early once every
        // kind has been seen dying.
        for (float t = 0; t < 30 && !kinds.All(died.Contains); t += 0.1f)
        {
            // Looked up again each round, since enemies appear and vanish while the level runs.
            CEnemy[] enemies = Object.FindObjectsOfType<CEnemy>().Where(e => kinds.Contains(e.getType())).ToArray();
            // Only bullets within 3 m of the hero count as fired at it.
            GameObject[] shots = Object.FindObjectsOfType<CBulletBone>().Where(b => Vector3.Distance(b.transform.position, hero.position) < 3).Select(b => b.gameObject).ToArray();
            foreach (CEnemy e in enemies)
            {
                // A dead enemy counts only if its kind has already come at the hero, its health is
                // at or below 0, and the hero is still alive; otherwise it is skipped without
                // being recorded.
                if (!e.isAlive()) { if (acted.Contains(e.getType()) && e.Health <= 0 && hero.GetComponent<CHero>().getCurrentLife() > 0) died.Add(e.getType()); continue; }
                // The first position seen for an enemy stands as its spawn point, and the wanderer
                // check measures from it.
                if (!born.ContainsKey(e)) born[e] = e.transform.position;
                // The attack check relies on ST_ATTACK1 to ST_ATTACK3 being consecutive in the
                // enum. Shots are matched by name: an enemy named "Ghost(Clone)" owns shots whose
                // names start with "GhostBullet".
                if (e.getState() >= CEnemyManager.ENEMY_STATE.ST_ATTACK1 && e.getState() <= CEnemyManager.ENEMY_STATE.ST_ATTACK3
                    || e is CEnemyGenericMiniDragon { bFlameAttack: true } dragon && dragon.flameTriggerDamage.activeSelf
                    || shots.Any(s => s.name.StartsWith(e.name.Replace("(Clone)", "Bullet")))
                    || e is CEnemyWanderer && Vector3.Distance(born[e], e.transform.position) > 3) acted.Add(e.getType());
            }
            // Only kinds that have already acted are fired at, so no kind is killed before it
            // shows its behaviour.
            CEnemy target = enemies.Where(e => e.isAlive() && acted.Contains(e.getType())).OrderBy(e => Vector3.Distance(e.transform.position, hero.position)).FirstOrDefault();
            // every kind has come at the hero and none of them is alive: the hero fights the level's other enemies until the next one comes
            if (!target && kinds.All(acted.Contains))
                target = Alive().Where(e => !kinds.Contains(e.getType())).OrderBy(e => Vector3.Distance(e.transform.position, hero.position)).FirstOrDefault();
            // A zero aim releases the fire stick when there is nothing to shoot.
            Vector3 aim = target ? (target.transform.position - hero.position).normalized : Vector3.zero;
            // Within 4 m the hero walks straight away from the target while still firing at it.
            Vector3 run = target && Vector3.Distance(target.transform.position, hero.position) < 4 ? -aim : Vector3.zero;
            // The hero moves on the ground plane: x feeds the horizontal axes, z the vertical
            // ones, and y is dropped.
            Play.Type($"axis Fire Horizontal {aim.x}", $"axis Fire Vertical {aim.z}", $"axis Move Horizontal {run.x}", $"axis Move Vertical {run.z}", "wait 0.1");
        }

        // Where keeps the order of kinds, so the sequences are equal only when every kind is in
        // the set, and a failure shows which ones are missing.
        Assert.Equal(kinds, kinds.Where(acted.Contains));
        Assert.Equal(kinds, kinds.Where(died.Contains));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    // A gnome that looks for a crystal far from it when none is left goes to a place of the level instead of looking forever.
    [Fact]
    public void AGnomeFindsWhereToGoWhenNoCrystalIsLeft()
    {
        StoryTests.StartLevel(3, 5);
        // Every pickable crystal is taken first, so the search finds none left.
        foreach (Crystal c in CGameManager.instanceItemManager().getCrystals().Where(c => c.isPickable())) c.pickUp();
        // Run on a worker thread so a search that never returns fails the 5 s wait instead of
        // hanging the test run.
        var search = System.Threading.Tasks.Task.Run(() => CGameManager.instanceLevelManager().getNearCrystalPosition(Vector3.zero));
        Assert.True(search.Wait(5000));
    }

    /// <summary>
    /// Inactive objects are left out, as are enemies that are not alive.
    /// </summary>
    static IEnumerable<CEnemy> Alive() => Object.FindObjectsOfType<CEnemy>().Where(e => e.gameObject.activeInHierarchy && e.isAlive());

    // The hero aims at the enemy until it dies.
    static void FireAt(CEnemy e)
    {
        Transform hero = CGameManager.instanceHeroManager().getHero(0).transform;
        // Gives up after 10 s (100 steps), even if the enemy still lives.
        for (float t = 0; t < 10 && e.isAlive(); t += 0.1f)
        {
            Vector3 to = (e.transform.position - hero.position).normalized;
            Play.Type("axis Fire Horizontal " + to.x, "axis Fire Vertical " + to.z, "wait 0.1");
        }
        // Releasing the stick keeps the hero from firing through the following steps.
        Play.Type("axis Fire Horizontal 0", "axis Fire Vertical 0");
    }

    // A killed enemy drops a coin when its draw falls under the data's percentage; the hero picks it.
    [Fact]
    public void KilledEnemiesDropCoinsAtTheDataChanceThatTheHeroPicks()
    {
        StoryTests.StartLevel(1, 1);
        CLevelManager.STRREWARDCONFIG[] rewards = CGameManager.instanceLevelManager().getRewardConf();
        // The level data sets a 30 percent coin chance, and the test checks that value before
        // overriding it.
        Assert.Equal(30f, rewards[(int)TYPE_COIN].fChance);

        // With a 0 chance no draw can drop a coin, so the count must stay at 0.
        rewards[(int)TYPE_COIN].fChance = 0f;
        FireAt(Alive().First());
        // the kill's draw comes with its release; the mission's two other skeletons walk into the hero's spawn shield, which
        // ends the mission (a crystal came on the hero's spot: its crystals are done) and clears any coin: the next mission's
        // enemies have come by 13 s
        Play.Type("wait 13");
        Assert.Equal(0, CProfile.getCoins());

        // every death drops a coin now; the hero walks onto those it does not stand on
        rewards[(int)TYPE_COIN].fChance = 100f;
        FireAt(Alive().First());
        Play.Type("wait 3");
        Transform hero = CGameManager.instanceHeroManager().getHero(0).transform;
        foreach (CReward coin in Object.FindObjectsOfType<CReward>().Where(r => r.gameObject.activeInHierarchy))
        {
            Vector3 to = coin.transform.position - hero.position;
            // Height is dropped so the walk and its wait use ground distance only.
            to.y = 0;
            // The wait is distance over 8: a coin 4 m away gets 0.5 s of walking. The stick is
            // then released, and 0.2 s lets the pickup register.
            Play.Type("axis Move Horizontal " + to.normalized.x, "axis Move Vertical " + to.normalized.z, "wait " + to.magnitude / 8f,
                "axis Move Horizontal 0", "axis Move Vertical 0", "wait 0.2");
        }
        Assert.True(CProfile.getCoins() >= 1);
        // The HUD label must show the same count as the profile.
        Assert.Equal(CProfile.getCoins().ToString(), Object.FindObjectOfType<CHud>().LabelCoinsCount.text);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
