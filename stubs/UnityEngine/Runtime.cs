// Stand-in for Unity's runtime services: Time, Debug, Application, PlayerPrefs (a plain text file, one
// key and value a line), Resources (blank placeholders), SceneManager with AsyncOperation, the yield
// instructions of coroutines, Input (keys the start presses; no axis is moved, so GetAxis is 0: only
// wheelcontrol reads it, and no scene places wheelcontrol) and the serialization attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityStandIn;

namespace UnityEngine
{
    public static class Time
    {
        public const float FrameSeconds = 1f / 30f;
        /// <summary>
        /// Every frame lasts exactly 1/30 s. Unity's deltaTime is the measured length of the last
        /// frame, scaled by timeScale.
        /// </summary>
        public static float deltaTime => FrameSeconds;
        public static float unscaledDeltaTime => FrameSeconds;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public static class Application
    {
        /// <summary>Setting UNITY_PERSISTENT_DATA_PATH; by default PersistentData under the working folder.</summary>
        public static string persistentDataPath =>
            Setting("UNITY_PERSISTENT_DATA_PATH", "PersistentData");
        /// <summary>Setting UNITY_STREAMING_ASSETS_PATH; by default StreamingAssets under the working folder.</summary>
        public static string streamingAssetsPath =>
            Setting("UNITY_STREAMING_ASSETS_PATH", "StreamingAssets");

        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string productName => "CarBattle";
        public static string version => "1.0";

        static string Setting(string name, string folder)
        {
            string path = Environment.GetEnvironmentVariable(name);
            return Path.GetFullPath(string.IsNullOrEmpty(path) ? folder : path).Replace('\\', '/');
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs.txt under Application.persistentDataPath: one "key=value" a line. As in Unity,
    /// changes are written by Save (the start saves after each command), not on every set.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;
        static bool dirty;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = new Dictionary<string, string>();
                    dirty = false;
                    if (File.Exists(loadedFrom))
                    {
                        foreach (string line in File.ReadAllLines(loadedFrom))
                        {
                            int eq = line.IndexOf('=');
                            if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1).Replace("\\n", "\n");
                        }
                    }
                }
                return values;
            }
        }

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static void DeleteKey(string key)
        {
            dirty |= Values.Remove(key);
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            dirty = true;
        }

        public static void Save()
        {
            if (!dirty) return;
            dirty = false;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            var lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in Values) lines.Add(kv.Key + "=" + kv.Value.Replace("\n", "\\n"));
            File.WriteAllLines(FilePath, lines);
        }
    }

    /// <summary>Every path loads a blank asset named after its last part, the same one each time.</summary>
    public static class Resources
    {
        /// <summary>
        /// It never returns null, even for a path that has no asset, where Unity gives null.
        /// </summary>
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(GameObject));
        public static Object Load(string path, Type type) => Engine.LoadAsset(path, type);
        /// <summary>
        /// Nothing is unloaded, and the operation comes back already finished. Unity frees
        /// unreferenced assets over the following frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator>();
        internal MonoBehaviour owner;
        internal bool done;
        internal object waitingOn;
        internal float resumeAt;
        internal System.Collections.IEnumerator routine;
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        internal string sceneName;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeOnLoadMethodAttribute() { }
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { }
    }

    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }

    /// <summary>
    /// Only these keys exist, numbered from 0. Unity's KeyCode has far more members with other
    /// numeric values, so int casts of keys do not match Unity.
    /// </summary>
    public enum KeyCode { None, B, C, E, G, M, P, T, Mouse0 }

    /// <summary>Keys are pressed by the start (UnityStandIn.Engine.PressKey): down for one frame.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static float GetAxis(string axisName) => 0f;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.QueueScene(sceneName);
    }
}
