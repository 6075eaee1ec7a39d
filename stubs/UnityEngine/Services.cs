// Stand-in for Unity's static services: Time (scaled and unscaled, stepped by the host), Debug
// (prints), Application, Screen (with a safe area), Input (touches the host gives), PlayerPrefs
// (kept in a file, or in memory for tests), JsonUtility (Unity's field rules, on Newtonsoft.Json)
// and Resources (text assets from the game's Resources folders).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        /// <summary>
        /// Counts from the host's start, not from the last scene load: unlike Unity's, it does not
        /// restart when a scene loads.
        /// </summary>
        public static float timeSinceLevelLoad => time;
        public static float fixedTime => time;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        /// <summary>
        /// This is the raw deltaTime of the last step; Unity smooths it over several frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static int frameCount { get; private set; }
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            // maximumDeltaTime is never applied: a host step of 1 second gives deltaTime 1 at
            // timeScale 1, where Unity would cap it at about 0.333.
            deltaTime = dt * timeScale;
            unscaledTime += dt;
            time += deltaTime;
            frameCount++;
        }
        internal static void Reset() { time = unscaledTime = deltaTime = unscaledDeltaTime = 0f; timeScale = 1f; fixedDeltaTime = 0.02f; frameCount = 0; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>Where log lines go; the start prints warnings and errors only, tests may listen.</summary>
        public static Action<LogType, string> logger = (type, text) => { if (type != LogType.Log) Console.Error.WriteLine(type + ": " + text); };
        public static event Action<string, string, LogType> onLog;
        public static bool isDebugBuild => true;
        private static void Write(LogType type, string text) { logger?.Invoke(type, text); onLog?.Invoke(text, "", type); }
        public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogFormat(Object context, string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString());
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogWarningFormat(Object context, string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message?.ToString());
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogErrorFormat(Object context, string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception e) => Write(LogType.Exception, e.ToString());
        public static void LogException(Exception e, Object context) => LogException(e);
        public static void Assert(bool condition, object message = null) { if (!condition) Write(LogType.Assert, message?.ToString() ?? "Assertion failed"); }
        public static void DrawLine(Vector3 a, Vector3 b, Color c = default, float d = 0f) { }
        public static void DrawRay(Vector3 a, Vector3 b, Color c = default, float d = 0f) { }
        public static void Break() { }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>The build is the iOS one; a host may set another platform for a runtime branch.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.IPhonePlayer;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isMobilePlatform => platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.Android;
        public static string identifier => "com.tordatra.trickshot";
        public static string productName => "TrickShot";
        public static string version => "1.0";
        public static string persistentDataPath => Path.Combine(Path.GetTempPath(), "TrickShot");
        /// <summary>An existing folder, as on a device.</summary>
        public static string temporaryCachePath => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "TrickShot", "Cache")).FullName;
        public static string dataPath => AppContext.BaseDirectory;
        public static int targetFrameRate { get; set; } = 30;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool runInBackground { get; set; }
        /// <summary>URLs the game asked to open, in order.</summary>
        public static readonly List<string> openedUrls = new List<string>();
        public static event Action<string, string, LogType> logMessageReceived { add => Debug.onLog += value; remove => Debug.onLog -= value; }
        public static event Action quitting;
        /// <summary>
        /// The page opens in another app: this one loses focus and pauses, and the player comes back to
        /// it at the next frame.
        /// </summary>
        public static void OpenURL(string url)
        {
            openedUrls.Add(url);
            Host.SendToAll("OnApplicationFocus", false);
            Host.SendToAll("OnApplicationPause", true);
            Host.Schedule(Time.time, () =>
            {
                Host.SendToAll("OnApplicationPause", false);
                Host.SendToAll("OnApplicationFocus", true);
            });
        }
        public static void Quit()
        {
            if (Host.quitRequested) return;
            Host.SendToAll("OnApplicationQuit");
            quitting?.Invoke();
            PlayerPrefs.Save();
            Host.quitRequested = true;
        }
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
        internal static void Reset() { openedUrls.Clear(); platform = RuntimePlatform.IPhonePlayer; systemLanguage = SystemLanguage.English; }
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Screen
    {
        /// <summary>An iPhone X in portrait, its notch and home bar outside the safe area; a host may change them.</summary>
        public static int width { get; set; } = 1125;
        public static int height { get; set; } = 2436;
        public static Rect safeArea { get; set; } = new Rect(0, 102, 1125, 2202);
        public static float dpi { get; set; } = 458f;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; } = true;
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }
    public enum KeyCode { None = 0, Escape = 27, Space = 32, Mouse0 = 323 }

    /// <summary>Input the host gives: one finger (also the left mouse button) and keys.</summary>
    public static class Input
    {
        private static bool _down, _pressed, _up;
        private static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; }
        /// <summary>Host: a finger touches the screen (held until Release).</summary>
        public static void Press(Vector2 position) { mousePosition = position; _down = _pressed = true; }
        /// <summary>Host: the finger leaves the screen.</summary>
        public static void Release() { if (_pressed) { _pressed = false; _up = true; } }
        /// <summary>Host: a key goes down for one frame.</summary>
        public static void Key(KeyCode key) => _keysDown.Add(key);
        public static bool GetMouseButton(int button) => button == 0 && _pressed;
        public static bool GetMouseButtonDown(int button) => button == 0 && _down;
        public static bool GetMouseButtonUp(int button) => button == 0 && _up;
        public static bool GetKeyDown(KeyCode key) => _keysDown.Contains(key);
        /// <summary>
        /// True only in the frame the host gives the key, just as GetKeyDown is; Unity keeps GetKey
        /// true for as long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => _keysDown.Contains(key);
        /// <summary>
        /// Always false in this stub; Unity is true in the frame a key is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool anyKeyDown => _down || _keysDown.Count > 0;
        public static int touchCount => _pressed || _up ? 1 : 0;
        public static bool touchSupported => true;
        /// <summary>
        /// Any index gives the one finger, so no index is ever out of range; Unity throws for an
        /// index at or above touchCount.
        /// </summary>
        public static Touch GetTouch(int index) => new Touch
        {
            position = mousePosition,
            phase = _down ? TouchPhase.Began : _up ? TouchPhase.Ended : TouchPhase.Stationary,
            tapCount = 1
        };
        internal static void EndFrame() { _down = _up = false; _keysDown.Clear(); }
        internal static void Reset() { _down = _pressed = _up = false; _keysDown.Clear(); }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values = new Dictionary<string, object>();
        private static string _path;

        /// <summary>Host: keep the prefs in this file (loaded now, written on Save); null keeps them in memory.</summary>
        public static void UseFile(string path)
        {
            _path = path;
            _values = new Dictionary<string, object>();
            if (path != null && File.Exists(path))
                foreach (var pair in JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)))
                    _values[pair.Key] = pair.Value is long l ? (int)l : pair.Value is double d ? (float)d : pair.Value;
        }

        public static void SetInt(string key, int value) => _values[key] = value;
        public static void SetFloat(string key, float value) => _values[key] = value;
        public static void SetString(string key, string value) => _values[key] = value ?? "";
        public static int GetInt(string key, int defaultValue = 0) => _values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => _values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => _values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => _values.ContainsKey(key);
        public static void DeleteKey(string key) => _values.Remove(key);
        public static void DeleteAll() => _values.Clear();
        public static void Save()
        {
            if (_path == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path)));
            File.WriteAllText(_path, JsonConvert.SerializeObject(_values, Formatting.Indented));
        }
    }

    /// <summary>Called around JsonUtility's and Instantiate's serialization, as Unity does.</summary>
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        private sealed class UnityRules : DefaultContractResolver
        {
            protected override JsonContract CreateContract(Type t)
            {
                bool plain = t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsArray
                    || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
                JsonContract contract = plain ? base.CreateContract(t) : CreateObjectContract(t);
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(t))
                {
                    contract.OnSerializingCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                    contract.OnDeserializedCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                }
                return contract;
            }
            protected override List<MemberInfo> GetSerializableMembers(Type t) => Host.SerializedFields(t).Cast<MemberInfo>().ToList();
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
            {
                JsonProperty p = base.CreateProperty(member, ms);
                p.Readable = p.Writable = true;
                return p;
            }
        }
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityRules(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string ToJson(object obj, bool prettyPrint = false)
            => obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, Settings);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
            => string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject(json, type, Settings);
        public static void FromJsonOverwrite(string json, object target)
        {
            JsonConvert.PopulateObject(json, target, Settings);
            (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }
    }

    public static class Resources
    {
        /// <summary>Folders searched, in order: each Resources folder shipped beside the game's assembly.</summary>
        public static readonly List<string> roots = new List<string> { Path.Combine(AppContext.BaseDirectory, "Resources") };
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(TextAsset));
        public static Object Load(string path, Type type)
        {
            foreach (string root in roots)
            {
                string dir = Path.GetDirectoryName(Path.Combine(root, path));
                if (!Directory.Exists(dir)) continue;
                string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
                // Only text assets load: a request for any other type, such as a sprite or a
                // prefab, gives null here, where Unity would load that asset. The first file whose
                // name without extension matches is taken, whatever its extension.
                if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
                    return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }
        public static void UnloadAsset(Object asset) { }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.FindObjectsOfType<T>(true);
    }

    public static class SystemInfo
    {
        /// <summary>
        /// These values are fixed for every run; Unity reports those of the device the game runs
        /// on.
        /// </summary>
        public static string deviceUniqueIdentifier => "stand-in-device";
        public static string deviceModel => "iPhone10,3";
        public static string operatingSystem => "iOS 17.0";
        public static int systemMemorySize => 3072;
    }

    public static class Handheld
    {
        public static int vibrations { get; private set; }
        public static void Vibrate() => vibrations++;
    }
}
