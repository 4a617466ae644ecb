/*
 * Builds a LevelConfig in memory, saves it to a .bytes file in a Resources folder next to the test
 * binaries, then loads it by resource path into a fresh LevelConfig and compares the fields. A
 * second test writes small hand-made byte files and checks which refusal LoadConfig reports for
 * each. The constructor creates the folder and Dispose deletes it with all its contents, so each
 * test starts from an empty folder.
 */
using System;
using System.IO;
using Xunit;

// LevelConfig (an editor library class): the binary file it saves is read back through Resources.Load.
public class LevelConfigTests : IDisposable
{
    /// <summary>
    /// The folder sits under "Resources" because LoadConfig takes a path relative to it, with no
    /// extension: "LevelConfigTests/Level" is read from Folder/Level.bytes.
    /// </summary>
    static readonly string Folder = Path.Combine(AppContext.BaseDirectory, "Resources", "LevelConfigTests");

    public LevelConfigTests() { Directory.CreateDirectory(Folder); }
    public void Dispose() { Directory.Delete(Folder, true); }

    [Fact]
    public void SavedConfigLoadsBack()
    {
        var saved = new LevelConfig();
        var skeleton = CEnemyManager.ENEMY_TYPE.TYPE_SKELETON;
        var potion = CItemManager.ITEM_TYPE.TYPE_CONFUSION_POTION;
        // Items and Enemies are arrays sized to each enum's TYPE_MAX and indexed by the enum's
        // integer value, so only the potion and skeleton slots get filled below and every other
        // slot stays null.
        var mission = new LevelConfig.Mission
        {
            PlayerLife = 150, Time = 90f, TargetEnemies = 20,
            Crystals = new[] { new LevelConfig.Mission.Crystal { ID = saved.GetCrystalID(CItemManager.CRYSTAL_TYPE.TYPE_ONLY), MaxCrystals = 8, LifeTime = 6f } },
            Items = new LevelConfig.Mission.Item[(int)CItemManager.ITEM_TYPE.TYPE_MAX],
            Enemies = new LevelConfig.Mission.Enemy[(int)CEnemyManager.ENEMY_TYPE.TYPE_MAX],
            EnableBoss = true,
            LevelBoss = new LevelConfig.Mission.Boss { ID = saved.GetBossID(CEnemyManager.BOSS_TYPE.TYPE_SARKON), BossSarkon = new LevelConfig.Mission.Boss.Sarkon { CrawlTime = 3f } }
        };
        mission.Items[(int)potion] = new LevelConfig.Mission.Item { ID = saved.GetItemID(potion), MaxItems = 2, RespawnInterval = 10f };
        mission.Enemies[(int)skeleton] = new LevelConfig.Mission.Enemy
        {
            ID = saved.GetEnemyID(skeleton), MaxEnemies = 12, Life = 40,
            BGeneric = new LevelConfig.Mission.Enemy.BehaviorGeneric { AttackRadius = 1.5f, MaxMoveSpeed = 4f }
        };
        // SkeletonBarrierLife is indexed without being assigned here, so the Sarkon object has to
        // create that array itself with at least three slots.
        mission.LevelBoss.BossSarkon.SkeletonBarrierLife[2] = 300;
        saved.Rewards = new[] { new LevelConfig.Reward { ID = saved.GetRewardID(CItemManager.REWARD_TYPE.TYPE_COIN), Chances = 0.25f, MaxReward = 5 } };
        saved.Missions = new[] { mission };
        saved.SaveConfig(Path.Combine(Folder, "Level.bytes"));

        var loaded = new LevelConfig();
        // Only Rewards and Missions were set on the saved config; the IDs come from its Get...ID
        // helpers.
        Assert.Equal(LevelConfig.LoadResult.Success, loaded.LoadConfig("LevelConfigTests/Level"));
        Assert.Equal(0.25f, loaded.Rewards[0].Chances);
        LevelConfig.Mission m = loaded.Missions[0];
        Assert.Equal((150, 90f, 20), (m.PlayerLife, m.Time, m.TargetEnemies));
        Assert.Equal((8, 6f), (m.Crystals[0].MaxCrystals, m.Crystals[0].LifeTime));
        Assert.Equal((2, 10f), (m.Items[(int)potion].MaxItems, m.Items[(int)potion].RespawnInterval));
        Assert.Equal((12, 40, 1.5f, 4f), (m.Enemies[(int)skeleton].MaxEnemies, m.Enemies[(int)skeleton].Life,
            m.Enemies[(int)skeleton].BGeneric.AttackRadius, m.Enemies[(int)skeleton].BGeneric.MaxMoveSpeed));
        Assert.Equal((3f, 300), (m.LevelBoss.BossSarkon.CrawlTime, m.LevelBoss.BossSarkon.SkeletonBarrierLife[2]));
    }

    [Fact]
    public void FileWithAnotherHeaderOrAnOlderVersionIsRefused()
    {
        // The two files differ only in their first byte and their fifth byte.
        File.WriteAllBytes(Path.Combine(Folder, "Other.bytes"), new byte[] { (byte)'X', (byte)'C', (byte)'F', (byte)'G', 1, 0, 0, 0 });
        File.WriteAllBytes(Path.Combine(Folder, "Old.bytes"), new byte[] { (byte)'L', (byte)'C', (byte)'F', (byte)'G', 0, 0, 0, 0 });
        Assert.Equal(LevelConfig.LoadResult.NotAValidConfigFile, new LevelConfig().LoadConfig("LevelConfigTests/Other"));
        Assert.Equal(LevelConfig.LoadResult.OlderVersion, new LevelConfig().LoadConfig("LevelConfigTests/Old"));
    }
}
