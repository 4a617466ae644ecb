// Stands in for Ultimate Mobile (Stan's Assets): the in-app purchase client answers every purchase as NOT paid
// (only a test may set UM_InAppPurchaseManager.TestAnswerPaid); the game service (UM_GameServiceManager) and
// Leaderboards_UM record achievements and scores in memory for the whole run.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UM_InAppProduct
{
    public string id;
}

public class UM_PurchaseResult
{
    public bool isSuccess;
    public UM_InAppProduct product;
}

public class UM_InAppPurchaseClient
{
    public event Action<UM_PurchaseResult> OnPurchaseFinished;

    // There is no store to reach.
    public void Connect()
    {
    }

    public void Purchase(string productId)
    {
        UM_InAppProduct product = UM_InAppPurchaseManager.InAppProducts.Find(p => p.id == productId);
        UM_PurchaseResult result = new UM_PurchaseResult
        {
            isSuccess = UM_InAppPurchaseManager.TestAnswerPaid,
            product = product ?? new UM_InAppProduct { id = productId }
        };
        if (OnPurchaseFinished != null)
            OnPurchaseFinished(result);
    }
}

public static class UM_InAppPurchaseManager
{
    // Test-only switch: nothing in src/ or host/ sets it.
    public static bool TestAnswerPaid;

    public static readonly List<UM_InAppProduct> InAppProducts = new List<UM_InAppProduct>();

    public static UM_InAppPurchaseClient Client { get; private set; } = new UM_InAppPurchaseClient();

    internal static void Reset()
    {
        TestAnswerPaid = false;
        Client = new UM_InAppPurchaseClient();
    }
}

public class UM_GameServiceManager : MonoBehaviour
{
    private static readonly HashSet<string> unlocked = new HashSet<string>();

    public void UnlockAchievement(string id)
    {
        if (unlocked.Add(id)) Debug.Log("Achievement unlocked: " + id);
    }

    public void ResetAchievements()
    {
        unlocked.Clear();
    }

    public float GetAchievementProgress(string id)
    {
        return unlocked.Contains(id) ? 100f : 0f;
    }

    public void ShowAchievementsUI()
    {
        Debug.Log("Achievements unlocked: " + string.Join(", ", unlocked));
    }

    internal static void Reset()
    {
        unlocked.Clear();
    }
}

public class Leaderboards_UM
{
    private readonly Dictionary<string, int> scores = new Dictionary<string, int>();

    public static Leaderboards_UM Instance { get; private set; } = new Leaderboards_UM();

    public int GetScore(string leaderboardId)
    {
        int score;
        return scores.TryGetValue(leaderboardId, out score) ? score : 0;
    }

    // Keeps the score when it beats the board's best.
    public void CompareScores(string leaderboardId, int score)
    {
        if (score > GetScore(leaderboardId))
            scores[leaderboardId] = score;
    }

    internal static void Reset()
    {
        Instance = new Leaderboards_UM();
    }
}
