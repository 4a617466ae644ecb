/*
 * Level selection menu backed by CProfile: it shows completion stars for each level at three
 * difficulties, enlarges the current difficulty's stars, locks survival world buttons whose world
 * is closed, and starts story levels or survival worlds. Both starts go through StartMatch, which
 * creates the match on CoreSingleton, stores world and level in the profile and loads the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuLevelSelectionScreen : MenuScreen
{
    [Header("Difficulty Stars (one per level)")]
    public GameObject[] NormalDifficultyStars;
    public GameObject[] NormalDifficultyStarsFrame;
    public GameObject[] HardDifficultyStars;
    public GameObject[] HardDifficultyStarsFrame;
    public GameObject[] NightmareDifficultyStars;
    public GameObject[] NightmareDifficultyStarsFrame;
    public float SelectedStarScale = 1.3f;
    public Text DifficultyLabel;

    [Header("Survival Worlds")]
    public Button[] SurvivalWorldButtons;
    public Text[] SurvivalBlockedText;

    [HideInInspector]
    public Color normalColor;
    [HideInInspector]
    public Color highlightColor;

    private MenuScreenManager MenuScrManager;

    protected override void Awake()
    {
        base.Awake();
        MenuScrManager = ScreenManager as MenuScreenManager;
    }

    // Estrella llena en cada dificultad en la que se ha completado el nivel
    public void SetDifficultyStars()
    {
        CProfile hProfile = CProfile.Instance;

        // The Hard and Nightmare arrays must be at least as long as Normal. With 9 levels per
        // world, i = 10 is world 1, level 1, both counted from 0.
        for (int i = 0; i < NormalDifficultyStars.Length; i++)
        {
            int iWorld = i / CProfile.LEVELS_PER_WORLD;
            int iLevel = i % CProfile.LEVELS_PER_WORLD;

            NormalDifficultyStars[i].SetActive(hProfile.getLevelState(iWorld, iLevel, 0) == CProfile.STATE.COMPLETED);
            HardDifficultyStars[i].SetActive(hProfile.getLevelState(iWorld, iLevel, 1) == CProfile.STATE.COMPLETED);
            NightmareDifficultyStars[i].SetActive(hProfile.getLevelState(iWorld, iLevel, 2) == CProfile.STATE.COMPLETED);
        }
    }

    public void SetDifficultyLabel(CProfile.DIFFICULTY Difficulty)
    {
        // Gives "label: name", where the name key adds the difficulty number from 1 in two digits,
        // so difficulty 0 reads level_selection.difficulty01.
        DifficultyLabel.text = CLocalization.GetText("level_selection.difficulty") + ": "
            + CLocalization.GetText("level_selection.difficulty" + ((int)Difficulty + 1).ToString("D2"));
    }

    public CProfile.DIFFICULTY GetIDifficultyIndex()
    {
        return CProfile.Instance.getDifficulty();
    }

    // Agranda las estrellas de la dificultad actual
    public void ScaleSelectedDifficultyStar(CProfile.DIFFICULTY Difficulty)
    {
        GameObject[][] Stars = { NormalDifficultyStars, NormalDifficultyStarsFrame, HardDifficultyStars, HardDifficultyStarsFrame, NightmareDifficultyStars, NightmareDifficultyStarsFrame };

        for (int s = 0; s < Stars.Length; s++)
        {
            // The arrays come in pairs per difficulty, so s / 2 is 0, 0, 1, 1, 2, 2; with
            // Difficulty 1 only the Hard stars and frames get SelectedStarScale.
            Vector3 vScale = (s / 2 == (int)Difficulty) ? Vector3.one * SelectedStarScale : Vector3.one;

            for (int i = 0; i < Stars[s].Length; i++)
            {
                Stars[s][i].transform.localScale = vScale;
            }
        }
    }

    public void SetSurvivalLockedLevels()
    {
        for (int w = 0; w < SurvivalWorldButtons.Length; w++)
        {
            bool bOpen = IsSurvivalWorldOpen(w + 1);
            Button hButton = SurvivalWorldButtons[w];

            // Button w is world w + 1; a locked button stops answering, and the first Image found
            // from the button downward takes its disabled tint.
            hButton.enabled = bOpen;
            hButton.gameObject.GetComponentInChildren<Image>().color = bOpen ? Color.white : hButton.colors.disabledColor;
            // SurvivalBlockedText may be shorter than the buttons; the extra buttons get no text.
            if (w < SurvivalBlockedText.Length)
                SurvivalBlockedText[w].gameObject.SetActive(!bOpen);
        }

        if (SurvivalWorldButtons.Length > 0)
            SetDefaultSelection(SurvivalWorldButtons[0].gameObject);
    }

    // Un mundo de supervivencia se abre con su primer nivel de la historia
    private bool IsSurvivalWorldOpen(int World)
    {
        CProfile hProfile = CProfile.Instance;
        // World counts from 1 and profile worlds from 0; the world opens once its level 0 at this
        // difficulty is anything but CLOSED.
        return hProfile.getLevelState(World - 1, 0, hProfile.getDifficulty(false)) != CProfile.STATE.CLOSED;
    }

    // Botón de nivel 1..27
    public void PlayLevel(int Index)
    {
        // With 9 levels per world, Index 10 gives world 2, level 1, both counted from 1.
        int iWorld = (Index - 1) / CProfile.LEVELS_PER_WORLD + 1;
        int iLevel = (Index - 1) % CProfile.LEVELS_PER_WORLD + 1;

        // Indexes above the character's maxLevelWorld are ignored.
        if (Index > CProfile.Instance.getCharacter().currentInfo.maxLevelWorld)
            return;
        // Outside arcade mode, the last level of each world is not started from here.
        if (MenuScrManager.Match.GameMode != CGameManager.MODES.MODE_ARCADE && iLevel == CProfile.LEVELS_PER_WORLD)
            return;

        StartMatch(iWorld, iLevel, iLevel);
    }

    // Botón de mundo 1..3: el nivel 1 del perfil, escena 00 del mundo
    public void PlaySurvivalWorld(int World)
    {
        if (!IsSurvivalWorldOpen(World))
            return;

        // The profile gets level 1, while the scene loaded is the world's scene 0.
        StartMatch(World, 1, 0);
    }

    private void StartMatch(int World, int Level, int SceneLevel)
    {
        CGameManager.MODES GameMode = MenuScrManager.Match.GameMode;

        CoreSingleton.CreateMatch(GameMode, MenuScrManager.Match.Players, GetMatchTime(GameMode));

        CProfile.Instance.setCurrentWorld(World);
        CProfile.Instance.setCurrentLevel(Level);

        Loading.LoadLevel(World - 1, SceneLevel);
    }

    // El tiempo de partida de cada modo, el de sus partidas por defecto
    private float GetMatchTime(CGameManager.MODES GameMode)
    {
        // Reads the starting time from a match that CoreSingleton makes for the mode; other modes,
        // MODE_ARCADE among them, get 0.
        switch (GameMode)
        {
            case CGameManager.MODES.MODE_CRYSTAL_ATTACK:
                return CoreSingleton.createCrystalAttackMatch().getInitialTotalTime();
            case CGameManager.MODES.MODE_FLAG_CAPTURE:
                return CoreSingleton.createFlagCaptureMatch().getInitialTotalTime();
            case CGameManager.MODES.MODE_KILL_ENEMIES:
                return CoreSingleton.createKillEnemiesMatch().getInitialTotalTime();
        }
        return 0f;
    }
}
