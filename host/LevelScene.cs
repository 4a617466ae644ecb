// The level scenes (every name of Globals.GameSceneNames) and the additive HUD scene "HUDMobile", built as the scenes
// hold them: the Managers object with its managers and prefab tables, Profile, SinglePlayerCamera, Fade, the HUD
// (with the pause, continue and score screens of PauseHUD and the LivesTimer).
// Later jobs add to it through the tables (EnemyScripts, ItemScripts, EnemyClips) and the hooks (LevelHooks, HudHooks).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class LevelScene
    {
        // Run at the end of a level's build, before any Awake, with the Managers object (the world and level are the
        // profile's: CProfile.config.currentWorld/currentLevel). Hooks build with Add/Prefab/Child/Clips below; the
        // serialized fields they leave empty are filled as the other objects' are.
        public static readonly List<Action<GameObject>> LevelHooks = new List<Action<GameObject>>();
        // Run at the end of the HUD's build: (Hud object).
        public static readonly List<Action<GameObject>> HudHooks = new List<Action<GameObject>>();

        // The script on each CEnemyManager prefab field (CEnemyGeneric when not listed).
        public static readonly Dictionary<string, Type> EnemyScripts = new Dictionary<string, Type>
        {
            ["prefabSkeletonZone"] = typeof(CEnemyGenericZone), ["prefabSkeletonZone2"] = typeof(CEnemyGenericZone),
            ["prefabTrollZone"] = typeof(CEnemyGenericZone), ["prefabTrollZone2"] = typeof(CEnemyGenericZone),
            ["prefabVampireZombieZone"] = typeof(CEnemyGenericZone), ["prefabVampireZombieZone2"] = typeof(CEnemyGenericZone),
            ["prefabZombieTwister"] = typeof(CEnemyZoneTwister), ["prefabGoblinTwister"] = typeof(CEnemyZoneTwister),
            ["prefabServantTwister"] = typeof(CEnemyZoneTwister), ["prefabJokerTwister"] = typeof(CEnemyZoneTwister),
            ["prefabGhost"] = typeof(CEnemyGhost), ["prefabFatRollingZombie"] = typeof(CEnemyFatRollingZombie),
            ["prefabBigBat"] = typeof(CEnemyGenericBigBat), ["prefabBigBat2"] = typeof(CEnemyGenericBigBat),
            ["prefabSpider"] = typeof(CEnemyGenericSpider), ["prefabBigTroll"] = typeof(CEnemyGenericBig),
            ["prefabMiniDragon"] = typeof(CEnemyGenericMiniDragon), ["prefabMiniDragonFlame"] = typeof(CEnemyGenericMiniDragon),
            ["prefabGnome"] = typeof(CEnemyFinder), ["prefabGnomeWanderer"] = typeof(CEnemyWanderer),
            // the gravekeeper and the armor fight as the big troll (LevelConfig's Big behaviour); the ghost and mini dragon
            // shooters' bursts are the big bats' (numberOfShots, timeBetweenBullets and bulletAngle are read only there)
            ["prefabGravekeeper"] = typeof(CEnemyGenericBig), ["prefabArmor"] = typeof(CEnemyGenericBig),
            ["prefabGhostShooter"] = typeof(CEnemyGenericBigBat), ["prefabGhostShooter2"] = typeof(CEnemyGenericBigBat),
            ["prefabMiniDragonShooter"] = typeof(CEnemyGenericBigBat), ["prefabMiniDragonShooter2"] = typeof(CEnemyGenericBigBat),
            ["prefabOrnak"] = null, ["prefabGhoros"] = null,
        };
        // The script on each CItemManager prefab field (CItem when not listed).
        public static readonly Dictionary<string, Type> ItemScripts = new Dictionary<string, Type>
        {
            ["prefabFlag"] = typeof(FlagMonoBehaviour), ["prefabCoin"] = typeof(CReward), ["prefabCrystal"] = null,
        };
        // The legacy clips (name, seconds) of the enemy prefabs: their states wait for the clips to end.
        public static readonly List<(string, float)> EnemyClips = new List<(string, float)>
        {
            ("Spawn", 1f), ("Walk", 1f), ("WalkB", 1f), ("Idle", 1f), ("Attack1", 0.8f), ("Attack2", 0.8f),
            ("DeadA", 1f), ("DeadB", 1f), ("DeadC", 1f), ("Dead", 1f), ("Immolation", 1.1f), ("Inmolation", 1.1f), ("Twister", 1f), ("Jump3Spins", 1f),
        };
        static readonly (string, float)[] HeroClips =
        {
            ("Down", 1f), ("Breath", 1f), ("StandbyHit", 0.5f), ("StandbyA", 2f), ("StandbyB", 2f), ("StandbyShooting", 1f),
            ("Running", 1f), ("Sidestep", 1f), ("WalkBack", 1f), ("Victory", 2f), ("ContinueYes", 1f), ("ContinueYesStandby", 1f), ("ContinueNo", 1f),
        };
        static readonly (string, float)[] BatClips = { ("IntroA", 2f), ("IntroB", 2f), ("IntroC", 2f), ("OutroA", 2f), ("OutroB", 2f), ("OutroC", 2f) };
        // Array fields of placeholders filled with this many entries (indexed by hero colour, player, clip...).
        public static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>
        {
            ["mHero"] = 4, ["mFlash"] = 4, ["BootsParticles"] = 2, ["OptionsDelayedVelocity"] = 3, ["ACDamage"] = 3,
            ["heroesHUD"] = 4, ["ReviveCountdownsLabels"] = 4, ["ReviveCountdownsLabelsHud"] = 4, ["SpriteHeart"] = 5,
            ["LifeBarColors"] = 4, ["slot"] = 5, ["sprite"] = 5, ["activeLabel"] = 5, ["barProgress"] = 5, ["ExpBarColors"] = 4, ["mItemMats"] = 2, ["ShieldColors"] = 4, ["EffectsColors"] = 4, ["Colors"] = 4, ["mSkinMaterials"] = 1,
        };

        // The components a GameObject field's placeholder carries when the scripts reach them (HUD banners: label + tweens).
        public static readonly Dictionary<string, Type[]> Carry = new Dictionary<string, Type[]>
        {
            ["goWeapon"] = new[] { typeof(MeshRenderer) }, ["goFlash"] = new[] { typeof(MeshRenderer) }, ["Shield"] = new[] { typeof(MeshRenderer) },
            ["fireEffect"] = new[] { typeof(ParticleSystem) }, ["lightningEffect"] = new[] { typeof(ParticleSystem) },
            ["goDeathParticles"] = new[] { typeof(ParticleSystem), typeof(DeathParticles) },
            ["AuraGameobject"] = new[] { typeof(MeshRenderer), typeof(MeshFilter), typeof(SetMeshVertexColors) },
            ["LifeBar"] = new[] { typeof(LifeBarManager) }, ["CountDown"] = new[] { typeof(CountdownManager) },
            ["expNumberGo"] = new[] { typeof(ExpNumberLog) },
        };
        // Optional references the scene leaves empty (the scripts test them for null).
        public static readonly HashSet<string> Empty = new HashSet<string> { "ExtraEffect" };
        // The seconds of each power-up item's effect (the HUD's timers count 15 s, 20 s for the options and the dragon);
        // the runes and the flute take it as their number of strikes.
        static readonly Dictionary<string, float> ItemDurations = new Dictionary<string, float>
        {
            ["GrowUp"] = 15f, ["GrowDown"] = 15f, ["Speed"] = 15f, ["BulletTime"] = 15f, ["Option1"] = 20f, ["Demon"] = 20f,
            ["Option2"] = 20f, ["Option3"] = 20f, ["SacredDragon"] = 20f, ["RuneFire"] = 1f, ["RuneIce"] = 1f, ["Flute"] = 1f,
        };
        /// <summary>
        /// What a deep script's GameObject fields carry when Carry names nothing for them.
        /// </summary>
        static readonly Type[] HudCarry = { typeof(UILabel), typeof(TweenPosition), typeof(TweenRotation) };

        /// <summary>
        /// Fill and Make compare against this assembly to tell game scripts from engine types.
        /// </summary>
        static readonly Assembly Game = typeof(CHero).Assembly;
        static readonly HashSet<GameObject> prefabs = new HashSet<GameObject>();
        static readonly List<(Component, bool)> made = new List<(Component, bool)>();

        public static void Register()
        {
            // Every scene name of every world uses the same builder.
            foreach (string[] world in Globals.GameSceneNames)
                foreach (string name in world) EngineLoop.RegisterScene(name, BuildLevel);
            // The level scene already holds the HUD's objects when its scripts look for them (CLevelManager.Awake
            // finds "Fade"/"Hud" right after asking for the additive load, which lands a frame later).
            EngineLoop.RegisterScene(Globals.HudSceneName, () => { if (GameObject.Find("Hud") == null) BuildHud(); });
        }

        static void BuildLevel()
        {
            // The set is per level build, so only this level's prefabs route their children
            // through CreatePrefab.
            prefabs.Clear();
            // An existing root Profile is reused across level loads; one is created only when
            // absent.
            if (GameObject.Find("/Profile") == null) new GameObject("Profile").AddComponent<CProfile>();
            var cam = new GameObject("SinglePlayerCamera") { tag = "MainCamera" };
            cam.AddComponent<Camera>();
            Add<BackgroundRTProvider>(cam);
            // the heroes' play area: the viewport corners the scene's camera sets
            CSinglePlayerCamera area = Add<CSinglePlayerCamera>(cam);
            // The corners are 5% in from each edge of the viewport.
            area.BoundsTopLeft = new Vector2(0.05f, 0.95f);
            area.BoundsTopRight = new Vector2(0.95f, 0.95f);
            area.BoundsBottomLeft = new Vector2(0.05f, 0.05f);
            area.BoundsBottomRight = new Vector2(0.95f, 0.05f);
            Add<Fade>(new GameObject("Fade"));
            BuildHud();

            var m = new GameObject("Managers");
            Add<BarrierRenderer>(Child(m.transform, "BarrierRenderer"));
            Add<CGameManager>(m).vgoLevelManager = new[] { Prefab<CHistoryLevelManager>("HistoryLevelManager"), Prefab<CSurvivalSPLevelManager>("SurvivalSPLevelManager") };
            var map = Add<CollisionMapManager>(m);
            map.PlayableArea = new Vector3(40, 2, 40);
            var zones = Add<CSpawnZone>(m);
            SetPrivate(zones, "EnemySpawnZones", new object[] { Zone(zones, "EnemySpawnZones", Vector3.zero, 18f) });
            Add<CSoundManager>(m);
            Add<CEventManager>(m);
            Add<CInputManager>(m).StickVisible = Prefab<TouchController>("StickVisible");
            BuildWeapons(Add<CWeaponManager>(m));
            var items = Add<CItemManager>(m);
            PrefabFields(items, ItemScripts, typeof(CItem), Model);
            BuildHeroes(Add<CHeroManager>(m));
            PrefabFields(Add<CEnemyManager>(m), EnemyScripts, typeof(CEnemyGeneric), Enemy);
            Add<CQuestManager>(m);
            var power = Add<CPowerUpManager>(m);
            foreach (string side in new[] { "_Left", "_Right" })
                for (int i = 1; i <= 3; i++)
                    typeof(CPowerUpManager).GetField("weaponOption" + i + side).SetValue(power, Weapon(Child(m.transform, "weaponOption" + i + side),
                        i == 1 ? CBullet.BULLET_TYPE.TYPE_OPTION1 : i == 2 ? CBullet.BULLET_TYPE.TYPE_OPTION2 : side == "_Left" ? CBullet.BULLET_TYPE.TYPE_OPTION3 : CBullet.BULLET_TYPE.TYPE_OPTION3B));
            // The option drones (their "Ball" particles) and the sacred dragon the power-up items bring.
            foreach (FieldInfo f in new[] { "option1", "option2", "option3" }.Select(typeof(CPowerUpManager).GetField))
            {
                // These prefabs carry no game script and are not in the prefab set, so Ball is
                // made as an ordinary child.
                var drone = EngineLoop.CreatePrefab(f.Name);
                Child(drone.transform, "Ball").AddComponent<ParticleSystem>();
                f.SetValue(power, drone);
            }
            Clips(power.sacredDragon = Prefab<CSacredDragon>("SacredDragon"), new[] { ("Spawn", 1f), ("Walk", 1f), ("Attack1", 0.8f) });
            power.sacredDragon.AddComponent<Rigidbody>();
            var dragon = power.sacredDragon.GetComponent<CSacredDragon>();
            // each charge carries it 5 units past its target, out of its charge distance, so it chases and charges again
            dragon.sacredDamage = 50; dragon.startChargeDistance = 3f; dragon.distanceJump = 8f; dragon.chargeTime = 0.5f;
            // Hooks see every manager set up before the final FillAll, so what they leave empty is
            // filled with the rest.
            foreach (var hook in LevelHooks) hook(m);
            FillAll();
        }

        // The HUD scene's objects: Hud (CHud and its widgets) and PauseHUD (pause, continue and score screens).
        static void BuildHud()
        {
            var hud = new GameObject("Hud");
            var chud = Add<CHud>(hud, true);
            // In a level build Fade is created just before BuildHud; a HUD built on its own
            // without one leaves FadeGO null.
            chud.FadeGO = GameObject.Find("Fade")?.GetComponent<Fade>();
            chud.panelMainMenu = Add<MainPanelManagerHud>(Child(hud.transform, "panelMainMenu"), true).gameObject;
            // Only one EventSystem is created, whatever the number of builds.
            if (EventSystem.current == null) new GameObject("EventSystem").AddComponent<EventSystem>();
            new GameObject("LivesTimer").AddComponent<LivesTimer>();
            BuildPauseHud();
            FillAll();
            // Set after the first FillAll, which never overwrites numbers; the lines below need
            // LabelTime, GUICamera and LabelBulletTime, which that FillAll creates because CHud
            // was added deep.
            chud._fBlinkFreq = 0.25f; chud._fTimeGo = 1f;
            Child(chud.LabelTime.transform, "ClockSprite").AddComponent<UISprite>();
            chud.GUICamera.gameObject.AddComponent<UICamera>();
            chud.LabelBulletTime.gameObject.AddComponent<TweenPosition>();
            // Each power-up slot holds its icon, timer label and bar (hidden with the slot).
            foreach (HeroHUD h in chud.heroesHUD)
                for (int i = 0; i < 5; i++)
                    foreach (Component c in new Component[] { h.ActivePowerUpsHud.sprite[i], h.ActivePowerUpsHud.activeLabel[i], h.ActivePowerUpsHud.barProgress[i] })
                        c.transform.SetParent(h.ActivePowerUpsHud.slot[i].transform, false);
            // The hooks run between the two FillAll calls, so fields they add and leave empty are
            // still filled.
            foreach (var hook in HudHooks) hook(hud);
            FillAll();
        }

        // PauseHUD, the HUD scene's canvas of menus over the game's picture (Background): the pause screen (resume, restart,
        // exit and its yes/no screen), the continue screen (countdown, yes/no; the winner panel) and the survival score screen.
        static void BuildPauseHud()
        {
            var pause = UI("PauseHUD", null);
            var canvas = pause.AddComponent<Canvas>();
            var bg = UI("Background", pause.transform).AddComponent<RawImage>();
            // Must come before the Screen calls, which read PauseScreenManager from this object.
            var psm = Add<PauseScreenManager>(pause);
            psm.PauseCanvas = canvas;
            psm.BGImage = bg;
            var main = psm.MainScreen = Screen<PauseScreen>(pause, "PauseScreen");
            var exit = Screen<PauseExitScreen>(pause, "ExitScreen");
            main.DefaultSelection = Press("ButtonResume", main, psm.DisablePause, "Resume");
            Press("ButtonRestart", main, psm.Restart, "Restart");
            Press("ButtonExit", main, () => { exit.SetExitScreen(); psm.ShowMenu(exit); }, "Exit");
            Press("ButtonYes", exit, exit.Exit, "Exit to the menu");
            exit.NoButton = Press("ButtonNo", exit, exit.GoBack, "Back");

            var cont = Add<ContinueScreenManager>(pause);
            var cs = Screen<ContinueScreen>(pause, "ContinueScreen");
            (cont.contCanvas, cont.pauseBackImage, cont.continueScreenGO) = (canvas, bg.gameObject, cs.gameObject);
            cs.ContinueGameobject = Texts(cs, UI("ContinuePanel", cs.transform), "timeSpriteColor", "timeSpriteGray", "goTitleSpriteContinue", "goTitleSpriteGameover");
            Press("ButtonYes", cs.ContinueGameobject, cs.ContinueYes, "Yes");
            Press("ButtonNo", cs.ContinueGameobject, cs.ContinueNo, "No");
            (cs.goTitleSpriteContinue.text, cs.goTitleSpriteGameover.text, cs.timeSpriteGray.text) = ("Continue?", "Game over", "0");
            cs.WinnerGameobject = Texts(cs, UI("WinnerPanel", cs.transform), "LabelWinner");

            var score = Add<ScoreScreenManager>(pause);
            (score.scoreCanvas, score.pauseBackImage, score.pauseScreenManager) = (canvas, bg.gameObject, psm);
            score.scoreScreen = Screen<ScoreScreen>(pause, "ScoreScreenOld");
            var sm = score.scoreScreenMobile = Screen<ScoreScreenMobile>(pause, "ScoreScreen");
            sm.restartButton = Press("ButtonRetry", sm, sm.Retry, "Retry");
            sm.exitButton = Press("ButtonExit", sm, sm.Exit, "Exit");
            sm.ExitScreen = exit;
            // "" puts the Text on the panel itself, which then gets its Animator.
            sm.newRecordLeftGO = Texts(sm, UI("NewRecordLeft", sm.transform), "").AddComponent<Animator>().gameObject;
            sm.newRecordRightGO = Texts(sm, UI("NewRecordRight", sm.transform), "").AddComponent<Animator>().gameObject;
        }

        static GameObject UI(string name, Transform parent) => MenuScene.UI(name, parent);

        // A screen of the pause HUD: a RectTransform object with its CanvasGroup and Animator (the menu screens' clip).
        static T Screen<T>(GameObject pause, string name) where T : Component
        {
            var g = UI(name, pause.transform);
            g.AddComponent<CanvasGroup>();
            g.AddComponent<Animator>().controller = "MenuScreen";
            T s = Add<T>(g);
            // BaseScreen screens take the pause object's PauseScreenManager as their manager.
            if (s is BaseScreen b) b.ScreenManager = pause.GetComponent<PauseScreenManager>();
            return s;
        }

        static GameObject Press(string name, Component screen, UnityEngine.Events.UnityAction onClick, string caption) => Press(name, screen.gameObject, onClick, caption);

        // A button with its caption, its onClick wired as the scene wires it.
        static GameObject Press(string name, GameObject parent, UnityEngine.Events.UnityAction onClick, string caption)
        {
            var go = UI(name, parent.transform);
            go.AddComponent<Image>();
            go.AddComponent<Button>().onClick.AddListener(onClick);
            UI("Text", go.transform).AddComponent<Text>().text = caption;
            return go;
        }

        // A panel holding the screen's Text fields of these names (a Text on the panel itself for "").
        static GameObject Texts(Component screen, GameObject panel, params string[] fields)
        {
            foreach (string f in fields)
            {
                // An empty name adds the Text to the panel and sets no field; any other name must
                // be a public field of the screen's type.
                var t = (f == "" ? panel : UI(f, panel.transform)).AddComponent<Text>();
                if (f != "") screen.GetType().GetField(f).SetValue(screen, t);
            }
            return panel;
        }

        // 27 weapons (one per bullet type SHOOT0..TREE) with their bullets, 3 shields, the bomb blast, 3 triggers.
        static void BuildWeapons(CWeaponManager w)
        {
            w.goWeapons = new GameObject[27];
            // Slots 0..25 take bullet types 0..25 and slot 26 takes type 27, so type 26 gets no
            // weapon here.
            for (int i = 0; i < 27; i++) w.goWeapons[i] = Weapon(Prefab<CWeapon>("Weapon" + i), (CBullet.BULLET_TYPE)(i < 26 ? i : 27)).gameObject;
            w.goShields = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // Shield i takes SHIELD_TYPE i, for 0..2.
                var shield = (w.goShields[i] = Prefab<CShield>("Shield" + i)).GetComponent<CShield>();
                shield.type = (CShield.SHIELD_TYPE)i;
                shield.fDuration = 10f;
                // an enemy touching the shield dies
                var touch = shield.gameObject.AddComponent<SphereCollider>();
                (touch.isTrigger, touch.radius) = (true, 1.5f);
            }
            w.goBlasts = new[] { Prefab<CBlast>("BlastBomb") };
            w.goBlasts[0].AddComponent<SphereCollider>().isTrigger = true;
            // The freezer, flamethrower and lightning wave: a trigger reaching 6 units ahead of the weapon (on while it fires),
            // and on its particles the same reach giving the status effect of its kind.
            w.goTriggers = new GameObject[3];
            var effects = new[] { CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FREEZE, CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_FLAMETHROWER, CStatusEfectManager.STATUS_EFFECT.STATUS_EFFECT_LIGHTNINGWAVE };
            for (int i = 0; i < 3; i++)
            {
                var trigger = (w.goTriggers[i] = Prefab<CTrigger>("Trigger" + i)).GetComponent<CTrigger>();
                // Trigger i takes TRIGGER_TYPE i and, below, effects[i], so the two orders must
                // stay matched.
                trigger.type = (CTrigger.TRIGGER_TYPE)i;
                trigger.TriggerParticles = Child(trigger.transform, "TriggerParticles").AddComponent<ParticleSystem>();
                foreach (GameObject g in new[] { trigger.gameObject, trigger.TriggerParticles.gameObject })
                {
                    var reach = g.AddComponent<BoxCollider>();
                    (reach.isTrigger, reach.size, reach.center) = (true, new Vector3(2f, 2f, 6f), new Vector3(0f, 0f, 3f));
                }
                // The trigger object's collider is the first added in the loop above, so this
                // picks it and not the particles' one.
                trigger.TriggerCollider = trigger.GetComponent<BoxCollider>();
                trigger.TriggerCollider.enabled = false;
                trigger.partDetection = Add<CParticleCollisionDetection>(trigger.TriggerParticles.gameObject);
                trigger.partDetection.statusEffect = effects[i];
            }
        }

        // A weapon with its bullet prefab (and bullet B for the two that fire a pair): 10 damage and 1 more a level (the
        // hero's or the weapon's), 5 shots a second, bullets at 30 units/s for 1.5 s; 20 s of use, 10 s for the bomb, meat,
        // energy ball and dynamites (the HUD's count).
        static CWeapon Weapon(GameObject go, CBullet.BULLET_TYPE type)
        {
            // A bullet: a trigger that hits what it flies into, 10 damage (the blast weapons take theirs from it), a body (the
            // meat's heavy enough that the throw's impulse of 150 lands it 5 units away, within its range).
            GameObject Bullet(CBullet.BULLET_TYPE t)
            {
                var b = Prefab<CBullet>("Bullet" + t);
                (b.GetComponent<CBullet>().type, b.GetComponent<CBullet>()._iDamage) = (t, 10);
                b.AddComponent<Rigidbody>().mass = t == CBullet.BULLET_TYPE.TYPE_MEAT ? 30f : 1f;
                b.AddComponent<SphereCollider>().isTrigger = true;
                return b;
            }
            // The weapon prefabs already hold a CWeapon; the option weapons' children get one
            // here.
            var c = go.GetComponent<CWeapon>() ?? Add<CWeapon>(go);
            c.goBullet = Bullet(type);
            if (type == CBullet.BULLET_TYPE.TYPE_SHOOT16 || type == CBullet.BULLET_TYPE.TYPE_SHOOT18)
                c.goBullet_B = Bullet(type == CBullet.BULLET_TYPE.TYPE_SHOOT16 ? CBullet.BULLET_TYPE.TYPE_SHOOT16B : CBullet.BULLET_TYPE.TYPE_SHOOT18B);
            c.iDamage = 10; c.damagePlusLevel = 1; c.fBetweenShootTime = 0.2f; c.fRage = 30f; c.fBulletDuration = 1.5f; c.fBulletSpeed = 30f; c.fBetweenDamageTime = 0.2f;
            // Depends on the enum's order: every type from BOMB to DYNAMITE2 inclusive gets 10 s,
            // so reordering BULLET_TYPE changes which do.
            c.fDuration = type >= CBullet.BULLET_TYPE.TYPE_BOMB && type <= CBullet.BULLET_TYPE.TYPE_DYNAMITE2 ? 10f : 20f;
            return c;
        }

        static void BuildHeroes(CHeroManager h)
        {
            h.goHeroPrefabs = new GameObject[4];
            h.goBatPrefabs = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                var hero = Prefab<CHero>("Hero" + (CHeroManager.HERO_TYPES)i);
                hero.tag = "hero";
                hero.AddComponent<NavMeshAgent>();
                hero.AddComponent<Rigidbody>();
                hero.AddComponent<CapsuleCollider>();
                Clips(hero, HeroClips);
                var c = hero.GetComponent<CHero>();
                c.Option2Parent = Add<OptionsDelayedMovement>(Child(hero.transform, "Option2Parent"));
                c.Option3Parent = Add<OptionsDelayedMovement>(Child(hero.transform, "Option3Parent"));
                Clips(Child(hero.transform, "AuraAnimation"), new[] { ("A_AuraCharacter", 1f) });
                // The AuraAnimation child was made on the line above.
                c.AuraAnimation = hero.transform.Find("AuraAnimation").GetComponent<Animation>();
                c.fNormalSpeed = 8f; c.fDrunkSpeed = 6f; c.fFastSpeed = 12f; c.fBigSpeed = 6f; c.fSmallSpeed = 10f;
                h.goHeroPrefabs[i] = hero;
                Clips(h.goBatPrefabs[i] = EngineLoop.CreatePrefab("Bat" + i), BatClips);
            }
            SetPrivate(h, "HeroSpawnZones", new object[] { Zone(h, "HeroSpawnZones", Vector3.zero, 0f) });
        }

        // Items and rewards show their model through child 0's Renderer; a hero touching their trigger picks them.
        // The flag plays its sounds through its own AudioSource.
        static GameObject Model(GameObject p)
        {
            // Keyed by the prefab name without "prefab", e.g. prefabSpeed gives Speed at 15 s;
            // only prefabs whose script is a CItem take a duration.
            if (p.GetComponent<CItem>() is CItem item && ItemDurations.TryGetValue(p.name, out float seconds)) item.effectDuration = seconds;
            if (p.GetComponent<FlagMonoBehaviour>() != null) p.AddComponent<AudioSource>();
            Child(p.transform, "Model").AddComponent<MeshRenderer>();
            var trigger = p.AddComponent<SphereCollider>();
            trigger.isTrigger = true;
            trigger.radius = 1f;
            return p;
        }

        static GameObject Enemy(GameObject e)
        {
            // Spiders and mini dragons charge: still for 0.5 s, then a 6 m hop 1 m high in 0.5 s that hits within 2 m (+2); their
            // trigger counts the decorations in the way. The flame dragon burns the heroes in the trigger before its mouth.
            // The big ones' third attack.
            foreach (CEnemy charger in new CEnemy[] { e.GetComponent<CEnemyGenericSpider>(), e.GetComponent<CEnemyGenericMiniDragon>() })
                if (charger != null)
                    foreach (var (f, v) in new (string, object)[] { ("timeFirstStop", 0.5f), ("chargeTime", 0.5f), ("distanceJump", 6f), ("hopHeight", 1f),
                        ("AttackRadius", 2f), ("decoTrigger", Add<CSpiderDecoTrigger>(Child(e.transform, "DecoTrigger"))) })
                        charger.GetType().GetField(f).SetValue(charger, v);
            // Only the prefab from prefabMiniDragonFlame gets the flame attack, by its name.
            if (e.GetComponent<CEnemyGenericMiniDragon>() is CEnemyGenericMiniDragon flame && e.name == "MiniDragonFlame")
            {
                flame.bFlameAttack = true;
                flame.flameTriggerDamage = Add<FlameTriggerDamage>(Child(e.transform, "FlameTrigger")).gameObject;
                flame.flameTriggerDamage.transform.localPosition = new Vector3(0, 0, 2f);
                var burn = flame.flameTriggerDamage.AddComponent<SphereCollider>();
                (burn.isTrigger, burn.radius) = (true, 2f);
            }
            // Added before EnemyClips; Clips reuses the Animation component already on the object.
            if (e.GetComponent<CEnemyGenericBig>() != null) Clips(e, new[] { ("Attack3", 0.8f) });
            e.AddComponent<NavMeshAgent>().stoppingDistance = 1.5f;
            e.AddComponent<Rigidbody>();
            e.AddComponent<CapsuleCollider>();
            e.AddComponent<AudioSource>();
            Clips(e, EnemyClips);
            // the AI runs within fIADistance of its target; shooters fire pooled copies of _goBullet at _fBulletSpeed
            CEnemy c = e.GetComponent<CEnemy>();
            // Only scripts declaring a public fIADistance get it; the others are skipped.
            c.GetType().GetField("fIADistance")?.SetValue(c, 150f);
            if (c.GetType().GetField("_goBullet") is FieldInfo bullet)
            {
                // Uses the name before the P_ rename below, so fat zombies' bullets keep the
                // unprefixed name.
                bullet.SetValue(c, EnemyBullet(e.name));
                c.GetType().GetField("_fBulletSpeed")?.SetValue(c, 12f);
            }
            // the blast the zone enemies, bats and fat zombies play and the fat zombies' exploded model (the scripts know
            // the scene's fat zombie prefabs by their names, P_FatZombie and P_FatZombie2)
            bool fat = e.name.StartsWith("FatZombie");
            if (fat) e.name = "P_" + e.name;
            if (fat || c is CEnemyGenericZone || c is CEnemyGenericBigBat) Child(e.transform, "BlastBombExplosion").AddComponent<ParticleSystem>();
            if (fat || c is CEnemyFatRollingZombie) Child(Child(e.transform, "FatZombieExplosion").transform, "CH_FatZombieExplosion").AddComponent<MeshRenderer>();
            if (c is CEnemyGhost ghost) ghost.fMass = 1f;
            return e;
        }

        // An enemy's bullet: it spins its mesh (child 0), hurts the hero it touches and is gone after 3 s.
        static GameObject EnemyBullet(string enemy)
        {
            var b = Prefab<CBulletBone>(enemy + "Bullet");
            b.GetComponent<CBulletBone>().fDuration = 3f;
            b.AddComponent<Rigidbody>();
            b.AddComponent<SphereCollider>().isTrigger = true;
            Child(b.transform, "Mesh").AddComponent<MeshRenderer>();
            return b;
        }

        // Every GameObject field of a manager that names a prefab gets one carrying its script from the table.
        static void PrefabFields(Component owner, Dictionary<string, Type> scripts, Type fallback, Func<GameObject, GameObject> shape)
        {
            foreach (FieldInfo f in owner.GetType().GetFields())
                if (f.FieldType == typeof(GameObject) && f.Name.StartsWith("prefab"))
                {
                    Type t = scripts.TryGetValue(f.Name, out Type s) ? s : fallback;
                    // Substring(6) drops the "prefab" prefix: prefabCoin becomes Coin; a null
                    // script gives a prefab with no script, left unshaped and outside the prefab
                    // set.
                    GameObject p = t == null ? EngineLoop.CreatePrefab(f.Name.Substring(6)) : Prefab(t, f.Name.Substring(6));
                    f.SetValue(owner, shape != null && t != null ? shape(p) : p);
                }
        }

        // ---- helpers: objects, prefabs and blank placeholders for what the scripts reference ----

        // A game script on a scene object or prefab; deep: its empty fields get game scripts too (as the HUD's do).
        public static T Add<T>(GameObject go, bool deep = false) where T : Component
        {
            var c = go.AddComponent<T>();
            // Recorded for the next FillAll; deep marks scripts whose empty references get game
            // scripts too.
            made.Add((c, deep));
            return c;
        }

        public static GameObject Prefab<T>(string name) where T : Component => Prefab(typeof(T), name);

        public static GameObject Prefab(Type script, string name)
        {
            var p = EngineLoop.CreatePrefab(name);
            prefabs.Add(p);
            // Prefab scripts are filled shallow.
            made.Add((p.AddComponent(script), false));
            return p;
        }

        public static GameObject Child(Transform parent, string name)
        {
            // A child under a prefab registered through Prefab is made with CreatePrefab and its
            // parent; objects made by EngineLoop.CreatePrefab alone are not in the set, so their
            // children are ordinary scene objects.
            if (prefabs.Contains(parent.root.gameObject)) return EngineLoop.CreatePrefab(name, parent);
            var g = new GameObject(name);
            g.transform.SetParent(parent, false);
            return g;
        }

        public static void Clips(GameObject go, IEnumerable<(string, float)> clips)
        {
            var anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
            foreach (var (name, length) in clips) anim.AddClip(new AnimationClip(name, length), name);
        }

        static object Zone(Component owner, string field, Vector3 position, float radius)
        {
            // The zone's type is the element type of the owner's private array field; Position
            // must exist, Radius is set only when present.
            Type t = owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).FieldType.GetElementType();
            object z = Activator.CreateInstance(t);
            t.GetField("Position").SetValue(z, position);
            t.GetField("Radius")?.SetValue(z, radius);
            return z;
        }

        static void SetPrivate(Component owner, string field, object[] values)
        {
            FieldInfo f = owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
            // Replaces the whole array with exactly these values.
            Array a = Array.CreateInstance(f.FieldType.GetElementType(), values.Length);
            for (int i = 0; i < values.Length; i++) a.SetValue(values[i], i);
            f.SetValue(owner, a);
        }

        static void FillAll()
        {
            // Fill never calls Add, so this loop only covers what was registered before the call;
            // clearing afterwards means the next FillAll fills only scripts added since, and the
            // depth of 3 bounds how far nested game scripts are filled in turn.
            for (int i = 0; i < made.Count; i++) Fill(made[i].Item1, made[i].Item2, 3);
            made.Clear();
        }

        // As Unity deserializes a scene: each serialized field of a game script that the builder left empty gets what
        // the scene would hold: a child object with the referenced stand-in component (with game scripts too when
        // deep), a blank asset, an empty array (or Sizes entries), an empty string.
        static void Fill(Component c, bool deep, int depth)
        {
            // Walks up the base classes while they belong to the game's assembly, so fields of
            // MonoBehaviour and other engine types are never touched; DeclaredOnly keeps each
            // field from being seen again through its subclasses.
            for (Type t = c.GetType(); t != null && t.Assembly == Game; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unity's serialization rules: public or [SerializeField] fields only, never
                    // [NonSerialized] or readonly ones; the names in Empty are left null on
                    // purpose.
                    if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || Empty.Contains(f.Name)) continue;
                    object v = f.GetValue(c);
                    Type ft = f.FieldType;
                    if (ft.IsArray)
                    {
                        int n = Sizes.TryGetValue(f.Name, out int s) ? s : 0;
                        var a = v as Array;
                        if (a == null || a.Length < n)
                        {
                            // Arrays only grow, to the Sizes entry or their present length,
                            // whichever is larger, and existing entries are copied over; e.g. a
                            // null heroesHUD becomes 4 entries.
                            var b = Array.CreateInstance(ft.GetElementType(), Math.Max(n, a?.Length ?? 0));
                            a?.CopyTo(b, 0);
                            f.SetValue(c, a = b);
                        }
                        for (int i = 0; i < a.Length; i++)
                            if (IsEmpty(a.GetValue(i), ft.GetElementType())) a.SetValue(Make(ft.GetElementType(), f.Name + i, c.transform, deep, depth), i);
                    }
                    else if (IsEmpty(v, ft)) f.SetValue(c, Make(ft, f.Name, c.transform, deep, depth) ?? v);
                }
        }

        /// <summary>
        /// Value types never count as empty (a boxed struct is never null), so numbers, enums and
        /// structs keep what the builder set; a reference counts as empty when null or when it is a
        /// Unity object that has been destroyed.
        /// </summary>
        static bool IsEmpty(object v, Type t) => v == null ? !t.IsValueType : v is UnityEngine.Object o && !o;

        static object Make(Type t, string name, Transform parent, bool deep, int depth)
        {
            if (t == typeof(string)) return "";
            if (t == typeof(GameObject))
            {
                var g = Child(parent, name);
                // A Carry entry for the field's name wins; otherwise deep scripts get the HUD's
                // label and tweens and the rest get a bare object. Only game scripts among the
                // added components are filled, one level shallower.
                foreach (Type c in Carry.TryGetValue(name, out Type[] carry) ? carry : deep ? HudCarry : Type.EmptyTypes)
                    if (g.AddComponent(c) is Component added && c.Assembly == Game && depth > 0) Fill(added, deep, depth - 1);
                return g;
            }
            if (t == typeof(Material)) return new Material((Shader)null) { name = name };
            if (t == typeof(Transform)) return Child(parent, name).transform;
            if (t == typeof(Color32)) return (Color32)Color.white;
            if (t == typeof(AudioClip)) return AudioClip.Create(name, 1f);
            // Renderer and Collider are abstract, so a concrete kind is added in their place.
            if (t == typeof(Renderer)) t = typeof(MeshRenderer);
            if (t == typeof(Collider)) t = typeof(BoxCollider);
            if (typeof(Component).IsAssignableFrom(t))
            {
                // Abstract types can't be added; at depth 0 the recursion stops; a game script is
                // only created for a deep owner, so a manager's reference to another game script
                // stays null.
                if (t.IsAbstract || depth == 0 || t.Assembly == Game && !deep) return null;
                var comp = Child(parent, name).AddComponent(t);
                if (t.Assembly == Game) Fill(comp, deep, depth - 1);
                return comp;
            }
            // Other Unity assets with a parameterless constructor are created blank, named after
            // the field.
            if (typeof(UnityEngine.Object).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var o = (UnityEngine.Object)Activator.CreateInstance(t);
                o.name = name;
                return o;
            }
            // Plain serializable classes get a default instance, as Unity deserializes them.
            if (t.IsClass && t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null) return Activator.CreateInstance(t);
            return null;
        }
    }
}
