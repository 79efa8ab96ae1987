// Stand-in for Unity's engine (UnityEngine.dll): Resources (TextAssets read from the game's data folder, blank
// placeholders for missing prefabs and art, a prefab's view filling its placeholder), AssetBundle, PlayerPrefs (kept
// in a file), Application and Debug.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        internal TextAsset(string name, byte[] bytes) { this.name = name; m_Bytes = bytes; }

        public byte[] bytes { get { return m_Bytes; } }
        public string text { get { return Decode(m_Bytes); } }

        // UTF-8 text, a byte-order mark skipped (WWW.text reads its bytes the same way).
        internal static string Decode(byte[] b)
        {
            int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(b, skip, b.Length - skip);
        }

        public override string ToString() { return text; }
    }

    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".txt", ".xml", ".bytes", ".json" };
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private static string s_DataPath;

        /// <summary>The game's data folder that Load reads TextAssets from (settable).</summary>
        public static string DataPath
        {
            get
            {
                if (s_DataPath == null) s_DataPath = DefaultDataPath();
                return s_DataPath;
            }
            set { s_DataPath = value; cache.Clear(); }
        }

        private static string DefaultDataPath()
        {
            string beside = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (Directory.Exists(beside)) return beside;
            for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
            {
                string candidate = Path.Combine(d.FullName, "src", "Resources");
                if (Directory.Exists(candidate)) return candidate;
            }
            return beside;
        }

        internal static void ClearCache() { cache.Clear(); }

        // Forgets the loaded text files (read again when next asked for); prefabs stay, the game still holds them.
        public static AsyncOperation UnloadUnusedAssets()
        {
            foreach (string key in new List<string>(cache.Keys))
                if (key.StartsWith("text:")) cache.Remove(key);
            return new AsyncOperation();
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (Path.IsPathRooted(path)) return null;   // only paths inside the Resources folders load, as in Unity
            Type type = systemTypeInstance ?? typeof(Object);
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                TextAsset text = LoadText(path);
                if (text != null || type == typeof(TextAsset)) return text;
            }
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Placeholder(path);
                return type == typeof(Object) || type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
            }
            return BlankAsset(path, type);
        }

        private static TextAsset LoadText(string path)
        {
            string key = "text:" + path;
            Object found;
            if (cache.TryGetValue(key, out found) && found != null) return (TextAsset)found;
            foreach (string ext in TextExtensions)
            {
                string file = FindFile(DataPath, path + ext);
                if (file == null) continue;
                TextAsset asset = new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
                cache[key] = asset;
                return asset;
            }
            return null;
        }

        // Unity's resource paths ignore case; so does this lookup.
        internal static string FindFile(string folder, string relative)
        {
            string exact = Path.Combine(folder, relative);
            if (File.Exists(exact)) return exact;
            string current = folder;
            string[] parts = relative.Replace('\\', '/').Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(current)) return null;
                string next = null;
                IEnumerable<string> entries = i == parts.Length - 1 ? Directory.EnumerateFiles(current) : Directory.EnumerateDirectories(current);
                foreach (string e in entries)
                    if (string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase)) { next = e; break; }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        // Missing prefab: a blank GameObject named after its path, the same one each time, holding what its view
        // "<path>.prefab" in the data folder gives it (see Prefab).
        internal static GameObject Placeholder(string path)
        {
            string key = "prefab:" + path;
            Object found;
            if (cache.TryGetValue(key, out found) && found != null) return (GameObject)found;
            GameObject go = new GameObject(Path.GetFileName(path.TrimEnd('/')), true);
            go.placeholder = true;
            cache[key] = go;
            string view = FindFile(DataPath, path.TrimEnd('/') + ".prefab");
            if (view != null) Prefab.Build(go, File.ReadAllText(view));
            return go;
        }

        // Missing art (texture, clip, material...): a blank one of the asked type.
        private static Object BlankAsset(string path, Type type)
        {
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null) return null;
            string key = type.FullName + ":" + path;
            Object found;
            if (cache.TryGetValue(key, out found) && found != null) return found;
            Object blank = (Object)Activator.CreateInstance(type);
            blank.name = Path.GetFileName(path);
            cache[key] = blank;
            return blank;
        }
    }

    public class AssetBundle : Object
    {
        internal AssetBundle(string name) { this.name = name; }

        public Object mainAsset { get { return Resources.Placeholder(name); } }

        public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;
        private static string loadedFrom;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        // Kept as { key: [kind, text] }, kind i (int), f (float) or s (string); reloaded when the folder changes.
        private static Dictionary<string, object> Values
        {
            get
            {
                string file = FilePath;
                if (values != null && loadedFrom == file) return values;
                values = new Dictionary<string, object>();
                loadedFrom = file;
                if (!File.Exists(file)) return values;
                foreach (KeyValuePair<string, string[]> p in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file)))
                {
                    if (p.Value[0] == "i") values[p.Key] = int.Parse(p.Value[1], CultureInfo.InvariantCulture);
                    else if (p.Value[0] == "f") values[p.Key] = float.Parse(p.Value[1], CultureInfo.InvariantCulture);
                    else values[p.Key] = p.Value[1];
                }
                return values;
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            Dictionary<string, string[]> saved = new Dictionary<string, string[]>();
            foreach (KeyValuePair<string, object> p in Values)
            {
                string kind = p.Value is int ? "i" : p.Value is float ? "f" : "s";
                saved[p.Key] = new string[] { kind, Convert.ToString(p.Value, CultureInfo.InvariantCulture) };
            }
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(saved));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
    }

    public static class Application
    {
        private static string s_PersistentDataPath;
        private static string s_StreamingAssetsPath;

        /// <summary>Folder for saved data (PlayerPrefs too); default "persistent" under the working directory, settable.</summary>
        public static string persistentDataPath
        {
            get { return s_PersistentDataPath ?? Path.Combine(Directory.GetCurrentDirectory(), "persistent"); }
            set { s_PersistentDataPath = value; }
        }

        /// <summary>Default "StreamingAssets" under the working directory, settable.</summary>
        public static string streamingAssetsPath
        {
            get { return s_StreamingAssetsPath ?? Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets"); }
            set { s_StreamingAssetsPath = value; }
        }

        public static string productName { get; } = "Game";
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>The stand-in device is on a local network.</summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        // No browser on this device: the request is written to the console.
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
    }
}
