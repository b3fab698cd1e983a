// Stand-in for the Unity engine: value types, time, log, application, screen, input, player
// preferences (kept in PlayerPrefs.txt) and the Android plugin bridge (which only prints its calls).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => $"({x:0.#}, {y:0.#}, {z:0.#})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Unity turns about z, then x, then y.
        public static Quaternion Euler(Vector3 euler)
        {
            double half = Math.PI / 360;
            Quaternion Axis(float angle, int axis) => new Quaternion(axis == 0 ? (float)Math.Sin(angle * half) : 0, axis == 1 ? (float)Math.Sin(angle * half) : 0, axis == 2 ? (float)Math.Sin(angle * half) : 0, (float)Math.Cos(angle * half));
            return Axis(euler.y, 1) * Axis(euler.x, 0) * Axis(euler.z, 2);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color white => new Color(1, 1, 1);
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        /// <summary>Stand-in only: set by Quit, read by the host to stop.</summary>
        public static bool hasQuit;
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
        public static void Quit() { Console.WriteLine("Application.Quit"); hasQuit = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 in this stub; Unity reports the actual screen or window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public enum KeyCode { Escape }

    /// <summary>The host presses and releases; each edge lasts the next frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static bool down, up;
        static KeyCode? held;

        public static bool GetKey(KeyCode key) => held == key;
        /// <summary>
        /// The button number is ignored in this stub; Unity tracks each mouse button separately.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButtonUp(int button) => up;
        public static void Press(Vector3 position) { mousePosition = position; down = true; }
        public static void Release(Vector3 position) { mousePosition = position; up = true; }
        public static void Hold(KeyCode key) => held = key;
        internal static void Clear() { down = up = false; held = null; }
    }

    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs => prefs ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static string GetString(string key) => Prefs.TryGetValue(key, out string value) ? value : "";
        /// <summary>
        /// This stub writes the file on every change; Unity writes to disk on PlayerPrefs.Save or
        /// on quit.
        /// </summary>
        public static void SetString(string key, string value) { Prefs[key] = value; Save(); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
        static void Save() => File.WriteAllLines(FileName, Prefs.Select(p => p.Key + "=" + p.Value));
    }

    public class AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        /// <summary>
        /// This stub only prints the call; Unity invokes the Java method.
        /// </summary>
        public void CallStatic(string methodName, params object[] args) => Print(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) { Print(methodName, args); return Default<T>(methodName); }
        public T GetStatic<T>(string fieldName) { Print(fieldName); return Default<T>(fieldName); }
        public override string ToString() => className;

        void Print(string member, params object[] args) => Console.WriteLine($"Android: {className}.{member}({string.Join(", ", args)})");
        static T Default<T>(string type) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(type) : default;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
