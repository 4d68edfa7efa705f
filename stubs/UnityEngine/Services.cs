// Stand-in for the Unity engine: time, screen, input, application, debug log, PlayerPrefs, Resources and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static float s_Delta;
        public static float deltaTime => s_Delta;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public enum KeyCode { Escape = 27, D = 100 }

    /// <summary>Set by the host with EngineHost.SetPointer / SetKey; down and up hold for one frame.</summary>
    public static class Input
    {
        internal static Vector3 s_Pointer;
        internal static bool s_Held, s_WasHeld, s_Down, s_Up;
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_WasKeys = new HashSet<KeyCode>(),
            s_KeysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition => s_Pointer;
        /// <summary>
        /// Only button 0 is ever reported, whereas Unity also answers for the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && s_Held;
        public static bool GetMouseButtonDown(int button) => button == 0 && s_Down;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_Up;
        public static bool GetKey(KeyCode key) => s_Keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_KeysDown.Contains(key);

        internal static void NextFrame()
        {
            s_Down = s_Held && !s_WasHeld;
            s_Up = !s_Held && s_WasHeld;
            s_WasHeld = s_Held;
            s_KeysDown.Clear(); s_KeysDown.UnionWith(s_Keys.Except(s_WasKeys));
            s_WasKeys.Clear(); s_WasKeys.UnionWith(s_Keys);
        }
        internal static void Clear()
        {
            s_Pointer = Vector3.zero;
            s_Held = s_WasHeld = s_Down = s_Up = false;
            s_Keys.Clear(); s_WasKeys.Clear(); s_KeysDown.Clear();
        }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(EngineHost.DataPath); return EngineHost.DataPath; }
        }
        /// <summary>
        /// Only records the URL on EngineHost, whereas Unity would open it in a browser.
        /// </summary>
        public static void OpenURL(string url) => EngineHost.LastOpenedUrl = url;
        /// <summary>
        /// Only sets a flag on EngineHost, whereas a Unity player would exit.
        /// </summary>
        public static void Quit() => EngineHost.QuitCalled = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }

    /// <summary>Kept in PlayerPrefs.json under the data path; written on every change.</summary>
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        private static Store s_Store;
        internal static string s_LoadedFrom;

        private static string FilePath => Path.Combine(EngineHost.DataPath, "PlayerPrefs.json");
        private static Store Data
        {
            get
            {
                if (s_Store == null || s_LoadedFrom != EngineHost.DataPath)
                {
                    s_LoadedFrom = EngineHost.DataPath;
                    s_Store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                }
                return s_Store;
            }
        }
        private static void Remove(string key) { Data.ints.Remove(key); Data.strings.Remove(key); }

        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;
        /// <summary>
        /// Every set writes the whole file at once, whereas Unity keeps changes in memory until
        /// Save or quit.
        /// </summary>
        public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value; Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(EngineHost.DataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }

    /// <summary>Reads AppContext.BaseDirectory/Resources/&lt;path&gt;.&lt;any extension&gt; as a Sprite named after the file; the same sprite comes back for the same file.</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            // A missing folder makes Directory.GetFiles throw here, and any T is handed a Sprite,
            // so a T that Sprite does not derive from fails the cast; Unity returns null in both
            // cases.
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
            if (file == null) return null;
            if (!s_Loaded.TryGetValue(file, out Object asset))
            {
                asset = new Sprite();
                asset.name = Path.GetFileNameWithoutExtension(file);
                s_Loaded[file] = asset;
            }
            return (T)asset;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public static class SceneManager
    {
        internal static string s_Active = "SceneMainScreen";
        internal static readonly List<(string name, AsyncOperation op)> s_Pending = new List<(string, AsyncOperation)>();

        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene(s_Active);
        /// <summary>At once: every root scene object not kept by DontDestroyOnLoad is destroyed, then sceneLoaded fires.</summary>
        public static void LoadScene(string sceneName)
        {
            // The load is done at once, whereas Unity's LoadScene takes effect in the next frame.
            s_Active = sceneName;
            EngineHost.DestroySceneObjects();
            try { sceneLoaded?.Invoke(new Scene(sceneName), LoadSceneMode.Single); }
            catch (Exception e) { EngineHost.Report(e); }
        }
        /// <summary>Loads at the start of the next frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            s_Pending.Add((sceneName, op));
            return op;
        }
        internal static void ClearHandlers() => sceneLoaded = null;
    }
}
