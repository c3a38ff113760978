// Stand-in for the Unity engine, not the engine itself: the console log, random numbers, the
// machine's language and platform, saved preferences and the small value types the scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        /// <summary>
        /// Writes to standard output with a prefix, as Log does, rather than to Unity's error log.
        /// </summary>
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        /// <summary>The maximum is exclusive.</summary>
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, Japanese, Korean }

    public enum RuntimePlatform { IPhonePlayer, OSXPlayer, LinuxPlayer, WindowsPlayer }

    public static class Application
    {
        /// <summary>From the machine's locale: LC_ALL, else LANG.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string locale = Environment.GetEnvironmentVariable("LC_ALL");
                if (string.IsNullOrEmpty(locale))
                {
                    locale = Environment.GetEnvironmentVariable("LANG") ?? "";
                }
                // Only the locale's prefix decides, so this stub never gives ChineseSimplified or
                // ChineseTraditional, while Unity reads the operating system's language.
                return locale.StartsWith("ko") ? SystemLanguage.Korean
                    : locale.StartsWith("ja") ? SystemLanguage.Japanese
                    : locale.StartsWith("zh") ? SystemLanguage.Chinese
                    : SystemLanguage.English;
            }
        }

        /// <summary>
        /// Never gives IPhonePlayer: any system other than macOS or Windows counts as LinuxPlayer.
        /// </summary>
        public static RuntimePlatform platform
            => OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer
            : OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : RuntimePlatform.LinuxPlayer;
    }

    /// <summary>Kept in a file that is written on each change, so that a save outlives the run.</summary>
    public static class PlayerPrefs
    {
        internal sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static string filePath;
        private static Store store;

        /// <summary>The stand-in's own, for the host: where the preferences are kept (the user's config folder by default).</summary>
        public static string FilePath
        {
            get => filePath;
            set
            {
                filePath = value;
                store = File.Exists(value) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(value)) : new Store();
            }
        }

        private static Store Data
        {
            get
            {
                if (store == null)
                {
                    FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "visual-novel", "PlayerPrefs.json");
                }
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue) => Data.Ints.TryGetValue(key, out int value) ? value : defaultValue;

        public static string GetString(string key, string defaultValue) => Data.Strings.TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            Data.Ints[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Data.Strings[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            Data.Ints.Remove(key);
            Data.Strings.Remove(key);
            Save();
        }

        private static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            File.WriteAllText(filePath, JsonSerializer.Serialize(store));
        }
    }

    public struct Vector2
    {
        public float x, y;

        public static implicit operator Vector2(Vector3 v) => new Vector2 { x = v.x, y = v.y };
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1, 1);

        public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1);

        public static Color operator *(Color c, float f) => new Color(c.r * f, c.g * f, c.b * f, c.a * f);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
