// Stand-in for UnityEngine.SceneManagement: there are no scene files; a scene is a builder the host
// registers by name (and build index). A load runs at the next frame, as Unity's does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene : IEquatable<Scene>
    {
        internal int handle;
        internal static readonly Scene dontDestroy = new Scene { handle = -1 };
        public string name => SceneManager.Entry(this)?.name ?? (handle == -1 ? "DontDestroyOnLoad" : "");
        public int buildIndex => SceneManager.Entry(this)?.buildIndex ?? -1;
        public bool isLoaded => SceneManager.loaded.Contains(this);
        public bool IsValid() => handle != 0;
        public GameObject[] GetRootGameObjects() { Scene self = this; return Host.sceneObjects.Where(g => g && g._scene == self && g.transform.parent == null).ToArray(); }
        public int rootCount => GetRootGameObjects().Length;
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public bool Equals(Scene o) => handle == o.handle;
        public override bool Equals(object o) => o is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        internal class SceneEntry { public string name; public int buildIndex; public Action build; }
        private static readonly List<SceneEntry> _registered = new List<SceneEntry>();
        private static readonly Dictionary<int, SceneEntry> _byHandle = new Dictionary<int, SceneEntry>();
        internal static readonly List<Scene> loaded = new List<Scene>();
        private static readonly List<(SceneEntry entry, LoadSceneMode mode, AsyncOperation op)> _pending = new List<(SceneEntry, LoadSceneMode, AsyncOperation)>();
        private static Scene _active = new Scene { handle = 1 };
        private static int _nextHandle = 2;

        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityEngine.Events.UnityAction<Scene> sceneUnloaded;
        public static event UnityEngine.Events.UnityAction<Scene, Scene> activeSceneChanged;

        /// <summary>Host: registers a scene by name; its build index is the order of registration.</summary>
        public static void Register(string name, Action build) => _registered.Add(new SceneEntry { name = name, buildIndex = _registered.Count, build = build });
        public static int sceneCount => loaded.Count;
        public static int sceneCountInBuildSettings => _registered.Count;
        internal static SceneEntry Entry(Scene s) => _byHandle.TryGetValue(s.handle, out SceneEntry e) ? e : null;
        public static Scene GetActiveScene() => _active;
        /// <summary>
        /// Any scene becomes active here, loaded or not, and the call always returns true; Unity
        /// returns false for a scene that is not loaded.
        /// </summary>
        public static bool SetActiveScene(Scene s) { Scene old = _active; _active = s; activeSceneChanged?.Invoke(old, s); return true; }
        public static Scene GetSceneAt(int index) => loaded[index];
        public static Scene GetSceneByName(string name) => loaded.FirstOrDefault(s => s.name == name);

        /// <summary>
        /// A name that was never registered throws ArgumentException here, and so do an index out
        /// of range in the overload below and the loads that use them; Unity only logs this message
        /// as an error.
        /// </summary>
        private static SceneEntry Find(string name) => _registered.FirstOrDefault(e => e.name == name) ?? throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
        private static SceneEntry Find(int index) => index >= 0 && index < _registered.Count ? _registered[index] : throw new ArgumentException("Scene with build index " + index + " couldn't be loaded");

        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single) => _pending.Add((Find(name), mode, new AsyncOperation()));
        public static void LoadScene(int index, LoadSceneMode mode = LoadSceneMode.Single) => _pending.Add((Find(index), mode, new AsyncOperation()));
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single) { var op = new AsyncOperation(); _pending.Add((Find(name), mode, op)); return op; }
        public static AsyncOperation LoadSceneAsync(int index, LoadSceneMode mode = LoadSceneMode.Single) { var op = new AsyncOperation(); _pending.Add((Find(index), mode, op)); return op; }

        /// <summary>Host: loads a scene at once (the first scene of the game).</summary>
        public static void LoadNow(string name, LoadSceneMode mode = LoadSceneMode.Single) => Load(Find(name), mode);

        internal static void ProcessPendingLoads()
        {
            while (_pending.Count > 0)
            {
                var p = _pending[0];
                _pending.RemoveAt(0);
                Load(p.entry, p.mode);
                p.op.Complete();
            }
        }

        private static void Load(SceneEntry entry, LoadSceneMode mode)
        {
            var scene = new Scene { handle = _nextHandle++ };
            _byHandle[scene.handle] = entry;
            if (mode == LoadSceneMode.Single)
            {
                foreach (Scene old in loaded.ToList())
                {
                    foreach (GameObject go in old.GetRootGameObjects()) Host.DestroyNow(go);
                    loaded.Remove(old);
                    sceneUnloaded?.Invoke(old);
                }
            }
            loaded.Add(scene);
            Scene previous = _active;
            if (mode == LoadSceneMode.Single) _active = scene;
            Host.loadingScene = scene;
            try { Host.Build(entry.build); }
            finally { Host.loadingScene = null; }
            if (mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(previous, scene);
            sceneLoaded?.Invoke(scene, mode);
        }

        internal static void Reset()
        {
            loaded.Clear(); _pending.Clear(); _byHandle.Clear(); _registered.Clear();
            _active = new Scene { handle = 1 };
            sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
        }
    }
}
