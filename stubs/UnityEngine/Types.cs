// Stand-in for Unity's plain types and services (the engine is not here): maths, colours, time,
// input, player prefs kept in a file, the application, logging and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color gray => new Color(.5f, .5f, .5f);
        public static Color Lerp(Color x, Color y, float t)
            => new Color(Mathf.Lerp(x.r, y.r, t), Mathf.Lerp(x.g, y.g, t), Mathf.Lerp(x.b, y.b, t), Mathf.Lerp(x.a, y.a, t));
        /// <summary>
        /// Prints up to three decimals with trailing zeros dropped, so white gives RGBA(1, 1, 1,
        /// 1), unlike Unity, which always prints three decimals.
        /// </summary>
        public override string ToString() => $"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})";
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public static float Sin(float f) => (float)Math.Sin(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        /// <summary>
        /// A fixed, writable 1/60 s step here; in Unity deltaTime is read-only and measured each
        /// frame.
        /// </summary>
        public static float deltaTime = 1f / 60;
        public static float time;
        public static float timeScale = 1;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        /// <summary>The key that the host released in this frame.</summary>
        public static KeyCode? keyUp;
        public static bool GetKeyUp(KeyCode key) => keyUp == key;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public enum SystemLanguage { English, Russian, Ukrainian }

    public static class Application
    {
        /// <summary>
        /// Read from the LANG environment variable on each call: ru gives Russian, uk Ukrainian,
        /// and anything else or unset gives English, while Unity asks the operating system.
        /// </summary>
        public static SystemLanguage systemLanguage
            => (Environment.GetEnvironmentVariable("LANG") ?? "") is var lang && lang.StartsWith("ru") ? SystemLanguage.Russian
            : lang.StartsWith("uk") ? SystemLanguage.Ukrainian : SystemLanguage.English;
        public static bool isEditor => false;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>
        /// Only prints the link; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open url: " + url);

        public static void Quit()
        {
            PlayerPrefs.Save();
            Console.WriteLine("quit");
            Engine.quit = true;
        }
    }

    public static class PlayerPrefs
    {
        public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, int> prefs;
        static Dictionary<string, int> Prefs => prefs ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void DeleteAll() => Prefs.Clear();
        public static void Save() => File.WriteAllLines(path, Prefs.Select(p => p.Key + "\t" + p.Value));
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string property, Color color) => colors[property] = color;
        public Color GetColor(string property) => colors.TryGetValue(property, out var c) ? c : default;
    }

    public class Camera : Behaviour { }

    public class CanvasGroup : Component { }

    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.Networking
{
}
