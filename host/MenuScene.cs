// The menu scene "MenuUI4Android" (each screen with its BaseScreen script, Animator, CanvasGroup and RectTransform; the
// Profile, the EventSystem, the main camera, the Managers and ShopManager the menu scripts find), the loading scene
// "LevelLoading" and the credits scene "GameCredits" (no script of the game runs there: an empty scene).
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Host
{
    /// <summary>
    /// Builds the menu scene, the loading scene and the empty credits scene; Register names a
    /// builder for each and defines the "MenuScreen" Animator rule every screen uses. BuildMenu
    /// first creates the objects the menu scripts look for: the sound manager, shop manager,
    /// profile, event system and camera. It then makes the canvas with its MenuScreenManager and
    /// texts manager, and creates each screen through Screen with its previous screen.
    /// BuildCharacters, BuildLevels and BuildShop then fill the screens' fields and wire each
    /// button to a screen method. UI is the base of every other helper, and Parts fills only the
    /// Text and Image fields still null, so it runs after the fields set by hand.
    /// </summary>
    public static class MenuScene
    {
        // The shop's offers in MenuShopScreen's order (ObjTienda, ButtonTienda, TextTienda...).
        static readonly string[] ShopItems = { "ItemLifeX2", "ItemDamageX2", "ItemCastle", "ItemForest", "ItemAdora", "ItemDryad",
            "ItemWeaponX2", "ItemPowerUpX2", "ItemNoAds", "ItemSteam", "ItemZombie" };

        /// <summary>
        /// Each pair gives a button's name and the mode its GameModeButton sets; BuildMenu makes
        /// one button on the multiplayer screen for each pair, in this order.
        /// </summary>
        static readonly (string name, GameModeButton.MenuGameModes mode)[] MultiplayerModes = {
            ("ButtonSurvivalMP", GameModeButton.MenuGameModes.Survival_MP), ("ButtonDeathmatch", GameModeButton.MenuGameModes.Deathmatch_MP),
            ("ButtonVersus", GameModeButton.MenuGameModes.Versus_MP), ("ButtonCrystalAttack", GameModeButton.MenuGameModes.CrystalAttack_MP),
            ("ButtonCaptureTheFlag", GameModeButton.MenuGameModes.CaptureTheFlag_MP), ("ButtonKillEnemies", GameModeButton.MenuGameModes.KillEnemies_MP) };

        /// <summary>
        /// The controller rule turns the "IsOpen" bool into the state "Open" or "Closed", and
        /// entering a state sets the CanvasGroup alpha to 1 or 0. A screen without a CanvasGroup
        /// would fail there, which is why Screen adds one.
        /// </summary>
        public static void Register()
        {
            // A menu screen's clip: state "Open" while "IsOpen" is set, with the screen's CanvasGroup shown.
            Animator.DefineController("MenuScreen", a => a.GetBool("IsOpen") ? "Open" : "Closed",
                (a, state) => a.GetComponent<CanvasGroup>().alpha = state == "Open" ? 1f : 0f);
            // Scenes are registered by name; the credits scene's builder creates nothing.
            EngineLoop.RegisterScene(Globals.MenuSceneName, BuildMenu);
            EngineLoop.RegisterScene("LevelLoading", BuildLoading);
            EngineLoop.RegisterScene(Globals.CreditsScene, () => { });
        }

        /// <summary>
        /// Every menu object is made here with a RectTransform, so the UI components added later
        /// have one.
        /// </summary>
        internal static GameObject UI(string name, Transform parent)
        {
            var go = new GameObject(name, typeof(RectTransform));
            // SetParent with false keeps the new object's local values rather than its world
            // position; a null parent leaves it at the scene root, as the canvases are.
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        static Text Label(string name, Transform parent) => UI(name, parent).AddComponent<Text>();
        static Image Picture(string name, Transform parent) => UI(name, parent).AddComponent<Image>();
        /// <summary>
        /// Calls make once for each index from 0 to n-1, in order, so the later items can use the
        /// earlier ones; with n of 0 it returns an empty array.
        /// </summary>
        static T[] Many<T>(int n, Func<int, T> make) { var a = new T[n]; for (int i = 0; i < n; i++) a[i] = make(i); return a; }

        // The scene's children behind a script's Text and Image fields left empty: one child named after each field.
        static void Parts(Component c, Transform parent)
        {
            // Only public fields whose type is exactly Text or Image are filled. A field already
            // set is skipped, so the fields assigned by hand before the call keep their objects.
            // Each new child is named after its field, e.g. a null labelInfo gets a child
            // "labelInfo" with a Text.
            foreach (FieldInfo f in c.GetType().GetFields())
                if ((f.FieldType == typeof(Text) || f.FieldType == typeof(Image)) && f.GetValue(c) == null)
                    f.SetValue(c, UI(f.Name, parent).AddComponent(f.FieldType));
        }

        /// <summary>
        /// The Image goes on before the Button. The actions are added as listeners in the order
        /// given; with none, the button does nothing until a caller adds listeners, as ModeButton
        /// does.
        /// </summary>
        static Button Press(string name, Transform parent, params UnityAction[] onClick)
        {
            GameObject go = UI(name, parent);
            go.AddComponent<Image>();
            Button b = go.AddComponent<Button>();
            foreach (UnityAction a in onClick) b.onClick.AddListener(a);
            return b;
        }

        /// <summary>
        /// Each screen gets its Animator with the "MenuScreen" rule and the CanvasGroup that rule
        /// sets. A null previous marks a screen with no screen behind it, as the game mode screen
        /// is.
        /// </summary>
        static T Screen<T>(string name, Transform canvas, MenuScreenManager msm, string title, BaseScreen previous) where T : BaseScreen
        {
            GameObject go = UI(name, canvas);
            go.AddComponent<Animator>().controller = "MenuScreen";
            go.AddComponent<CanvasGroup>();
            T s = go.AddComponent<T>();
            s.ScreenManager = msm;
            s.TitleTextID = title;
            s.PreviousScreen = previous;
            return s;
        }

        static void BuildMenu()
        {
            // The Managers object carries the sound manager and its menu music clip.
            new GameObject("Managers").AddComponent<CSoundManager>().acMenu = AudioClip.Create("MenuMusic", 120f);
            new GameObject("ShopManager").AddComponent<ShopManager>();
            CProfile profile = new GameObject("Profile").AddComponent<CProfile>();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>();
            cam.AddComponent<Antialiasing>();

            Transform canvas = UI("Canvas", null).transform;
            canvas.gameObject.AddComponent<Canvas>();
            MenuScreenManager msm = canvas.gameObject.AddComponent<MenuScreenManager>();
            MainMenuTextsManager texts = canvas.gameObject.AddComponent<MainMenuTextsManager>();
            msm.TextsManager = texts;
            // Seventeen pairs of input sprites, each with an empty button sprite and key sprite.
            msm.InputIconSprites = Many(17, i => new BaseScreenManager.InputSprites { Button = new Sprite(), Key = new Sprite() });
            texts.FrameTitle = Label("FrameTitle", canvas);
            texts.TitleNavText = Label("TitleNavText", canvas);

            // Screens
            var modes = Screen<MenuGameModeSelectionScreen>("GameModeScreen", canvas, msm, "titles.game_mode", null);
            // The previous links form a chain: for example reset leads back to options, and
            // options back to modes.
            var multi = Screen<MenuGameModeSelectionScreen>("MultiplayerModeScreen", canvas, msm, "titles.multiplayer", modes);
            var chars = Screen<MenuCharacterSelectionScreen>("CharacterScreen", canvas, msm, "titles.character", modes);
            var levels = Screen<MenuLevelSelectionScreen>("LevelScreen", canvas, msm, "titles.level", chars);
            var worlds = Screen<MenuLevelSelectionScreen>("WorldScreen", canvas, msm, "titles.survival", chars);
            var options = Screen<MenuOptionsScreen>("OptionsScreen", canvas, msm, "titles.options", modes);
            var reset = Screen<ResetGameScreen>("ResetScreen", canvas, msm, "titles.reset", options);
            var exit = Screen<MenuExitScreen>("ExitScreen", canvas, msm, "titles.exit", modes);
            var shop = Screen<MenuShopScreen>("ShopScreen", canvas, msm, "titles.shop", modes);
            var desc = Screen<ShopDescScreen>("ShopDescScreen", canvas, msm, "titles.shop", shop);
            // The game mode screen is the one current when the menu starts.
            msm.CurrentMenuScreen = modes;

            // Game modes: story and survival, the multiplayer modes on their own screen, and the shop, options and exit
            modes.CharacterScreen = multi.CharacterScreen = chars;
            modes.OptionsScreen = options;
            modes.ExitScreen = exit;
            // One description label, a child of the game mode screen, is shared by both mode
            // screens.
            modes.DescriptionText = multi.DescriptionText = Label("Description", modes.transform);
            modes.SurvivalTitleText = Label("SurvivalTitle", modes.transform);
            // The button is made without listeners, then gets a GameModeButton for the given
            // screen and mode, and its click calls SetGameMode. The two labels it returns are
            // children of the button.
            Text[] ModeButton(MenuGameModeSelectionScreen screen, string name, GameModeButton.MenuGameModes mode)
            {
                Button b = Press(name, screen.transform);
                GameModeButton g = b.gameObject.AddComponent<GameModeButton>();
                g.GameModeScreen = screen;
                g._gameModeType = mode;
                b.onClick.AddListener(g.SetGameMode);
                return new[] { Label("Text", b.transform), Label("TextDark", b.transform) };
            }
            Text[] story = ModeButton(modes, "ButtonStory", GameModeButton.MenuGameModes.Arcade_SP);
            Text[] survival = ModeButton(modes, "ButtonSurvival", GameModeButton.MenuGameModes.Survival_SP);
            // Story's labels become the texts manager's Arcade labels, and survival's its Survival
            // labels.
            texts.ArcadeButton = story[0]; texts.ArcadeButtonDark = story[1];
            texts.SurvivalButton = survival[0]; texts.SurvivalButtonDark = survival[1];
            foreach (var m in MultiplayerModes) ModeButton(multi, m.name, m.mode);
            // This button and the shop button switch screens through the screen manager, not
            // through a screen's own method.
            Press("ButtonMultiplayer", modes.transform, () => msm.ShowMenu(multi));
            Press("ButtonShop", modes.transform, () => msm.ShowMenu(shop));
            Press("ButtonOptions", modes.transform, modes.ShowOptions);
            Press("ButtonExit", modes.transform, modes.ShowExitScreenMessage);
            Press("ButtonBack", multi.transform, multi.GoBack);

            // BuildCharacters needs every screen created above; BuildLevels returns the island
            // scroll manager the character screen keeps.
            BuildCharacters(msm, chars, modes, multi, levels, worlds, desc, texts);
            chars.LevelScrollManager = BuildLevels(levels, texts);
            // The world screen shows no stars: all six star fields share one empty array.
            worlds.NormalDifficultyStars = worlds.NormalDifficultyStarsFrame = worlds.HardDifficultyStars = worlds.HardDifficultyStarsFrame =
                worlds.NightmareDifficultyStars = worlds.NightmareDifficultyStarsFrame = new GameObject[0];
            // Each lambda call gets its own w, so for example index 0 makes "ButtonWorld1", and
            // that button's click plays world 1.
            worlds.SurvivalWorldButtons = Many(3, w => Press("ButtonWorld" + (w + 1), worlds.transform, () => worlds.PlaySurvivalWorld(w + 1)));
            // The locked labels are children of the world buttons made on the line before, so that
            // line must come first; the same array goes to both the screen and the texts manager.
            worlds.SurvivalBlockedText = texts.survivalBlockedText = Many(3, w => Label("Locked", worlds.SurvivalWorldButtons[w].transform));
            Press("ButtonBack", worlds.transform, worlds.GoBack);

            // Options: the music and sound volume frames, credits, the reset screen
            options.OptionsFrames = Many(2, i =>
            {
                // Frame 0 is the music frame and frame 1 the sound frame. Each starts disabled,
                // and its Down and Up buttons change the volume by 0.1.
                GameObject frame = UI(i == 0 ? "MusicFrame" : "SoundFrame", options.transform);
                OptionsFrameVolume f = frame.AddComponent<OptionsFrameVolume>();
                f.Music = i == 0;
                f.enabled = false;
                f.ScreenManager = msm;
                f.FrameHighlight = Picture("Highlight", frame.transform).gameObject;
                f.VolumeBar = Picture("VolumeBar", frame.transform);
                string prefix = i == 0 ? "ButtonMusic" : "ButtonSound";
                f.DefaultSelection = Press(prefix + "Down", frame.transform, () => f.ChangeVolume(-0.1f)).gameObject;
                Press(prefix + "Up", frame.transform, () => f.ChangeVolume(0.1f));
                // The cast makes Many build an OptionsFrameBase array, the type of OptionsFrames.
                return (OptionsFrameBase)f;
            });
            options.GameResetScreen = reset;
            Press("ButtonCredits", options.transform, options.ShowCredits);
            Press("ButtonReset", options.transform, options.ShowResetSettingsScreen);
            Press("ButtonBack", options.transform, options.ExitOptionsMenu);
            // The No button is kept as an object on the reset screen, and Yes resets the game.
            reset.NoButton = Press("ButtonNo", reset.transform, reset.GoBack).gameObject;
            Press("ButtonYes", reset.transform, reset.ResetGame);

            // Exit
            texts.ExitText = Label("ExitText", exit.transform);
            Press("ButtonYes", exit.transform, exit.ExitGame);
            Press("ButtonNo", exit.transform, exit.PushNo);

            // The shop is built last because it needs the description screen, character screen,
            // profile and game mode screen.
            BuildShop(msm, shop, desc, chars, profile, modes, canvas);
        }

        // The single-player frame (CharacterFrameMobile, with its arrows and play button) and the four multiplayer frames.
        static void BuildCharacters(MenuScreenManager msm, MenuCharacterSelectionScreen chars, MenuScreen modes, MenuScreen multi,
            MenuScreen levels, MenuScreen worlds, ShopDescScreen desc, MainMenuTextsManager texts)
        {
            chars.LevelScreen = levels;
            chars.WorldScreen = worlds;
            // The character screen can be entered from either mode screen, so both are listed as
            // previous screens.
            chars.MultiplePreviousScreen = new[] { modes, multi };
            chars.SpriteHeroes = Many(4, i => new Sprite());
            chars.NavBackButton = Press("NavBack", chars.transform).gameObject;
            chars.NavBackButtonImage = chars.NavBackButton.GetComponent<Image>();
            // The back button is made without listeners; its label goes to the texts manager, and
            // its click is added at the end of this method.
            texts.CharacterBackText = Label("Text", chars.NavBackButton.transform);

            Transform t = UI("CharacterFrameMobile", chars.transform).transform;
            CharacterFrameMobile mobile = t.gameObject.AddComponent<CharacterFrameMobile>();
            mobile.ScreenManager = msm;
            mobile.CharacterScreen = chars;
            mobile.laShopDescScreen = desc;
            // The left and right arrows change the character by -1 and +1; only their Images are
            // kept.
            mobile.ImageArrowLeft = Press("ButtonArrowLeft", t, () => mobile.ChangeCharacter(-1)).GetComponent<Image>();
            mobile.ImageArrowRight = Press("ButtonArrowRight", t, () => mobile.ChangeCharacter(1)).GetComponent<Image>();
            Press("ButtonPlay", t, mobile.EnablePlayer);
            Press("ButtonBack", t, mobile.GoToPreviousMenu);
            // This runs after the arrows are set, so only the remaining null Text and Image fields
            // of the frame get children.
            Parts(mobile, t);

            // Four frames, CharacterFrame1 to CharacterFrame4, with PlayerIndex 0 to 3.
            chars.CharacterFrames = Many(4, i =>
            {
                Transform f = UI("CharacterFrame" + (i + 1), chars.transform).transform;
                CharacterFrame frame = f.gameObject.AddComponent<CharacterFrame>();
                frame.PlayerIndex = i;
                frame.ScreenManager = msm;
                frame.CharacterScreen = chars;
                Parts(frame, f);
                frame.Navigation = UI("Navigation", f).gameObject;
                // Two nav items. Each item's object, icon and text are separate children of
                // Navigation; the icon and text are not placed under the item's object.
                frame.NavItems = Many(2, n => new CharacterFrame.NavItem
                {
                    ItemGameobject = UI("NavItem" + n, frame.Navigation.transform).gameObject,
                    ItemImage = Picture("Icon", frame.Navigation.transform),
                    ItemText = Label("Text", frame.Navigation.transform)
                });
                return frame;
            });
            // The character screen's back button calls player 0's frame GoToPreviousMenu.
            chars.NavBackButton.GetComponent<Button>().onClick.AddListener(chars.CharacterFrames[0].GoToPreviousMenu);
        }

        // The 27 islands (9 a world, the 9th the boss) with their labels, locks and difficulty stars.
        static MenuLevelIslandScrollManager BuildLevels(MenuLevelSelectionScreen levels, MainMenuTextsManager texts)
        {
            Transform t = UI("Islands", levels.transform).transform;
            MenuLevelIslandScrollManager scroll = t.gameObject.AddComponent<MenuLevelIslandScrollManager>();
            scroll.levelSelectionScreen = levels;
            scroll.selectedButtonContainer = (RectTransform)UI("SelectedIsland", t).transform;
            scroll.buttonsContainer = (RectTransform)UI("IslandsContainer", t).transform;
            scroll.buttonsMovementReference = (RectTransform)UI("MovementReference", t).transform;
            scroll.screenCenter = (RectTransform)UI("ScreenCenter", t).transform;
            scroll.leftBorder = (RectTransform)UI("LeftBorder", t).transform;
            scroll.rightBorder = (RectTransform)UI("RightBorder", t).transform;
            // The borders sit at -400 and 400, the same range in which the first buttons are laid
            // out below.
            scroll.leftBorder.position = new Vector3(-400f, 0f, 0f);
            scroll.rightBorder.position = new Vector3(400f, 0f, 0f);
            scroll.goArrowLeft = Picture("ArrowLeft", t);
            scroll.goArrowRight = Picture("ArrowRight", t);

            // Each island button first centres the scroll on its level, then plays it. The index i
            // is captured per call: index 0 gives "ButtonLevel01", which plays level 1.
            scroll.buttons = Many(27, i => (RectTransform)Press("ButtonLevel" + (i + 1).ToString("D2"), scroll.buttonsContainer,
                () => scroll.ScrollCenterselectedButton(i + 1), () => levels.PlayLevel(i + 1)).transform);
            // Buttons are spaced 200 apart from -400: button 0 sits at -400, button 4 at 400 and
            // button 26 at 4800.
            for (int i = 0; i < 27; i++) scroll.buttons[i].position = new Vector3(200f * i - 400f, 0f, 0f);
            scroll.LevelLabelNormal = Many(27, i => Label("Label", scroll.buttons[i]));
            scroll.BlockedText = texts.blockedText = Many(27, i => Label("Locked", scroll.buttons[i]));
            scroll.lockSprite = Many(27, i => Picture("Lock", scroll.buttons[i]));
            // Each range holds 9 labels: 0..9 covers indices 0 to 8, which are world 1's levels 1
            // to 9.
            texts.world1Levels = scroll.LevelLabelNormal[0..9];
            texts.world2Levels = scroll.LevelLabelNormal[9..18];
            texts.world3Levels = scroll.LevelLabelNormal[18..27];

            // Each call adds one star child to each of the 27 islands.
            GameObject[] Stars(string name) => Many(27, i => Picture(name, scroll.buttons[i]).gameObject);
            levels.NormalDifficultyStars = Stars("StarNormal");
            levels.NormalDifficultyStarsFrame = Stars("StarNormalFrame");
            levels.HardDifficultyStars = Stars("StarHard");
            levels.HardDifficultyStarsFrame = Stars("StarHardFrame");
            levels.NightmareDifficultyStars = Stars("StarNightmare");
            levels.NightmareDifficultyStarsFrame = Stars("StarNightmareFrame");
            levels.DifficultyLabel = Label("DifficultyLabel", levels.transform);
            // The level screen has no survival world buttons, so it gets empty arrays.
            levels.SurvivalWorldButtons = new Button[0];
            levels.SurvivalBlockedText = new Text[0];
            Press("ButtonBack", levels.transform, levels.GoBack);
            return scroll;
        }

        // The shop's offers, the offer screen (ShopDescScreen) and the in-house offer popup (GeneradorPubli).
        static void BuildShop(MenuScreenManager msm, MenuShopScreen shop, ShopDescScreen desc, MenuCharacterSelectionScreen chars,
            CProfile profile, MenuScreen modes, Transform canvas)
        {
            shop.cprofile = profile;
            // ObjTienda holds the button objects themselves, in ShopItems order.
            shop.ButtonTienda = Many(ShopItems.Length, i => Press(ShopItems[i], shop.transform));
            shop.ObjTienda = Many(ShopItems.Length, i => shop.ButtonTienda[i].gameObject);
            for (int i = 0; i < ShopItems.Length; i++)
            {
                // A copy is taken on each pass, so each button's listener selects its own item.
                GameObject item = shop.ObjTienda[i];
                shop.ButtonTienda[i].onClick.AddListener(() => shop.SeleccionaObjeto(item));
            }
            // the scene lists the heroes' names the other way round: Dryad's at 4, Adora's at 5
            shop.TextTienda = Many(ShopItems.Length, i => Label("Name", shop.ButtonTienda[i == 4 ? 5 : i == 5 ? 4 : i].transform));
            shop.imgCompraObj = Many(ShopItems.Length, i => Picture("BuyImage", shop.ButtonTienda[i].transform));
            // Padlocks go on buttons 2 to 5, which are ItemCastle, ItemForest, ItemAdora and
            // ItemDryad.
            shop.CastlePadlock = Picture("Padlock", shop.ButtonTienda[2].transform);
            shop.ForestPadlock = Picture("Padlock", shop.ButtonTienda[3].transform);
            shop.AdoraPadlock = Picture("Padlock", shop.ButtonTienda[4].transform);
            shop.DryadPadlock = Picture("Padlock", shop.ButtonTienda[5].transform);
            shop.ShopDescScreen = desc;
            // ShopDesc is the description screen's own object.
            shop.ShopDesc = desc.gameObject;
            Press("ButtonBack", shop.transform, shop.GoBack);

            desc.MenuShopScreen = shop;
            desc.CharacterScreen = chars;
            // Parts fills only the description screen's Text and Image fields still null.
            Parts(desc, desc.transform);
            Press("ButtonBuy", desc.transform, desc.ComprarDesc);
            Press("ButtonBack", desc.transform, desc.GoBack);

            // The popup object hangs under the menu canvas and is also given to the screen
            // manager.
            GameObject publi = UI("Publi", canvas);
            msm.publi = publi;
            GeneradorPubli gen = publi.AddComponent<GeneradorPubli>();
            gen.ventana = UI("PubliWindow", publi.transform);
            gen.time = 30f;
            gen._timeMode = true;
            // Of the screens, only the game mode screen is listed for the popup.
            gen.screens = new BaseScreen[] { modes };
            gen.msm = msm;
            gen.shop = shop;
            // The parts are children of the popup window, not of the popup object itself.
            Parts(gen, gen.ventana.transform);
            gen.imageSteam = Picture("ImageSteam", gen.ventana.transform).gameObject;
            Press("ButtonPubliBuy", gen.ventana.transform, gen.comprar);
            // The close button calls setActive with false on the popup script.
            Press("ButtonPubliClose", gen.ventana.transform, () => gen.setActive(false));
        }

        // The loading screen: world and level texts, the island picture, the progress bar and the fade.
        static void BuildLoading()
        {
            // The loading scene has its own canvas, with the Loading script on it.
            Transform canvas = UI("Canvas", null).transform;
            canvas.gameObject.AddComponent<Canvas>();
            Loading loading = canvas.gameObject.AddComponent<Loading>();
            Parts(loading, canvas);
            // labelInfo is expected to be made by Parts above, and it starts hidden.
            loading.labelInfo.gameObject.SetActive(false);
            loading.LogoImage = Picture("Logo", canvas).gameObject;
            loading.frameHeaderGO = UI("FrameHeader", canvas);
            // Three worlds, each with ten empty island sprites.
            loading.IslandSprites = Many(3, w => new Loading.Islands { Sprites = Many(10, l => new Sprite()) });
        }
    }
}
