// The scene builders: each creates a scene's objects and adds the game's scripts with the values the scene gives them.
using System.Collections;
using UnityEngine;

namespace Host
{
    public static class Scenes
    {
        public const string First = "Logo";

        public static void RegisterAll()
        {
            EngineLoop.RegisterScene("Logo", BuildLogo);
            MenuScene.Register();
            LevelScene.Register();
            AchievementsScene.Register();
            BossScene.Register();
            MatchScene.Register();
        }

        // The logo scene: LogoControl goes to the menu when its logo animation (2 s) fires its event.
        static void BuildLogo()
        {
            var go = new GameObject("LogoControl");
            go.AddComponent<LogoControl>().nextScene = Globals.MenuSceneName;
            var ev = go.AddComponent<AnimationEventAt>();
            ev.time = 2f;
            ev.method = "IntroAnimationSequence";
        }
    }

    // An animation event as a scene's clip fires it: `time` seconds after Start, SendMessage(method, argument).
    public class AnimationEventAt : MonoBehaviour
    {
        public float time;
        public string method;
        public int argument;

        IEnumerator Start()
        {
            yield return new WaitForSeconds(time);
            SendMessage(method, argument);
        }
    }
}
