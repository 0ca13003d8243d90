// A stand-in for the Unity engine: PlayerPrefs kept in a file in the current folder, JsonUtility handed on
// to System.Text.Json, the log, and the application and render settings kept as values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        public const string FileName = "PlayerPrefs.json";

        private sealed class Dosya
        {
            public Dictionary<string, int> Int { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Float { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> String { get; set; } = new Dictionary<string, string>();
        }

        private static Dosya kayit = new Dosya();

        internal static void Oku() =>
            kayit = File.Exists(FileName) ? JsonSerializer.Deserialize<Dosya>(File.ReadAllText(FileName)) : new Dosya();

        public static void Save() => File.WriteAllText(FileName, JsonSerializer.Serialize(kayit));

        public static void DeleteAll() => kayit = new Dosya();

        public static bool HasKey(string key) =>
            kayit.Int.ContainsKey(key) || kayit.Float.ContainsKey(key) || kayit.String.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) => kayit.Int.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => kayit.Float.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => kayit.String.TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetInt(string key, int value) { Sil(key); kayit.Int[key] = value; }
        public static void SetFloat(string key, float value) { Sil(key); kayit.Float[key] = value; }
        public static void SetString(string key, string value) { Sil(key); kayit.String[key] = value; }

        private static void Sil(string key)
        {
            kayit.Int.Remove(key);
            kayit.Float.Remove(key);
            kayit.String.Remove(key);
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json with IncludeFields writes public fields and public properties but skips
        /// private fields marked SerializeField. Unity's JsonUtility writes public and
        /// SerializeField fields, and never properties.
        /// </summary>
        private static readonly JsonSerializerOptions ayar = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), ayar);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, ayar);
    }

    public static class Debug
    {
        private static string son;
        private static int sonKare = -1;

        // A line repeated on every frame prints once, as the console's Collapse shows it.
        public static void Log(object message)
        {
            string satir = message?.ToString();
            bool tekrar = satir == son && Time.frameCount <= sonKare + 1;
            son = satir;
            sonKare = Time.frameCount;
            if (!tekrar) Console.WriteLine(satir);
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        public static void Quit()
        {
            PlayerPrefs.Save();
            Host.QuitRequested = true;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static float fogDensity { get; set; } = 0.01f;
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
