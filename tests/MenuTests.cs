/*
 * Drives the game as a player would, through Play.Start and Play.Type scripts of host commands:
 * "wait" seconds, "click" a button by object name, "press" an input, and "axis" an input with a
 * value and, where given, a player index. After each step the tests read the menu manager's
 * current screen, UI texts, the match configuration and the profile. Play.Restart with the
 * directory returned by Play.Start starts the game again on the same saved data, which is how the
 * tests check what outlives a restart.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The menus from the logo to a running level, through the host's commands as a player types them.
public class MenuTests
{
    static MenuScreenManager Menu => Object.FindObjectOfType<MenuScreenManager>();
    /// <summary>
    /// Name of the screen object the menu manager shows now; tests compare it with names such as
    /// "LevelScreen".
    /// </summary>
    static string Current => Menu.CurrentMenuScreen.name;
    /// <summary>
    /// Returns the first component of type T whose object has this name; First throws if there is
    /// none.
    /// </summary>
    static T Find<T>(string name) where T : Component => Object.FindObjectsOfType<T>().First(c => c.name == name);
    static MatchConfiguration Match => CoreSingleton.instance.matchConfiguration;
    /// <summary>
    /// One-based: Level(1) reads buttons[0]. A locked level shows as a Button component that is
    /// disabled.
    /// </summary>
    static Button Level(int index) => Object.FindObjectOfType<MenuLevelIslandScrollManager>().buttons[index - 1].GetComponent<Button>();
    /// <summary>
    /// True while the ad window object held in ventana is active.
    /// </summary>
    static bool PubliShown => Object.FindObjectOfType<GeneradorPubli>().ventana.activeSelf;

    [Fact]
    public void StartShowsTheGameModesWithTextsAndMenuMusic()
    {
        Play.Start();
        Play.Type("wait 4");

        Assert.Equal("GameModeScreen", Current);
        Assert.Equal("Choose a game mode", Find<Text>("FrameTitle").text);
        Assert.Equal("Story", ((MainMenuTextsManager)Menu.TextsManager).ArcadeButton.text);
        // Single fails if no audio source or more than one plays the clip named "MenuMusic".
        AudioSource music = Object.FindObjectsOfType<AudioSource>().Single(a => a.clip.name == "MenuMusic");
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal(CProfile.Instance.getMusicVol(), music.volume);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void StoryStartsLevel1OfWorld1WithTheChosenHero()
    {
        Play.Start();
        // One step right on the hero choice before Play; the match's player 0 is then Taur.
        Play.Type("wait 3", "click ButtonStory", "wait 0.5", "click ButtonArrowRight", "click ButtonPlay", "wait 0.5");
        Assert.Equal("LevelScreen", Current);

        Play.Type("click ButtonLevel01", "wait 0.5");

        // Right after the level click only the loading scene is loaded; the level's own scene is
        // checked after two more seconds below.
        Assert.Equal(new[] { "LevelLoading" }, EngineLoop.LoadedScenes);
        Assert.Equal(CGameManager.MODES.MODE_ARCADE, Match.getMode());
        Assert.Equal(1, Match.getNumPlayers());
        Assert.Equal(CHeroManager.HERO_TYPES.TYPE_TAUR, Match.getPlayerConfiguration(0).getType());
        Assert.Equal(1, CProfile.Instance.getCurrentWorld());
        Assert.Equal(1, CProfile.Instance.getCurrentLevel());
        Assert.Equal("Graveyard", Find<Text>("labelWorld").text);
        Assert.Equal("Level 1", Find<Text>("labelLevel").text);
        Assert.Equal(0, EngineLoop.ExceptionCount);

        Play.Type("wait 2");
        Assert.Equal("Lvl_Graveyard_01", EngineLoop.LoadedScenes[0]);
    }

    [Fact]
    public void LockedLevelsAndWorldsDoNotStart()
    {
        Play.Start();
        // Clicking the locked second level leaves the menu on the level screen.
        Play.Type("wait 3", "click ButtonStory", "wait 0.5", "click ButtonPlay", "wait 0.5", "click ButtonLevel02", "wait 0.5");
        Assert.Equal("LevelScreen", Current);
        Assert.False(Level(2).enabled);

        // Survival: only the worlds whose first story level is open; world 1 starts at its scene 00
        Play.Type("click ButtonBack", "wait 0.5", "click ButtonBack", "wait 0.5", "click ButtonSurvival", "wait 0.5", "click ButtonPlay", "wait 0.5");
        Assert.Equal("WorldScreen", Current);
        // A locked world's button keeps the menu on the world screen.
        Play.Type("click ButtonWorld2", "wait 0.5");
        Assert.Equal("WorldScreen", Current);
        Play.Type("click ButtonWorld1", "wait 2");
        Assert.Equal(CGameManager.MODES.MODE_SURVIVAL_SP, Match.getMode());
        Assert.Contains("Lvl_Graveyard_00", EngineLoop.LoadedScenes);
    }

    [Fact]
    public void LockedHeroLeadsToItsOffer()
    {
        Play.Start();
        // Two steps right reach a hero that is not unlocked, so Play opens its shop offer instead
        // of the level screen.
        Play.Type("wait 3", "click ButtonStory", "wait 0.5", "click ButtonArrowRight", "click ButtonArrowRight", "wait 0.1", "click ButtonPlay", "wait 0.5");

        Assert.Equal("ShopDescScreen", Current);
        Assert.Equal("Unlock Adora", Find<ShopDescScreen>("ShopDescScreen").Titulo.text);
        // No player configuration has been stored for the locked hero.
        Assert.Null(Menu.Match.Players[0]);
    }

    [Fact]
    public void LocalMultiplayerJoinsEachPlayersFrameIntoTheMatch()
    {
        Play.Start();
        // Three players join on controllers 0, 1 and 2; players 0 and 1 then submit their frames.
        Play.Type("wait 3", "click ButtonMultiplayer", "wait 0.5", "click ButtonVersus", "wait 0.5",
            "press EnterNewPlayer 0", "wait 0.1", "press EnterNewPlayer 1", "wait 0.1", "press EnterNewPlayer 2", "wait 0.1",
            "press Submit 0", "wait 0.1", "press Submit 1", "wait 0.1");
        // Anara is taken by the first player: the second must choose another hero
        Assert.Equal(CharacterFrame.CharacterFrameStates.Active, Find<CharacterFrame>("CharacterFrame2").State);

        // Each axis value is set back to 0 after a tenth of a second, so each player moves just
        // one step before submitting; player 0's second Submit leads to the level screen.
        Play.Type("axis Horizontal 1 1", "wait 0.1", "axis Horizontal 0 1", "press Submit 1", "wait 0.1",
            "axis Horizontal -1 2", "wait 0.1", "axis Horizontal 0 2", "press Submit 2", "wait 0.1", "press Submit 0", "wait 0.5");

        Assert.Equal("LevelScreen", Current);
        PlayerConfiguration[] players = Menu.Match.Players;
        Assert.Equal(new[] { CHeroManager.HERO_TYPES.TYPE_ANARA, CHeroManager.HERO_TYPES.TYPE_TAUR, CHeroManager.HERO_TYPES.TYPE_DRYAD },
            players.Select(p => p.getType()));
        // In versus the first two players end up on team 0 and the third on team 1.
        Assert.Equal(new[] { 0, 0, 1 }, players.Select(p => p.getTeam()));
        Assert.Equal(new[] { 0, 1, 2 }, players.Select(p => p.getControllerIndex()));
        Assert.False(Level(9).enabled);

        Play.Type("click ButtonLevel01", "wait 0.5");
        Assert.Equal(CGameManager.MODES.MODE_VERSUS, Match.getMode());
        Assert.Equal(3, Match.getNumPlayers());
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void OptionsKeepTheVolumesInTheSavedProfile()
    {
        string dir = Play.Start();
        // The options focus moves one step left before the volume buttons are clicked.
        Play.Type("wait 3", "press OpenOptions", "wait 0.5", "axis Horizontal -1", "wait 0.1", "axis Horizontal 0",
            "click ButtonMusicDown", "click ButtonMusicDown", "click ButtonSoundUp", "click ButtonSoundDown", "wait 0.1");
        Assert.Equal("OptionsScreen", Current);
        // Compared to three decimals because the volume comes from float steps.
        Assert.Equal(0.7f, CProfile.Instance.getMusicVol(), 3);

        // OpenOptions pressed again on the options screen leads to the reset screen; two Cancels
        // go back to the game mode screen.
        Play.Type("press OpenOptions", "wait 0.5");
        Assert.Equal("ResetScreen", Current);
        Play.Type("press Cancel", "wait 0.5", "press Cancel", "wait 0.5");
        Assert.Equal("GameModeScreen", Current);

        Play.Restart(dir);
        Play.Type("wait 3");
        Assert.Equal(0.7f, CProfile.Instance.getMusicVol(), 3);
        Assert.Equal(0.9f, CProfile.Instance.getSoundVol(), 3);
        // After the restart the menu music source takes its volume from the saved profile.
        Assert.Equal(0.7f, Object.FindObjectsOfType<AudioSource>().Single(a => a.clip.name == "MenuMusic").volume, 3);

        Play.Type("click ButtonOptions", "wait 0.5", "press OpenCredits", "wait 0.5");
        Assert.Equal(new[] { Globals.CreditsScene }, EngineLoop.LoadedScenes);
    }

    [Fact]
    public void ResetScreenNoKeepsTheProgressAndYesSavesANewPlayer()
    {
        string dir = Play.Start();
        // Progress is saved before the menus open, so the reset has something to erase or to keep.
        CProfile.Instance.setUnlockedLevel(0, 8, 0);
        CProfileManager.profileManager.SaveProfile();
        Play.Type("wait 3", "click ButtonOptions", "wait 0.5", "click ButtonReset", "wait 0.5", "click ButtonNo", "wait 0.5");
        Assert.Equal("OptionsScreen", Current);
        Assert.Equal(CProfile.STATE.UNLOCKED, CProfile.Instance.getLevelState(0, 8, 0));

        Play.Type("click ButtonReset", "wait 0.5", "click ButtonYes", "wait 0.5");
        Assert.Equal("OptionsScreen", Current);

        // After Yes and a restart, the first level is open and the ninth is locked again.
        Play.Restart(dir);
        Play.Type("wait 3", "click ButtonStory", "wait 0.5", "click ButtonPlay", "wait 0.5");
        Assert.True(Level(1).enabled);
        Assert.False(Level(9).enabled);
        Assert.Equal(0, EngineLoop.ExceptionCount);
    }

    [Fact]
    public void ExitScreenGoesBackOrQuits()
    {
        Play.Start();
        // Cancel on the game mode screen opens the exit screen; a second Cancel goes back without
        // asking to quit.
        Play.Type("wait 3", "press Cancel", "wait 0.5");
        Assert.Equal("ExitScreen", Current);
        Play.Type("press Cancel", "wait 0.5");
        Assert.Equal("GameModeScreen", Current);
        Assert.False(EngineLoop.QuitRequested);

        Play.Type("click ButtonExit", "wait 0.5", "press Submit", "wait 0.5");
        Assert.True(EngineLoop.QuitRequested);
    }

    [Fact]
    public void ShopOffersShowTheirTextsAndOnlyAPaidPurchaseUnlocks()
    {
        Play.Start();
        // After 33 seconds in the menus the ad window is up.
        Play.Type("wait 33");
        Assert.True(PubliShown);

        Play.Type("click ButtonPubliClose", "click ButtonShop", "wait 0.5");
        Assert.Equal("Adora", Find<Button>("ItemAdora").GetComponentInChildren<Text>().text);
        Play.Type("click ItemNoAds", "wait 0.5");
        ShopDescScreen desc = Find<ShopDescScreen>("ShopDescScreen");
        Assert.Equal("No ads", desc.Titulo.text);
        Assert.Equal("Removes the ads.", desc.Descripcion.text);
        // Without a paid answer from the purchase manager, Buy leaves the offer locked and its
        // item still clickable.
        Play.Type("click ButtonBuy", "wait 0.1");
        Assert.False(CProfile.Instance.getUnlockedPubli());
        Assert.True(Find<Button>("ItemNoAds").interactable);

        // With TestAnswerPaid set the purchase goes through; after another 33 seconds back on the
        // game mode screen, no ad window is shown.
        UM_InAppPurchaseManager.TestAnswerPaid = true;
        Play.Type("click ButtonBuy", "wait 0.1", "press Cancel", "wait 0.5", "press Cancel", "wait 33");
        Assert.True(CProfile.Instance.getUnlockedPubli());
        Assert.False(Find<Button>("ItemNoAds").interactable);
        Assert.Equal("GameModeScreen", Current);
        Assert.False(PubliShown);
    }
}
