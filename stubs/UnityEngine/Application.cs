// Stand-in for the Unity engine (UnityEngine): Application, Resources, PlayerPrefs, Debug, Time, Input, Screen and SystemInfo.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class Application
    {
        public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }
        public static string streamingAssetsPath { get { return EngineHost.StreamingAssetsPath; } }
        // The player would close; here the host decides when to stop running frames.
        public static void Quit()
        {
            Debug.Log("Application.Quit");
        }

        public static string loadedLevelName { get { return Engine.loadedLevelName; } }
        public static int loadedLevel { get { return Engine.loadedLevel; } }

        public static void LoadLevel(string name)
        {
            Engine.LoadLevel(name);
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return Engine.LoadLevel(levelName);
        }
    }

    // No asset files exist here: each path gives one blank placeholder of the asked type (the same one on every load).
    public sealed class Resources
    {
        private static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static void Reset()
        {
            loaded.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(GameObject));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            bool onGameObject = systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance);
            string key = onGameObject ? path : path + "|" + systemTypeInstance.FullName;
            Object found;
            if (!loaded.TryGetValue(key, out found) || !found)
            {
                if (onGameObject)
                {
                    found = new GameObject(name, false);
                }
                else if (systemTypeInstance.IsAbstract)
                {
                    return null;
                }
                else
                {
                    found = (Object)Activator.CreateInstance(systemTypeInstance, true);
                    found.objectName = name;
                }
                loaded[key] = found;
            }
            GameObject prefab = found as GameObject;
            if (prefab == null || systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object))
            {
                return found;
            }
            Component c = prefab.GetComponent(systemTypeInstance);
            if (c == null && !systemTypeInstance.IsAbstract)
            {
                c = Engine.AddComponent(prefab, systemTypeInstance, false);
            }
            return c;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded here: the operation comes back already finished at progress 1,
            // where Unity frees unreferenced assets over later frames.
            AsyncOperation op = new AsyncOperation();
            op.progress = 1f;
            op.isDone = true;
            return op;
        }
    }

    // Kept in memory and in PlayerPrefs.txt under persistentDataPath: one "key<TAB>type<TAB>value" a line, URI-escaped.
    public sealed class PlayerPrefs
    {
        private static Dictionary<string, KeyValuePair<char, string>> prefs;

        internal static void Forget()
        {
            prefs = null;
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        private static Dictionary<string, KeyValuePair<char, string>> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, KeyValuePair<char, string>>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length == 3 && parts[1].Length == 1)
                            {
                                prefs[Uri.UnescapeDataString(parts[0])] = new KeyValuePair<char, string>(parts[1][0], Uri.UnescapeDataString(parts[2]));
                            }
                        }
                    }
                }
                return prefs;
            }
        }

        private static void Set(string key, char type, string value)
        {
            Prefs[key] = new KeyValuePair<char, string>(type, value);
            // Each Set rewrites the whole PlayerPrefs.txt at once, where Unity's PlayerPrefs keep
            // changes in memory until Save is called or the player quits.
            Save();
        }

        private static string Get(string key, char type)
        {
            KeyValuePair<char, string> entry;
            return Prefs.TryGetValue(key, out entry) && entry.Key == type ? entry.Value : null;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static void SetString(string key, string value)
        {
            Set(key, 's', value ?? "");
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, 'i');
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string v = Get(key, 'f');
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, 's') ?? defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Prefs.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Prefs.Remove(key))
            {
                Save();
            }
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, KeyValuePair<char, string>> p in Prefs)
            {
                lines.Add(Uri.EscapeDataString(p.Key) + "\t" + p.Value.Key + "\t" + Uri.EscapeDataString(p.Value.Value));
            }
            File.WriteAllLines(FilePath, lines, new UTF8Encoding(false));
        }
    }

    public sealed class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    // The simulated clock: it moves only when the host runs frames.
    public sealed class Time
    {
        public static float time { get { return Engine.time; } }
        public static float deltaTime { get { return Engine.deltaTime; } }
    }

    public sealed class Input
    {
        internal static bool[] buttonDown = new bool[3];
        internal static bool[] buttonUp = new bool[3];

        public static Vector3 mousePosition { get { return EngineHost.MousePosition; } }

        public static bool GetMouseButtonDown(int button)
        {
            return buttonDown[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return buttonUp[button];
        }
    }

    public sealed class Screen
    {
        /// <summary>
        /// Fixed at 960 by 640 here, whatever the host window is, where Unity reports the current
        /// screen or window size; Camera's point conversions divide by these values.
        /// </summary>
        public static int width { get { return 960; } }
        public static int height { get { return 640; } }
    }

    public sealed class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return EngineHost.DeviceUniqueIdentifier; } }

        public static int systemMemorySize
        {
            // This is the garbage collector's figure for memory it may use, in megabytes, not the
            // device RAM that Unity reports; for example, 8589934592 bytes gives 8192.
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }
    }
}
