// The host: does Unity's part for the game. It registers the scene builders, loads the logo scene, then reads
// typed commands from standard input, one a line, until `quit` or the end of the input:
//   wait SECONDS              run frames for that long (EngineLoop.FrameTime each)
//   press ACTION [PLAYER]     a Rewired action (and the Input button of that name) down during the next frame
//   axis ACTION VALUE [PLAYER]  a Rewired axis held at VALUE until changed
//   key KEYCODE               Input.GetKeyDown(KEYCODE) true during the next frame
//   click OBJECTNAME          invoke the onClick of the active, interactable Button on that object
//   screen                    print the loaded scenes and the text of every visible Text and UILabel
//   quit                      end (as Application.Quit does)
// PlayerPrefs are kept in ./Data (beside the working directory), so progress survives a restart.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        public static void Main()
        {
            Boot(Path.Combine(Directory.GetCurrentDirectory(), "Data"));
            string line;
            while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
                Execute(line);
            PlayerPrefs.Save();
        }

        // The program's start, for the host and the tests: a fresh engine over the PlayerPrefs of dataPath, then the logo scene.
        public static void Boot(string dataPath)
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            EngineLoop.Reset(dataPath);
            Scenes.RegisterAll();
            SceneManager.LoadScene(Scenes.First);
            EngineLoop.Step();
        }

        public static void Execute(string line)
        {
            string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return;
            string rest = string.Join(" ", w, 1, w.Length - 1);
            switch (w[0])
            {
                case "wait":
                    EngineLoop.Run(Number(rest));
                    break;
                case "press":
                    {
                        int player = TakePlayer(ref rest);
                        EngineLoop.PressButton(rest);
                        if (!Rewired.ReInput.HostPress(rest, player)) Console.WriteLine("press: no Rewired action '" + rest + "' for player " + player);
                        break;
                    }
                case "axis":
                    {
                        int player = w.Length > 3 && IsNumber(w[w.Length - 2]) ? TakePlayer(ref rest) : 0;
                        int cut = rest.LastIndexOf(' ');
                        if (cut < 0 || !IsNumber(rest.Substring(cut + 1))) { Console.WriteLine("axis: ACTION VALUE [PLAYER]"); break; }
                        string action = rest.Substring(0, cut);
                        if (!Rewired.ReInput.HostAxis(action, Number(rest.Substring(cut + 1)), player)) Console.WriteLine("axis: no Rewired action '" + action + "' for player " + player);
                        break;
                    }
                case "key":
                    if (Enum.TryParse(rest, true, out KeyCode key)) EngineLoop.PressKey(key);
                    else Console.WriteLine("key: unknown KeyCode '" + rest + "'");
                    break;
                case "click":
                    Click(rest);
                    break;
                case "screen":
                    PrintScreen();
                    break;
                case "quit":
                    EngineLoop.QuitRequested = true;
                    break;
                default:
                    Console.WriteLine("unknown command: " + line.Trim());
                    break;
            }
        }

        static bool IsNumber(string s) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out _);
        static float Number(string s) => IsNumber(s) ? float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture) : 0f;

        // A trailing whole number is the player index (0 when absent); it is taken off the text.
        static int TakePlayer(ref string rest)
        {
            int cut = rest.LastIndexOf(' ');
            if (cut < 0 || !int.TryParse(rest.Substring(cut + 1), out int player)) return 0;
            rest = rest.Substring(0, cut);
            return player;
        }

        static void Click(string name)
        {
            foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>())
                if (b.name == name && b.isActiveAndEnabled && b.interactable && Shown(b.transform, true))
                {
                    try { b.onClick.Invoke(); }
                    catch (Exception e) { EngineLoop.LogException(e); }
                    return;
                }
            Console.WriteLine("click: no active button '" + name + "'");
        }

        // Under a CanvasGroup of alpha 0 (a closed screen) nothing shows; a click also needs every group interactable and raycast.
        static bool Shown(Transform t, bool click)
        {
            for (; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && (g.alpha <= 0f || click && (!g.interactable || !g.blocksRaycasts))) return false;
            }
            return true;
        }

        static void PrintScreen()
        {
            Console.WriteLine("scenes: " + string.Join(", ", EngineLoop.LoadedScenes));
            foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
                if (t.isActiveAndEnabled && t.text != "" && t.color.a > 0 && t.canvasRenderer.GetAlpha() > 0 && Shown(t.transform, false)) Console.WriteLine("  text " + t.name + ": " + t.text);
            foreach (UILabel l in UnityEngine.Object.FindObjectsOfType<UILabel>())
                if (l.isActiveAndEnabled && l.text != "") Console.WriteLine("  label " + l.name + ": " + l.text);
        }
    }
}
