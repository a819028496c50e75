// Stand-in for Unity's static services: Time, Application, Screen, Input, Debug, Handheld, PlayerPrefs, and the attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static float scaledDelta, unscaledDelta;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float fixedTime { get; internal set; }
        /// <summary>
        /// This advances only once per frame, by the frame step; Unity's realtimeSinceStartup reads
        /// the real clock and changes within a frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }
        public static float deltaTime { get { return Engine.inFixedStep ? fixedDeltaTime : scaledDelta; } }
        public static float unscaledDeltaTime { get { return unscaledDelta; } }

        /// <summary>
        /// The frame length is used as given; Unity caps deltaTime at Time.maximumDeltaTime, which
        /// this stub has no counterpart for.
        /// </summary>
        internal static void BeginFrame(float frame)
        {
            frameCount++;
            unscaledDelta = frame;
            scaledDelta = frame * timeScale;
            time += scaledDelta;
            unscaledTime += frame;
        }
        internal static void Reset() { time = unscaledTime = fixedTime = scaledDelta = unscaledDelta = 0f; frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }
    }

    public static class Application
    {
        internal static int loadedLevelIndex;
        public static int loadedLevel { get { return loadedLevelIndex; } }
        public static void LoadLevel(int index) { Engine.RequestScene(index); }
        public static AsyncOperation LoadLevelAsync(int index)
        {
            Engine.RequestScene(index);
            // The operation is done at once here; Unity's asynchronous load reports isDone as
            // false until the scene has loaded.
            return new AsyncOperation { isDone = true };
        }
        public static void Quit()
        {
            if (Engine.QuitRequested) return;
            Engine.SendToAll("OnApplicationQuit", null);
            Engine.QuitRequested = true;
            Prefs.Flush();
            Debug.Log("Application.Quit");
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, writable fields here; Unity's Screen.width and height are read-only and
        /// follow the actual window.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, A = 97, D = 100, J = 106, K = 107, L = 108 }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public static class Debug
    {
        /// <summary>When false the log is kept in Lines only (tests keep the console quiet).</summary>
        public static bool ToConsole = true;
        public static readonly List<string> Lines = new List<string>();
        public static void Log(object message) { Write(message?.ToString() ?? "Null"); }
        public static void LogException(Exception e) { Write("Exception: " + e); }
        static void Write(string s)
        {
            lock (Lines) Lines.Add(s);
            if (ToConsole) Console.WriteLine(s);
        }
    }

    public static class Handheld
    {
        public static int VibrateCount;
        /// <summary>
        /// This only counts the calls; Unity makes the device vibrate.
        /// </summary>
        public static void Vibrate() { VibrateCount++; }
    }

    /// <summary>A key-value store kept in a JSON file in the prefs folder (PlayerPrefs and ObscuredPrefs each have one).</summary>
    public class Prefs
    {
        static readonly List<Prefs> stores = new List<Prefs>();
        static string folder;
        readonly string fileName;
        Dictionary<string, string> values = new Dictionary<string, string>();
        bool dirty;

        public Prefs(string fileName) { this.fileName = fileName; lock (stores) stores.Add(this); Load(); }

        internal static void Open(string prefsFolder)
        {
            folder = prefsFolder;
            lock (stores) foreach (var s in stores) s.Load();
        }
        internal static void Flush() { lock (stores) foreach (var s in stores) s.Save(); }

        string Path_ { get { return folder == null ? null : Path.Combine(folder, fileName); } }
        void Load()
        {
            values = new Dictionary<string, string>();
            dirty = false;
            if (Path_ != null && File.Exists(Path_)) values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Path_));
        }
        public void Save()
        {
            if (!dirty || folder == null) return;
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path_, JsonSerializer.Serialize(values));
            dirty = false;
        }
        /// <summary>Reads the store again from its file (as a new run of the game would).</summary>
        public static void Reload() { Flush(); Open(folder); }

        public bool Has(string key) { return values.ContainsKey(key); }
        public string Get(string key) { return values.TryGetValue(key, out var v) ? v : null; }
        public void Set(string key, string value) { values[key] = value; dirty = true; }
        public void Delete(string key) { if (values.Remove(key)) dirty = true; }
        public void Clear() { values.Clear(); dirty = true; }
        public int GetInt(string key, int def) { var v = Get(key); return v != null && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int r) ? r : def; }
        public float GetFloat(string key, float def) { var v = Get(key); return v != null && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float r) ? r : def; }
        public void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
    }

    public static class PlayerPrefs
    {
        internal static readonly Prefs store = new Prefs("PlayerPrefs.json");
        public static int GetInt(string key, int defaultValue = 0) { return store.GetInt(key, defaultValue); }
        public static void SetInt(string key, int value) { store.SetInt(key, value); }
        public static float GetFloat(string key, float defaultValue = 0f) { return store.GetFloat(key, defaultValue); }
        public static void SetFloat(string key, float value) { store.SetFloat(key, value); }
        public static string GetString(string key, string defaultValue = "") { return store.Get(key) ?? defaultValue; }
        public static void SetString(string key, string value) { store.Set(key, value); }
        public static bool HasKey(string key) { return store.Has(key); }
        public static void DeleteKey(string key) { store.Delete(key); }
        public static void DeleteAll() { store.Clear(); }
        public static void Save() { store.Save(); }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    public abstract class PropertyAttribute : Attribute { public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
}
