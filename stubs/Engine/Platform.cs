// Stand-in for Unity's platform services: PlayerPrefs (a JSON file under persistentDataPath),
// Application, the Android bridge (AndroidJavaObject/AndroidJavaClass, which only records calls),
// TouchScreenKeyboard and Social (a sign-in that always succeeds).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    /// <summary>
    /// PlayerPrefs takes its file path from Application.persistentDataPath, so setting that path
    /// before the first PlayerPrefs call decides which JSON file is read and later written by Save;
    /// the Android and Social types answer at once with fixed or recorded results instead of
    /// reaching a device.
    /// </summary>
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11,
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork,
    }

    public enum SystemLanguage
    {
        English = 10,
        Korean = 23,
        Spanish = 34,
    }

    public static class Application
    {
        static string _persistentDataPath;

        // Stand-in setting: tests point it at a temporary folder. The folder exists once read.
        public static string persistentDataPath
        {
            get
            {
                string path = _persistentDataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DotsGame");
                Directory.CreateDirectory(path);
                return path;
            }
            set { _persistentDataPath = value; }
        }

        public static string version { get; } = "1.0.0";
        public static string identifier { get { return "com.example.dots"; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                switch (culture.TwoLetterISOLanguageName)
                {
                    // Any language other than Korean or Spanish comes back as English here, where
                    // Unity would name it, for instance French.
                    case "ko": return SystemLanguage.Korean;
                    case "es": return SystemLanguage.Spanish;
                    default: return SystemLanguage.English;
                }
            }
        }

        public static void OpenURL(string url)
        {
            // Only records the address; unlike Unity, nothing is opened.
            Host.OpenedUrls.Add(url);
        }

        public static void Quit()
        {
            Host.QuitRequested = true;
        }
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store _store;
        static string _loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        // Read on first use, and again when persistentDataPath has changed since.
        static Store Values
        {
            get
            {
                string path = FilePath;
                if (_store == null || _loadedFrom != path)
                {
                    _loadedFrom = path;
                    _store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
                }
                return _store;
            }
        }

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            Values.ints[key] = value;
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            Values.strings[key] = value;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            return Values.strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            Store store = Values;
            return store.ints.ContainsKey(key) || store.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Store store = Values;
            store.ints.Remove(key);
            store.strings.Remove(key);
        }

        /// <summary>
        /// Changes reach the file only through this call; Unity also writes PlayerPrefs when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            Store store = Values;
            File.WriteAllText(_loadedFrom, JsonSerializer.Serialize(store, new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }
    }

    // Stand-in for the Android bridge: there is no Java VM, every call is recorded in Calls.
    public class AndroidJavaObject
    {
        public static List<string> Calls = new List<string>();

        string _className;

        public AndroidJavaObject(string className, params object[] args)
        {
            _className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Answer<T>(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Answer<T>(methodName, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            return Answer<T>(fieldName, Array.Empty<object>());
        }

        public override string ToString()
        {
            return _className;
        }

        /// <summary>
        /// Unlike a real Java call, the answer depends only on the name. A string result is the
        /// name itself, except for getCountry (the current region, lowercase) and getSimCountryIso
        /// (empty). An AndroidJavaObject result is a new object of that name, and any other type
        /// gets its default.
        /// </summary>
        static T Answer<T>(string name, object[] args)
        {
            Record(name, args);
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(name);
            }
            if (typeof(T) == typeof(string))
            {
                string answer = name;
                if (name == "getCountry")
                {
                    answer = RegionInfo.CurrentRegion.TwoLetterISORegionName.ToLowerInvariant();
                }
                else if (name == "getSimCountryIso")
                {
                    answer = "";
                }
                return (T)(object)answer;
            }
            return default(T);
        }

        static void Record(string name, object[] args)
        {
            Calls.Add(name + "(" + string.Join(", ", (args ?? new object[] { null }).Select(Format)) + ")");
        }

        static string Format(object arg)
        {
            if (arg == null)
            {
                return "null";
            }
            if (arg is Array array)
            {
                return "[" + string.Join(", ", array.Cast<object>().Select(Format)) + "]";
            }
            return Convert.ToString(arg, CultureInfo.InvariantCulture);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public enum TouchScreenKeyboardType
    {
        Default = 0,
    }

    public class TouchScreenKeyboard
    {
        // Stand-in only: the text of every keyboard opened, in order.
        public static List<string> opened = new List<string>();

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false)
        {
            opened.Add(text);
            return new TouchScreenKeyboard();
        }
    }

    public static class Social
    {
        // Stand-in only: the achievement ids reported, in order.
        public static List<string> reportedProgress = new List<string>();

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            reportedProgress.Add(achievementID);
            callback?.Invoke(true);
        }

        class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                callback?.Invoke(true);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}
