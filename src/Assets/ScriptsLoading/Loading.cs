/*
 * Shows a loading screen and then loads a target scene in the background. A caller uses one of the
 * static LoadLevel overloads. The overload stores the target scene name, an optional message and,
 * for game levels, the world and level in static fields. It then switches to the "LevelLoading"
 * scene right away. The Loading component in that scene reads those statics: Awake prepares the
 * fade overlay and finds the profile, Start fills the labels through SetLevelInfo, fades in and
 * begins the async load, and Update moves the progress bar.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    /// <summary>
    /// Null until Start begins the background load, so Update leaves the bar at zero during the
    /// fade.
    /// </summary>
    private AsyncOperation async;

    public Text                 labelWorld;
    public Text                 labelLevel;
    public Text                 labelInfo;
    public Text                 loadingText;
    public Text                 labelInfoExp;
    public Image                islandImage;
    public Image                progressBar;
    public Image                FadeInImage;
    public GameObject           LogoImage;
    public GameObject           frameHeaderGO;

    /// <summary>
    /// Static so the values survive the switch to the LevelLoading scene, where a new Loading
    /// instance reads them in Start; each LoadLevel call overwrites the fields it sets.
    /// </summary>
    private static string       SceneName;
    private static string       Info;
    private static bool         LoadingGameLevel;
    private static int          World;
    private static int          Level;

    protected CProfile          goProfile;

    /// <summary>
    /// Wrapping the inner array in a serializable struct lets the Unity inspector edit this
    /// two-level table, which it cannot do with a jagged array directly.
    /// </summary>
    [System.Serializable]
    public struct Islands
    {
        public Sprite[]         Sprites;
    }

    /// <summary>
    /// Indexed as IslandSprites[World].Sprites[Level], the same world and level pair used to pick
    /// the scene name.
    /// </summary>
    public Islands[]            IslandSprites;

    void Awake()
    {
        // Activated here and faded out in Start, so the labels are covered while SetLevelInfo
        // fills them.
        FadeInImage.gameObject.SetActive(true);
        progressBar.fillAmount = 0;
        // Needs a root object named Profile with a CProfile component; SetLevelInfo reads the
        // difficulty from it.
        goProfile = GameObject.Find("/Profile").GetComponent<CProfile>();
    }

    IEnumerator Start()
    {
        loadingText.text = CLocalization.GetText("loading.loading");
        // The info label appears only when a non-null message is stored.
        if (Info!=null)
        {
            labelInfo.gameObject.SetActive(true);
            labelInfo.text = Info;
        }
        SetLevelInfo();
        // The wait below matches this 1.5-second fade, so the async load starts only once the
        // overlay is transparent.
        FadeInImage.CrossFadeAlpha(0, 1.5f, false);
        yield return new WaitForSeconds(1.5f);
        // Low priority gives the loading screen more frame time at the cost of a slower load.
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        async = SceneManager.LoadSceneAsync(SceneName);
        yield return async;
    }

    void Update()
    {
        if (async!=null)
        {
            // Unity reports load progress only up to 0.9 until the scene activates, so adding 0.1
            // lets the bar fill; for example, a progress of 0.45 shows 0.55.
            progressBar.fillAmount = async.progress + 0.1f;
        }
    }

    public static void LoadLevel(string LevelToLoad)
    {
        LoadLevel(LevelToLoad, null);
    }

    public static void LoadLevel(string LevelToLoad, string Message)
    {
        // Marks a non-game scene, so SetLevelInfo shows the logo instead of world and level
        // details.
        LoadingGameLevel = false;
        SceneName = LevelToLoad;
        Info = Message;
        SceneManager.LoadScene("LevelLoading");
    }

    public static void LoadLevel(int World, int Level)
    {
        LoadingGameLevel = true;
        // The parameters shadow the static fields, so the type name is needed to assign them.
        Loading.World = World;
        Loading.Level = Level;
        // An index out of range throws here, before any scene switch.
        SceneName = Globals.GameSceneNames[World][Level];
        SceneManager.LoadScene("LevelLoading");
    }

    private void SetLevelInfo()
    {
        if (LoadingGameLevel)
        {
            
            Debug.Log("Dificulty level " + goProfile.getDifficulty(false));
            // World is zero-based, so World 0 looks up the key worlds.world01.
            labelWorld.text = CLocalization.GetText("worlds.world" + (World + 1).ToString("D2"));

            // Survival mode shows only the mode name; the difficulty and experience text is not
            // set.
            if (CoreSingleton.instance.matchConfiguration.getMode() == CGameManager.MODES.MODE_SURVIVAL_SP)
            {
                labelLevel.text = CLocalization.GetText("game_modes.mode02");
            }
            else
            {
                // Difficulty 0 maps to key suffix 01, difficulty 1 maps to 02, and so on.
                labelInfoExp.text = CLocalization.GetText("level_selection.difficulty") + ": " + CLocalization.GetText("level_selection.difficulty" + (goProfile.getDifficulty(false) + 1).ToString("D2"));
                
                // Only difficulties 1 and 2 add an experience line; for example, World 1, Level 3
                // at difficulty 1 appends the exp_hard text followed by 38.
                if (goProfile.getDifficulty(false) == 1)
                {
                    labelInfoExp.text += "\n" + CLocalization.GetText("loading.exp_hard") + ReturnTotalExp(World, Level);
                }
                else if (goProfile.getDifficulty(false) == 2)
                {
                    labelInfoExp.text += "\n" + CLocalization.GetText("loading.exp_nightmare") + ReturnTotalExp(World, Level);
                }

                // Level 9 takes the per-world boss label; other levels show the raw Level number,
                // not Level + 1.
                if (Level == 9)
                {
                    labelLevel.text = CLocalization.GetText("hud.boss_" + (World + 1).ToString("D2"));
                }
                else
                {
                    labelLevel.text = CLocalization.GetText("generic.level") + " " + Level;
                }
            }

            islandImage.gameObject.SetActive(true);
            LogoImage.SetActive(false);
            // Throws if IslandSprites has no entry for this world or level.
            islandImage.sprite = IslandSprites[World].Sprites[Level];
            frameHeaderGO.SetActive(true);

            labelWorld.gameObject.SetActive(true);
            labelLevel.gameObject.SetActive(true);

        }
        else
        {
            // Non-game loads hide level details; the world label stays active but keeps whatever
            // text it already had.
            islandImage.gameObject.SetActive(false);
            LogoImage.SetActive(true);
            frameHeaderGO.SetActive(false);

            labelWorld.gameObject.SetActive(true);
            labelLevel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns a fixed value for each world 0 to 2 and level 1 to 8. Any other level in those
    /// worlds, including 0 and 9, falls through to 30, 60 or 90, and any other world returns 0. For
    /// example, World 2, Level 4 returns 71.
    /// </summary>
    private int ReturnTotalExp(int World, int Level)
    {
        switch(World)
        {
            case 0:
                if (Level == 1)
                {
                    return 1;
                }
                if (Level == 2)
                {
                    return 3;
                }
                if (Level == 3)
                {
                    return 7;
                }
                if (Level == 4)
                {
                    return 10;
                }
                if (Level == 5)
                {
                    return 14;
                }
                if (Level == 6)
                {
                    return 18;
                }
                if (Level == 7)
                {
                    return 22;
                }
                if (Level == 8)
                {
                    return 26;
                }
                return 30;
            case 1:
                if (Level == 1)
                {
                    return 30;
                }
                if (Level == 2)
                {
                    return 34;
                }
                if (Level == 3)
                {
                    return 38;
                }
                if (Level == 4)
                {
                    return 42;
                }
                if (Level == 5)
                {
                    return 46;
                }
                if (Level == 6)
                {
                    return 49;
                }
                if (Level == 7)
                {
                    return 52;
                }
                if (Level == 8)
                {
                    return 56;
                }
                return 60;
            case 2:
                if (Level == 1)
                {
                    return 60;
                }
                if (Level == 2)
                {
                    return 64;
                }
                if (Level == 3)
                {
                    return 67;
                }
                if (Level == 4)
                {
                    return 71;
                }
                if (Level == 5)
                {
                    return 74;
                }
                if (Level == 6)
                {
                    return 78;
                }
                if (Level == 7)
                {
                    return 82;
                }
                if (Level == 8)
                {
                    return 86;
                }
                return 90;
        }
        return 0;
    }
}
