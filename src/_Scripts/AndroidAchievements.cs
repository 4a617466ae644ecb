/*
 * Provides a single AndroidAchievements component that is created on first access. Instance makes
 * a GameObject named "AndroidAchievements", adds the component and keeps the object across scene
 * loads. The Achievements enum lists the achievement kinds for use inside this class.
 */
using UnityEngine;

public class AndroidAchievements : MonoBehaviour
{
    /// <summary>
    /// Nested without an access modifier, so it is private to this class.
    /// </summary>
    enum Achievements
    {
        ACHIEVEMENT_ENEMIES_KILLED_500,
        ACHIEVEMENT_ENEMIES_KILLED_5000,
        ACHIEVEMENT_ENEMIES_KILLED_30000,
        ACHIEVEMENT_CRYSTALS_PICKED_1000,
        ACHIEVEMENT_CRYSTALS_PICKED_10000,
        ACHIEVEMENT_CRYSTALS_PICKED_50000,
        ACHIEVEMENT_KILL_SARKON,
        ACHIEVEMENT_KILL_GHOROS,
        ACHIEVEMENT_KILL_ORNAK,
        ACHIEVEMENT_COMPLETED_NORMAL_DIFFICULTY,
        ACHIEVEMENT_COMPLETED_HARD_DIFFICULTY,
        ACHIEVEMENT_COMPLETED_EXTREME_DIFFICULTY,
        ACHIEVEMENT_COMPLETED_ALL_DIFFICULTIES,
        ACHIEVEMENT_PLAY_ALL_GAMEMODES,
        ACHIEVEMENT_ENEMIES_KILLED_100000,
        ACHIEVEMENT_CRYSTALS_PICKED_150000,
        ACHIEVEMENT_PLAYED_10_MATCHES,
        ACHIEVEMENT_PLAYED_50_MATCHES,
        ACHIEVEMENT_KILLED_30_GHOSTS,
        ACHIEVEMENT_KILLED_80_SKELETONS,
        ACHIEVEMENT_KILLED_60_SPIDERS,
        ACHIEVEMENT_KILLED_30_ARMORS,
        ACHIEVEMENT_KILLED_70_TROLLS,
        ACHIEVEMENT_USED_ALL_WEAPONS,
        ACHIEVEMENT_REVIVE_50_PARTNERS,
        ACHIEVEMENT_CHARACTERS_LEVEL_30,
        ACHIEVEMENT_CHARACTERS_LEVEL_60,
        ACHIEVEMENT_CHARACTERS_LEVEL_90
    }

    private static AndroidAchievements _Instance;
    /// <summary>
    /// Blocks construction with new from outside the class; Instance gets the component through
    /// AddComponent instead.
    /// </summary>
    private AndroidAchievements()
    {
    }
    public static AndroidAchievements Instance
    {
        get
        {
            // Unity's == null is also true for a destroyed component, so a destroyed instance is
            // created again on the next access.
            if (_Instance == null)
            {
                GameObject go = new GameObject("AndroidAchievements");
                _Instance = go.AddComponent<AndroidAchievements>();
                DontDestroyOnLoad(go);
            }
            return _Instance;
        }
    }

}
