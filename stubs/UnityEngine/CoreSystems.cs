// Stands in for Unity's Time, Input, KeyCode, Debug, Application, Screen, Cursor, PlayerPrefs, Resources,
// TextAsset, Gizmos, SleepTimeout, ThreadPriority and the inspector attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal static float frameDelta = 1f / 30f;
        internal static bool inFixedStep;

        public static float time { get; internal set; }
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
        public static float timeScale { get; set; } = 1f;
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; } = 1f / 30f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        None, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    // State set between frames through EngineLoop.PressKey/PressButton/SetMouse; a press lasts one frame.
    public static class Input
    {
        internal static readonly Dictionary<KeyCode, int> keyDown = new Dictionary<KeyCode, int>();
        internal static readonly Dictionary<string, int> buttonDown = new Dictionary<string, int>();
        internal static Vector3 mouse;
        internal static bool mouseHeld;

        public static bool GetKeyDown(KeyCode key) => keyDown.TryGetValue(key, out int f) && f == Time.frameCount;
        public static bool GetButtonDown(string buttonName) => buttonDown.TryGetValue(buttonName, out int f) && f == Time.frameCount;
        /// <summary>
        /// Only the left button (0) can read as held in this stub; Unity also reports buttons 1 and
        /// 2, which here always give false.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static Vector3 mousePosition => mouse;
        public static int touchCount => 0;
    }

    public static class Debug
    {
        /// <summary>
        /// Always false in this stub, unlike Unity, which gives true in the Editor and in
        /// development builds.
        /// </summary>
        public static bool isDebugBuild => false;
        public static void Log(object message) => Console.WriteLine(message?.ToString() ?? "Null");
        public static void LogWarning(object message, Object context = null) => Console.WriteLine("Warning: " + (message ?? "Null"));
        public static void LogError(object message) => Console.WriteLine("Error: " + (message ?? "Null"));
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public static class Application
    {
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
        public static string persistentDataPath => EngineLoop.dataPath;
        public static void Quit() { EngineLoop.QuitRequested = true; }
        /// <summary>
        /// Only prints the address to the console here; Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are fixed at 1280 by 720 in this stub, where Unity reports the current
        /// window or display resolution in pixels.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    // One text file "PlayerPrefs.txt" in Application.persistentDataPath: a line "key<TAB>type<TAB>value" per key.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length < 3) continue;
                        string v = string.Join("\t", p, 2, p.Length - 2);
                        values[Unescape(p[0])] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                            : p[1] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)Unescape(v);
                    }
                return values;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\t", "\\t");
        static string Unescape(string s) => s.Replace("\\t", "\t").Replace("\\n", "\n").Replace("\\\\", "\\");

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is string s ? Escape(s) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(v).Append('\n');
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"), sb.ToString());
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }

        public byte[] bytes => data;
        public string text => new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd();
    }

    // Resources/<path>.xml|.txt|.bytes|.json beside the program (the Game project copies src/Resources there).
    public static class Resources
    {
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            // Only text assets are found here: any type that a TextAsset can't be assigned to
            // gives null, and only the four extensions are tried, whereas Unity's Resources.Load
            // returns assets of any kind.
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (string ext in new[] { ".xml", ".txt", ".bytes", ".json" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public readonly float height;
        public SpaceAttribute() : this(8f) { }
        public SpaceAttribute(float height) { this.height = height; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
