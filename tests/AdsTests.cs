/*
 * Checks that the level's interstitial ad runs to "Ad Finished" on the way into story level 1, and
 * that it does not once unlockPubli is called. Printed captures console output by swapping
 * Console.Out and restores it even if the run throws.
 */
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
    public void AdShowsOnlyWhileNoAdsIsNotBought()
    {
        Play.Start();
        Advertisement.TestAdReady = true;
        Assert.Contains("Ad Finished", Printed(() => Play.Type(AchievementsTests.ToStoryLevel)));

        Play.Start();
        Advertisement.TestAdReady = true;
        // Only the logo wait runs before the purchase, so the profile holds it before the menu and
        // the level load; index 1 onwards then finishes the path.
        Play.Type(AchievementsTests.ToStoryLevel[0]);
        CProfile.Instance.unlockPubli();
        Assert.DoesNotContain("Ad Finished", Printed(() => Play.Type(AchievementsTests.ToStoryLevel[1..])));
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }
}
