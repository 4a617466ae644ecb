using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// UnityAdsManager in the level scenes: an interstitial at the level's start, unless "no ads" was bought.
public class AdsTests
{
    static string Printed(Action run)
    {
        TextWriter console = Console.Out;
        var text = new StringWriter();
        Console.SetOut(text);
        try { run(); } finally { Console.SetOut(console); }
        return text.ToString();
    }

    [Fact]
    public void NoAdIsReadyAndTheLevelGoesOn()
    {
        Play.Start();
        string printed = Printed(() => Play.Type(AchievementsTests.ToStoryLevel));
        Assert.DoesNotContain("Ad ", printed);
        Assert.Equal(CLevelManager.STATES.STATE_GAME, CGameManager.instanceLevelManager().getState());
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void AdShowsOnlyWhileNoAdsIsNotBought()
    {
        Play.Start();
        Advertisement.TestAdReady = true;
        Assert.Contains("Ad Finished", Printed(() => Play.Type(AchievementsTests.ToStoryLevel)));

        Play.Start();
        Advertisement.TestAdReady = true;
        UM_InAppPurchaseManager.TestAnswerPaid = true;
        Play.Type("wait 3", "click ButtonShop", "wait 0.5", "click ItemNoAds", "wait 0.5", "click ButtonBuy", "wait 0.5",
            "press Cancel", "wait 0.5", "press Cancel", "wait 0.5");
        Assert.True(CProfile.Instance.getUnlockedPubli());
        Assert.DoesNotContain("Ad Finished", Printed(() => Play.Type(AchievementsTests.ToStoryLevel[1..])));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
