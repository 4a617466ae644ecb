// What the level scenes hold for achievements, ads and quests, added through LevelScene's hook: the game service
// object AchievementsManager finds by name, the kind flags of the enemy prefabs (kills counted by kind), the
// interstitial ads object, and the quest table of the Managers' CQuestManager.
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static class AchievementsScene
    {
        // CEnemy.Is<Kind> is set on the prefabs whose CEnemyManager field starts with "prefab<Kind>".
        static readonly string[] Kinds = { "Ghost", "Skeleton", "Spider", "Armor", "Troll" };

        public static void Register()
        {
            if (!LevelScene.LevelHooks.Contains(AddToLevel)) LevelScene.LevelHooks.Add(AddToLevel);
        }

        static void AddToLevel(GameObject managers)
        {
            // the game service object lives on across scenes, as the one AchievementsManager keeps
            if (GameObject.Find("UM_GameServiceManager") == null)
                Object.DontDestroyOnLoad(new GameObject("UM_GameServiceManager").AddComponent<UM_GameServiceManager>().gameObject);
            var enemies = managers.GetComponent<CEnemyManager>();
            foreach (FieldInfo f in typeof(CEnemyManager).GetFields())
                foreach (string kind in Kinds)
                    if (f.Name.StartsWith("prefab" + kind) && (f.GetValue(enemies) as GameObject)?.GetComponent<CEnemy>() is CEnemy e)
                        typeof(CEnemy).GetField("Is" + kind).SetValue(e, true);
            new GameObject("UnityAdsManager").AddComponent<UnityAdsManager>();
            // One quest a TYPE_QUEST: reached at valueBase * level * 1.5, paid rewardCoinsBase * level * 2 coins.
            var quests = new CQuestManager.Quest[(int)CQuestManager.TYPE_QUEST.TYPE_MAX];
            for (int i = 0; i < quests.Length; i++)
                quests[i] = new CQuestManager.Quest { type = (CQuestManager.TYPE_QUEST)i, valueBase = 100, valueMultiplier = 1.5f, rewardCoinsBase = 10, rewardMultiplier = 2f };
            managers.GetComponent<CQuestManager>().quests = quests;
        }
    }
}
