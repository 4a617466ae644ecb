using Xunit;

// CQuestManager on the level's Managers: a quest is reached at valueBase * level * valueMultiplier and pays
// rewardCoinsBase * level * rewardMultiplier (the scene's table: 100, 1.5, 10, 2).
public class QuestTests
{
    [Fact]
    public void QuestIsRewardedFromItsThreshold()
    {
        Play.Start();
        Play.Type(AchievementsTests.ToStoryLevel);
        CQuestManager quests = CGameManager.instanceQuestManager();
        var kills = CQuestManager.TYPE_QUEST.TYPE_KILLS;
        // At level 2 the threshold is 100 * 2 * 1.5 = 300 kills and the reward 10 * 2 * 2 = 40
        // coins; 299 pays nothing.
        Assert.Equal(300, quests.showReward(kills, 2));
        Assert.False(quests.isRewarded(kills, 2, 299));
        Assert.Equal(0, quests.getReward(kills, 2, 299));
        Assert.True(quests.isRewarded(kills, 2, 300));
        Assert.Equal(40, quests.getReward(kills, 2, 300));
    }
}
