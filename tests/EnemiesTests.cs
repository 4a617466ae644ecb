using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static CEnemyManager;

// The enemy kinds of the level data: they spawn, come at the hero or fire at it as their behaviours say, die from the
// hero's fire and drop coins that the hero picks.
public class EnemiesTests
{
    static CHero Hero => CGameManager.instanceHeroManager().getHero(0);

    static IEnumerable<CEnemy> Alive() => Object.FindObjectsOfType<CEnemy>().Where(e => e.gameObject.activeInHierarchy && e.isAlive());

    // The states each kind goes through and the kinds whose bullets fly (the bullets carry their enemy's prefab name).
    static (Dictionary<ENEMY_TYPE, HashSet<ENEMY_STATE>>, HashSet<string>) Watch(float seconds)
    {
        var states = new Dictionary<ENEMY_TYPE, HashSet<ENEMY_STATE>>();
        var shots = new HashSet<string>();
        for (float t = 0; t < seconds; t += 0.1f)
        {
            Play.Type("wait 0.1");
            foreach (CEnemy e in Alive())
            {
                if (!states.ContainsKey(e.getType())) states[e.getType()] = new HashSet<ENEMY_STATE>();
                states[e.getType()].Add(e.getState());
            }
            foreach (CBulletBone b in Object.FindObjectsOfType<CBulletBone>().Where(b => b.gameObject.activeInHierarchy)) shots.Add(b.name);
        }
        return (states, shots);
    }

    // The hero aims at the enemy until it dies (or the time runs out).
    static void FireAt(CEnemy e, float seconds = 10f)
    {
        for (float t = 0; t < seconds && e.isAlive(); t += 0.1f)
        {
            Vector3 to = (e.transform.position - Hero.transform.position).normalized;
            Play.Type("axis Fire Horizontal " + to.x, "axis Fire Vertical " + to.z, "wait 0.1");
        }
        Play.Type("axis Fire Horizontal 0", "axis Fire Vertical 0");
    }

    [Fact]
    public void GraveyardKindsComeAtTheHeroFireAndDieFromItsFire()
    {
        StoryTests.StartLevel(1, 3);
        var (states, shots) = Watch(10f);

        Assert.Contains(ENEMY_STATE.ST_ATTACK1, states[ENEMY_TYPE.TYPE_SKELETON_ZONE]);      // immolates beside the hero
        Assert.True(states[ENEMY_TYPE.TYPE_GHOST].Overlaps(new[] { ENEMY_STATE.ST_ATTACK1, ENEMY_STATE.ST_ATTACK2 }));
        Assert.Contains(ENEMY_STATE.ST_WALK, states[ENEMY_TYPE.TYPE_GHOST]);                  // circles between its dashes
        Assert.Contains("BigBatBullet(Clone)", shots);
        Assert.Contains(ENEMY_STATE.ST_ATTACK1, states[ENEMY_TYPE.TYPE_ZOMBIE_TWISTER]);      // spins firing
        Assert.Contains("ZombieTwisterBullet(Clone)", shots);
        Assert.Contains(ENEMY_STATE.ST_ATTACK1, states[ENEMY_TYPE.TYPE_FATROLLINGZOMBIE]);    // rolls at the hero
        Assert.True(Hero.getCurrentLife() < Hero.getMaxLife());

        // the hero fires at the nearest enemy until one of each kind has fallen to its fire (not to its own immolation)
        var kinds = new HashSet<ENEMY_TYPE> { ENEMY_TYPE.TYPE_SKELETON_ZONE, ENEMY_TYPE.TYPE_GHOST, ENEMY_TYPE.TYPE_BIG_BAT, ENEMY_TYPE.TYPE_ZOMBIE_TWISTER, ENEMY_TYPE.TYPE_FATROLLINGZOMBIE };
        var fallen = new HashSet<ENEMY_TYPE>();
        for (float t = 0; t < 60f && !fallen.IsSupersetOf(kinds); t += 0.1f)
        {
            var alive = Alive().ToList();
            if (alive.Count > 0) FireAt(alive.OrderBy(x => (x.transform.position - Hero.transform.position).sqrMagnitude).First(), 0.1f);
            else Play.Type("wait 0.1");
            foreach (CEnemy e in alive.Where(x => !x.isAlive() && x.Health <= 0)) fallen.Add(e.getType());
        }
        Assert.Superset(kinds, fallen);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    // A killed enemy drops a coin when its draw falls under the data's percentage; the hero picks it.
    [Fact]
    public void KilledEnemiesDropCoinsAtTheDataChanceThatTheHeroPicks()
    {
        StoryTests.StartLevel(1, 1);
        CLevelManager.STRREWARDCONFIG[] rewards = CGameManager.instanceLevelManager().getRewardConf();
        Assert.Equal(30f, rewards[(int)CItemManager.REWARD_TYPE.TYPE_COIN].fChance);

        rewards[(int)CItemManager.REWARD_TYPE.TYPE_COIN].fChance = 0f;
        FireAt(Alive().First());
        Play.Type("wait 3");
        Assert.Equal(0, CProfile.getCoins());

        // the enemy falls beside the hero, which stands on its coin
        rewards[(int)CItemManager.REWARD_TYPE.TYPE_COIN].fChance = 100f;
        FireAt(Alive().First());
        Play.Type("wait 3");
        Assert.InRange(CProfile.getCoins(), 1, 3);   // minValue..maxValue
        Assert.Equal(CProfile.getCoins().ToString(), Object.FindObjectOfType<CHud>().LabelCoinsCount.text);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
