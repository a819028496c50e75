// Stand-in for the Anti-Cheat Toolkit: obscured values kept encrypted beside a plain decoy, prefs saved like PlayerPrefs,
// and the detector that calls back when a decoy was changed behind the value's back (as a memory editor would).
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt
    {
        [SerializeField] int key, hidden, fake;
        public ObscuredInt(int value) { key = (int)(Environment.TickCount | 1) * 7919; hidden = value ^ key; fake = value; }
        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt o)
        {
            int value = o.hidden ^ o.key;
            Detectors.ObscuredCheatingDetector.Check(value != o.fake);
            return value;
        }
        public static ObscuredInt operator ++(ObscuredInt o) { return (int)o + 1; }
        public static ObscuredInt operator --(ObscuredInt o) { return (int)o - 1; }
        public override string ToString() { return ((int)this).ToString(); }
    }

    [Serializable]
    public struct ObscuredFloat
    {
        [SerializeField] int key, hidden;
        [SerializeField] float fake;
        public ObscuredFloat(float value) { key = (int)(Environment.TickCount | 1) * 7919; hidden = BitConverter.SingleToInt32Bits(value) ^ key; fake = value; }
        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat o)
        {
            float value = BitConverter.Int32BitsToSingle(o.hidden ^ o.key);
            Detectors.ObscuredCheatingDetector.Check(!value.Equals(o.fake));
            return value;
        }
        public override string ToString() { return ((float)this).ToString(); }
    }

    [Serializable]
    public struct ObscuredBool
    {
        [SerializeField] int key, hidden;
        [SerializeField] bool fake;
        public ObscuredBool(bool value) { key = (int)(Environment.TickCount | 1) * 7919; hidden = (value ? 1 : 0) ^ key; fake = value; }
        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
        public static implicit operator bool(ObscuredBool o)
        {
            bool value = (o.hidden ^ o.key) == 1;
            Detectors.ObscuredCheatingDetector.Check(value != o.fake);
            return value;
        }
        public override string ToString() { return ((bool)this).ToString(); }
    }

    public static class ObscuredPrefs
    {
        /// <summary>
        /// Entries go to the Prefs store under this file name, unlike the real ObscuredPrefs, which
        /// keeps its encrypted entries in PlayerPrefs.
        /// </summary>
        internal static readonly Prefs store = new Prefs("ObscuredPrefs.json");
        public static int GetInt(string key, int defaultValue = 0) { return store.GetInt(key, defaultValue); }
        public static void SetInt(string key, int value) { store.SetInt(key, value); }
        public static float GetFloat(string key, float defaultValue = 0f) { return store.GetFloat(key, defaultValue); }
        public static void SetFloat(string key, float value) { store.SetFloat(key, value); }
        public static bool GetBool(string key, bool defaultValue = false) { return store.GetInt(key, defaultValue ? 1 : 0) == 1; }
        public static void SetBool(string key, bool value) { store.SetInt(key, value ? 1 : 0); }
        public static string GetString(string key, string defaultValue = "") { return store.Get(key) ?? defaultValue; }
        public static void SetString(string key, string value) { store.Set(key, value); }
        public static bool HasKey(string key) { return store.Has(key); }
        public static void DeleteKey(string key) { store.Delete(key); }
        public static void DeleteAll() { store.Clear(); }
        public static void Save() { store.Save(); }
    }
}

namespace CodeStage.AntiCheat.Detectors
{
    public static class ObscuredCheatingDetector
    {
        static Action callback;
        public static bool IsRunning { get { return callback != null; } }
        public static void StartDetection(Action detectionCallback) { callback = detectionCallback; }
        public static void StopDetection() { callback = null; }
        internal static void Check(bool tampered)
        {
            if (!tampered || callback == null) return;
            var cb = callback;
            callback = null;
            cb();
        }
    }
}
