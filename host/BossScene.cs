// The boss levels' objects (level 9 of each world: Lvl_Graveyard_09, Lvl_Castle_09, Lvl_Forest_09), added through
// LevelScene's hooks: the boss with its colliders, model, sounds, particles and prefabs (Sarkon's skeleton barrier and
// bones, Ghoros' fireballs and flame wave, Ornak's falling rock), the boss HUD widgets of the HUD, and the animation
// events the bosses' Animator clips fire (ClipEvents below). Also the final story scene "StoryFinal", where no script
// of the game runs (an empty scene).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Host
{
    public static class BossScene
    {
        // Ghoros' Animator bools (one state each) and Ornak's; the first one set is the state.
        static readonly string[] GhorosStates = { "DeathGrip", "Phase", "FallJumpOut", "FallJump", "FireAttack", "FirePose", "FireCycle", "FlappingPose", "FlappingCycle", "ComeOff", "Intro" };
        static readonly string[] OrnakStates = { "Death", "ChangePhase", "Volcano", "Extasy", "Shock2", "Attack1", "Attack2", "Left", "Right", "Walk" };

        // The clips' animation events: state -> (loop, events (time, method, argument)); "exit" is sent when the state is left.
        static readonly Dictionary<string, ClipEvents.Clip> GhorosClips = new Dictionary<string, ClipEvents.Clip>
        {
            ["FlappingCycle"] = new ClipEvents.Clip(false, (0f, "ActivateWindFX", null)) { exit = "DeactivateWindFX" },
            ["ComeOff"] = new ClipEvents.Clip(false, (0.1f, "playComeOffSound", 1f)),
        };
        static readonly Dictionary<string, ClipEvents.Clip> OrnakClips = new Dictionary<string, ClipEvents.Clip>
        {
            ["Intro"] = new ClipEvents.Clip(false, (3f, "FinishMeleeAttack", null)) { once = true },
            ["Attack1"] = new ClipEvents.Clip(false, (0.6f, "groundEffect", 0), (1.2f, "FinishMeleeAttack", null)),
            ["Attack2"] = new ClipEvents.Clip(false, (0.6f, "groundEffect", 1), (1.2f, "FinishMeleeAttack", null)),
            ["Shock2"] = new ClipEvents.Clip(false, (0.8f, "groundEffect", 2), (0.8f, "StartStunEffect", null), (1.5f, "SetAnimationSpeed", 0f)),
            ["Extasy"] = new ClipEvents.Clip(false, (0.5f, "SetGiantEnemies", null)),
            ["Volcano"] = new ClipEvents.Clip(true, (0.5f, "VulcanShot", null), (1f, "EndVulcanAttack", null)) { speed = "VolcanoSpeed" },
            ["ChangePhase"] = new ClipEvents.Clip(false, (2f, "EndChangePhase", null)),
            ["Death"] = new ClipEvents.Clip(false, (3f, "SetDeathBoolFalse", null)),
        };
        static readonly (string, float)[] SarkonClips =
        {
            ("IntroB", 3f), ("Standby", 1f), ("AttackL", 1.4f), ("AttackR", 1.4f), ("AttackBone", 1.2f), ("Phase", 1.5f), ("Appear", 1f), ("Crawl", 2f), ("Death", 3f),
        };

        public static void Register()
        {
            EngineLoop.RegisterScene(Globals.FinalStory, () => { });
            Animator.DefineController("Ghoros", a => State(a, GhorosStates, "Intro"), (a, s) => a.GetComponent<ClipEvents>().Enter(s));
            Animator.DefineController("Ornak", a => State(a, OrnakStates, "Intro"), (a, s) => a.GetComponent<ClipEvents>().Enter(s));
            LevelScene.Sizes["ornakAudio"] = 8;
            if (LevelScene.LevelHooks.Contains(AddBoss)) return;
            LevelScene.LevelHooks.Add(AddBoss);
            LevelScene.HudHooks.Add(AddBossHud);
        }

        static string State(Animator a, string[] states, string entry) => Array.Find(states, a.GetBool) ?? entry;

        static void AddBoss(GameObject managers)
        {
            if (CProfile.config.currentLevel != 9) return;
            switch (CProfile.config.currentWorld)
            {
                case 1: Sarkon(); break;
                case 2: Ghoros(); break;
                case 3: Ornak(); break;
            }
        }

        // The boss HUD of the HUD scene (CHud.BossHUD, hidden until a boss shows it): child 0 the frame with the face (3)
        // and the hit face (4), children 1..5 the hearts, each with its heart (0) and hit heart (1).
        static void AddBossHud(GameObject hud)
        {
            Transform boss = hud.GetComponent<CHud>().BossHUD.transform;
            boss.gameObject.SetActive(false);
            Transform frame = LevelScene.Child(boss, "Frame").transform;
            for (int i = 0; i < 5; i++) Sprite(frame, i == 3 ? "Face" : i == 4 ? "HitFace" : "Frame" + i, i < 3);
            for (int h = 1; h <= 5; h++)
            {
                Transform heart = LevelScene.Child(boss, "Heart" + h).transform;
                Sprite(heart, "Life", false);
                Sprite(heart, "LifeHit", false);
            }
        }

        static void Sprite(Transform parent, string name, bool active)
        {
            GameObject g = LevelScene.Child(parent, name);
            g.AddComponent<UISprite>().spriteName = name;
            g.SetActive(active);
        }

        // Sarkon in the graveyard: out of hole 0 of four, facing the heroes at the centre.
        static void Sarkon()
        {
            GameObject go = Boss("Sarkon", new Vector3(0, 0, 14), 1);
            var s = LevelScene.Add<CEnemySarkon>(go);
            LevelScene.Clips(go, SarkonClips);
            Model(go, "CH_Sarkon_Wii", 2);
            Box(go, "DamageCollider", new Vector3(6, 8, 6), false);
            LevelScene.Add<CSarkonCrawlDamage>(Box(go, "CrawlDamage", new Vector3(5, 4, 5), true).gameObject);
            s.vgoHoles = new GameObject[4];
            Vector3[] holes = { new Vector3(0, 0, 14), new Vector3(0, 0, -14), new Vector3(14, 0, 0), new Vector3(-14, 0, 0) };
            for (int i = 0; i < 4; i++) (s.vgoHoles[i] = new GameObject("Hole" + i)).transform.position = holes[i];
            s.goBullet = LevelScene.Prefab<CBulletBone>("SarkonBone");
            LevelScene.Child(s.goBullet.transform, "Mesh");
            s.goBullet.AddComponent<Rigidbody>();
            Trigger(s.goBullet, 0.8f);
            s.goBullet.GetComponent<CBulletBone>().fDuration = 3f;
            s.goSkeletonBarrier = LevelScene.Prefab<CEnemySkeletonBarrier>("SkeletonBarrier");
            s.goSkeletonBarrier.tag = "SkeletonBarrier";
            s.goSkeletonBarrier.AddComponent<Rigidbody>();
            s.goSkeletonBarrier.AddComponent<CapsuleCollider>().isTrigger = true;
            s.goSkeletonBarrier.AddComponent<AudioSource>();
            LevelScene.Clips(s.goSkeletonBarrier, LevelScene.EnemyClips);
            var barrier = s.goSkeletonBarrier.GetComponent<CEnemySkeletonBarrier>();
            barrier.fMass = 1f;
            barrier.fIADistance = 150f;
        }

        // Ghoros in the castle: flies in over the left, top or right side of the arena.
        static void Ghoros()
        {
            GameObject go = Boss("Ghoros", new Vector3(0, 0, 16), 3);
            var g = LevelScene.Add<CEnemyGhoros>(go);
            go.AddComponent<Animator>().controller = "Ghoros";
            go.AddComponent<ClipEvents>().clips = GhorosClips;
            g.bAnimController = true;
            Model(go, "CH_Ghoros_Wii", 1);
            g.colliderDamage = Box(go, "DamageCollider", new Vector3(8, 8, 8), false);
            g.sphCollider = go.AddComponent<SphereCollider>();
            g.sphCollider.radius = 3f;
            Vector3[] sides = { new Vector3(-16, 0, 0), new Vector3(0, 0, 16), new Vector3(16, 0, 0) };
            g.positionsLeftTopRight = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                Transform t = g.positionsLeftTopRight[i] = new GameObject("Position" + i).transform;
                t.position = sides[i];
                t.LookAt(Vector3.zero);
            }
            g.basePos1 = g.positionsLeftTopRight[1];
            (g.outgonePos = new GameObject("OutgonePosition").transform).position = new Vector3(0, 20, 30);
            g.goBullet = LevelScene.Prefab<CEnemyBullet>("GhorosFireball");
            g.goBullet.AddComponent<Rigidbody>();
            Trigger(g.goBullet, 1.5f);
            g.fireFlameGO = LevelScene.Prefab<CGhoros_Flames>("GhorosFlames");
            var flames = g.fireFlameGO.AddComponent<BoxCollider>();
            flames.isTrigger = true;
            flames.size = new Vector3(6, 3, 24);
            flames.center = new Vector3(0, 0, 12);
            g.shadowDragon = EngineLoop.CreatePrefab("ShadowDragon");
            // The intro clip's events, as the scene wires IntroAnimEvents in the inspector (seconds after the start).
            var intro = new (float, UnityAction)[] { (0.1f, g.IntroInitialize), (1f, g.IntroImpactLanding), (1.5f, g.IntroStartFlamethrower),
                (2f, g.IntroStartFlameWave), (3.5f, g.IntroStopFlamethrower), (5f, g.IntroStartGame) };
            g.IntroAnimEvents = Array.ConvertAll(intro, e =>
            {
                var ev = new CEnemyGhoros.AnimationEvent { Time = e.Item1, Event = new UnityEvent() };
                ev.Event.AddListener(e.Item2);
                return ev;
            });
        }

        // Ornak in the forest: walks after the heroes (NavMeshAgent), with its stomps and its falling rocks.
        static void Ornak()
        {
            GameObject go = Boss("Ornak", new Vector3(0, 0, 15), 3);
            var o = LevelScene.Add<CEnemyOrnak>(go);
            go.AddComponent<Animator>().controller = "Ornak";
            go.AddComponent<ClipEvents>().clips = OrnakClips;
            var agent = go.AddComponent<NavMeshAgent>();
            agent.speed = 6f;
            agent.acceleration = 20f;
            agent.stoppingDistance = 2f;
            Model(go, "CH_Ornak_Wii", 1);
            // The body takes the bullets; the chest plate in front stops the ones aimed straight at it.
            o.colliderDamage = Box(go, "DamageCollider", new Vector3(6, 8, 4), false);
            o.colliderDamageFront = Box(go, "DamageColliderFront", new Vector3(2, 8, 0.5f), false);
            o.colliderDamageFront.center = new Vector3(0, 0, 2.2f);
            o.fRotationSpeed = o.rotationSpeed = 3f;
            var points = new (string, Vector3)[] { ("hitLeft", new Vector3(-2, 0, 4)), ("hitRight", new Vector3(2, 0, 4)), ("hitFront", new Vector3(0, 0, 4)), ("hitForward", new Vector3(0, 0, 5)) };
            foreach (var (name, at) in points)
            {
                Transform t = LevelScene.Child(go.transform, name).transform;
                t.localPosition = at;
                typeof(CEnemyOrnak).GetField(name).SetValue(o, t);
            }
            o.rockFall = EngineLoop.CreatePrefab("RockFall");
            o.exclamationHudTarget = go;
        }

        // A boss object facing the arena's centre, with its audio sources.
        static GameObject Boss(string name, Vector3 at, int audioSources)
        {
            var go = new GameObject(name);
            go.transform.position = at;
            go.transform.LookAt(Vector3.zero);
            for (int i = 0; i < audioSources; i++) go.AddComponent<AudioSource>();
            return go;
        }

        // The model: a renderer whose materials carry the "_Intensity" the damage flash sets.
        static void Model(GameObject boss, string name, int materials)
        {
            var r = LevelScene.Child(boss.transform, name).AddComponent<MeshRenderer>();
            r.sharedMaterials = new Material[materials];
            for (int i = 0; i < materials; i++)
            {
                r.sharedMaterials[i] = new Material((Shader)null) { name = name + i };
                r.sharedMaterials[i].SetFloat("_Intensity", 1f);
            }
        }

        static BoxCollider Box(GameObject parent, string name, Vector3 size, bool trigger)
        {
            var box = LevelScene.Child(parent.transform, name).AddComponent<BoxCollider>();
            box.size = size;
            box.isTrigger = trigger;
            return box;
        }

        static void Trigger(GameObject bullet, float radius)
        {
            var sphere = bullet.AddComponent<SphereCollider>();
            sphere.isTrigger = true;
            sphere.radius = radius;
        }
    }

    // The animation events of an Animator's clips, as the clips fire them: when the host's controller rule enters a state,
    // the events of that state's clip are sent (SendMessage) at their times, in clip time (the Animator's speed, and the
    // clip's speed parameter); a looping clip starts again; leaving the state stops them and sends the clip's exit event.
    public class ClipEvents : MonoBehaviour
    {
        public class Clip
        {
            public bool loop, once;
            public string speed, exit;
            public (float time, string method, object argument)[] events;
            public Clip(bool loop, params (float, string, object)[] events) { this.loop = loop; this.events = events; }
        }

        public Dictionary<string, Clip> clips;
        readonly HashSet<Clip> played = new HashSet<Clip>();
        Clip current;

        public void Enter(string state)
        {
            StopAllCoroutines();
            if (current?.exit != null) SendMessage(current.exit);
            current = clips.TryGetValue(state, out Clip c) && played.Add(c) | !c.once ? c : null;
            if (current != null) StartCoroutine(Play(current));
        }

        IEnumerator Play(Clip c)
        {
            Animator animator = GetComponent<Animator>();
            do
            {
                int next = 0;
                for (float t = 0; next < c.events.Length; )
                {
                    for (; next < c.events.Length && c.events[next].time <= t; next++) SendMessage(c.events[next].method, c.events[next].argument);
                    yield return null;
                    if (animator.enabled) t += Time.deltaTime * animator.speed * (c.speed == null ? 1f : animator.GetFloat(c.speed));
                }
            } while (c.loop && current == c);
        }
    }
}
