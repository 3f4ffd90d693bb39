// Stand-in for UnityEngine.Application, Screen, SystemInfo and QualitySettings: plain host values; not Unity.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                var path = Path.GetFullPath(string.IsNullOrEmpty(env) ? "PersistentData" : env);
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static RuntimePlatform platform => OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Version, product name and identifier are fixed values in this stub, while Unity takes
        /// them from the player settings.
        /// </summary>
        public static string version => "1.0";
        public static string productName => "CardGame";
        public static string identifier => "com.cardgame";
        public static int targetFrameRate { get; set; } = -1;
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
        public static void Quit() { Debug.Log("Application.Quit"); if (!Engine.QuitRequested) { Engine.QuitRequested = true; Engine.Quit(); } }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, "device_id.txt");
                if (File.Exists(file)) { var id = File.ReadAllText(file).Trim(); if (id.Length > 0) return id; }
                var made = Guid.NewGuid().ToString("N");
                File.WriteAllText(file, made);
                return made;
            }
        }
        /// <summary>
        /// The device model and both memory sizes are fixed numbers here; Unity reports those of
        /// the device it runs on.
        /// </summary>
        public static string deviceModel => "Stand-in PC";
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static int systemMemorySize => 8192;
        public static int graphicsMemorySize => 1024;
    }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index) => level = index;
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32 }
}
