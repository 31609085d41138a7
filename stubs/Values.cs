// Stand-in for the Unity engine (UnityEngine): vectors, rotations, colours, maths, time, input,
// player prefs, log and application. Unity can't run here; only what the game's scripts and the
// example host call, written from those callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => Mathf.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 0 ? this / magnitude : new Vector2(0, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => a * d;
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        /// <summary>Turns the vector by that many degrees about z.</summary>
        internal static Vector2 Turn(Vector2 v, float degrees)
        {
            float r = degrees * Mathf.PI / 180, c = Mathf.Cos(r), s = Mathf.Sin(r);
            return new Vector2(v.x * c - v.y * s, v.x * s + v.y * c);
        }
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float magnitude => Mathf.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 0 ? this / magnitude : new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    }

    /// <summary>Only the turn about z matters in 2D, so that is all it keeps (degrees).</summary>
    public struct Quaternion
    {
        internal float z;
        internal Quaternion(float z) { this.z = z; }
        public static Quaternion identity => new Quaternion(0);
        public static Quaternion Euler(Vector3 euler) => new Quaternion(euler.z);
        public Vector3 eulerAngles => new Vector3(0, 0, ((z % 360) + 360) % 360);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Abs(float f) => Math.Abs(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Log10(float f) => (float)Math.Log10(f);
        public static float Exp(float f) => (float)Math.Exp(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static void InitState(int seed) => generator = new System.Random(seed);
        public static float value => (float)generator.NextDouble();
        /// <summary>
        /// Range never returns max, since NextDouble is always below 1, unlike Unity's float Range,
        /// which can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (max - min) * value;
    }

    public static class Time
    {
        /// <summary>The frame's time × timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>Kept across scenes.</summary>
        public static float timeScale = 1;
    }

    public static class Debug
    {
        /// <summary>
        /// All three write the same way to standard error, so the level shows only in the call,
        /// unlike Unity's console, which marks warnings and errors.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>The host assembly's version.</summary>
        public static string version => Assembly.GetEntryAssembly()?.GetName().Version?.ToString(3);
        /// <summary>There is no browser here: it prints the URL.</summary>
        public static void OpenURL(string url) => Console.WriteLine("Opening " + url);
    }

    /// <summary>Ints kept in memory and in a small text file in the working directory.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.txt";
        static readonly Dictionary<string, int> prefs = File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static int GetInt(string key) => prefs.TryGetValue(key, out int value) ? value : 0;
        /// <summary>
        /// Each SetInt and DeleteAll rewrites the file at once, unlike Unity, which writes on
        /// PlayerPrefs.Save or at quit.
        /// </summary>
        public static void SetInt(string key, int value) { prefs[key] = value; Save(); }
        public static void DeleteAll() { prefs.Clear(); Save(); }
        static void Save() => File.WriteAllLines(FileName, prefs.Select(p => p.Key + "=" + p.Value));
    }

    public enum KeyCode { A, D, P, S, W, UpArrow, DownArrow }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>The keys and touches that the host sets.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly List<Touch> fingers = new List<Touch>();
        public static bool touchSupported { get; internal set; }
        public static bool multiTouchEnabled { get; set; }
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static int touchCount => fingers.Count;
        public static Touch[] touches => fingers.ToArray();
        public static Touch GetTouch(int index) => fingers[index];
    }
}
