/*
 * Stand-in for Unity's run-time services: Time (frames counted by the host), Application (a
 * stand-in Android device; persistentDataPath from the PERSISTENT_DATA_PATH environment variable),
 * Screen (sizes set by the host), Debug (log messages to Application.logMessageReceived),
 * PlayerPrefs (kept in a file under persistentDataPath), QualitySettings, Input and SortingLayer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11,
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public enum SystemLanguage
    {
        Arabic = 1,
        Chinese = 6,
        Dutch = 9,
        English = 10,
        French = 14,
        German = 15,
        Japanese = 22,
        Korean = 23,
        Russian = 30,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception,
    }

    public static class Time
    {
        public static int frameCount { get; internal set; }

        public static float deltaTime
        {
            // The delta is a fixed value, 1/60 by default or 1/30 at a target rate of 30, whereas
            // Unity measures the real time between frames.
            get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); }
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static int targetFrameRate { get; set; } = -1;

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        // The stand-in device has no network.
        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.NotReachable; }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "barbershop-host");
                }
                return path;
            }
        }

        internal static void CallLogCallback(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 720;
        public static int height { get; private set; } = 1280;

        public static Resolution currentResolution
        {
            get { return new Resolution { width = width, height = height }; }
        }

        /// <summary>
        /// The fullscreen argument is ignored here, and the new size is only stored and returned by
        /// width, height and currentResolution.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Application.CallLogCallback(message + "", string.Empty, LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Application.CallLogCallback(message + "", string.Empty, LogType.Warning);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            LogWarning(string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Application.CallLogCallback(message + "", string.Empty, LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Application.CallLogCallback(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception);
        }
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
        }

        static Store s_Store;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        static Store Prefs
        {
            get
            {
                if (s_Store == null)
                {
                    s_Store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                }
                return s_Store;
            }
        }

        // Read the file again at the next access, as a new start of the program does.
        internal static void Reload()
        {
            s_Store = null;
        }

        public static string GetString(string key)
        {
            string value;
            return Prefs.strings.TryGetValue(key, out value) ? value : string.Empty;
        }

        /// <summary>
        /// Each set writes the whole file at once in this stub, while Unity keeps changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Prefs.strings[key] = value;
            Save();
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            float value;
            return Prefs.floats.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Prefs.floats[key] = value;
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; }
    }

    public static class SortingLayer
    {
        static readonly List<string> s_Layers = new List<string> { "Default" };

        public static int NameToID(string name)
        {
            if (!s_Layers.Contains(name))
            {
                s_Layers.Add(name);
            }
            return s_Layers.IndexOf(name);
        }
    }
}
