// Stand-in for the engine's native side: the player loop (lifecycle messages in Unity's order,
// coroutines, Invoke, deferred Destroy, scene loads), Instantiate's cloning, and the calls a host
// (the start or a test) makes to build scenes, step frames and reset the world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeAt;
        internal bool stopped, done;
    }

    /// <summary>The engine's side of the game: what Unity's native player does, driven by the host.</summary>
    public static class Host
    {
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<Object> assets = new List<Object>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<Behaviour> pendingStart = new List<Behaviour>();
        internal static SceneManagement.Scene? loadingScene;
        private static int _suspend;
        private static readonly List<Component> _suspended = new List<Component>();
        private static readonly List<(float at, Action action)> _scheduled = new List<(float, Action)>();
        private static float _fixedAccumulator;

        /// <summary>Frame length the host steps by, in unscaled seconds.</summary>
        public static float frameTime = 1f / 30f;
        /// <summary>Set when the game asked to quit (Application.Quit).</summary>
        public static bool quitRequested;
        /// <summary>Exceptions thrown by game callbacks: logged as Unity does; tests may rethrow.</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();
        public static bool rethrow;

        internal class InvokeEntry { public MonoBehaviour owner; public string method; public float at, repeat; }

        /// <summary>Destroys every object and clears the engine's state (between tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in sceneObjects.ToArray()) if (go && go.transform.parent == null) DestroyNow(go);
            sceneObjects.Clear(); assets.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear();
            pendingStart.Clear(); _scheduled.Clear(); _suspended.Clear(); _suspend = 0; exceptions.Clear();
            loadingScene = null; quitRequested = false; _fixedAccumulator = 0f;
            Time.Reset(); Input.Reset(); GUI.labels.Clear(); GUI.buttons.Clear();
            SceneManagement.SceneManager.Reset();
            Application.Reset();
        }

        /// <summary>Runs a builder with Awake/OnEnable held back, then sends them to what it made, as a scene load does.</summary>
        public static void Build(Action builder)
        {
            _suspend++;
            try { builder(); }
            finally { _suspend--; }
            if (_suspend == 0)
            {
                var list = _suspended.ToList();
                _suspended.Clear();
                foreach (Component c in list) if (c && c.gameObject.activeInHierarchy) Awaken(c);
            }
        }

        /// <summary>Marks a GameObject as an asset (a prefab): outside every scene, never awoken; Instantiate makes live copies.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go._asset = true;
            sceneObjects.Remove(go);
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) { t.gameObject._asset = true; sceneObjects.Remove(t.gameObject); }
            return go;
        }

        /// <summary>
        /// An asset as the player loads it: its serialized values first, then Awake and OnEnable
        /// (CreateInstance sends them at once, before any value is set).
        /// </summary>
        public static T Asset<T>(Action<T> serialized) where T : ScriptableObject
        {
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            serialized(asset);
            Call(asset, FindMethod(typeof(T), "Awake", 0), null);
            Call(asset, FindMethod(typeof(T), "OnEnable", 0), null);
            return asset;
        }

        /// <summary>Runs the player loop for the given seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / frameTime));
            for (int i = 0; i < frames && !quitRequested; i++) Step();
        }

        /// <summary>One frame, in Unity's order.</summary>
        public static void Step()
        {
            Time.Advance(frameTime);
            // A scene asked for during a frame loads at the next one, after the Starts due in this one.
            RunStarts();
            SceneManagement.SceneManager.ProcessPendingLoads();
            RunStarts();
            _fixedAccumulator += Time.deltaTime;
            while (_fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
            }
            Broadcast("Update");
            foreach (var s in _scheduled.Where(s => s.at <= Time.time).ToList()) { _scheduled.Remove(s); s.action(); }
            RunInvokes();
            ResumeCoroutines(false);
            Broadcast("LateUpdate");
            // OnGUI: a pass for the press, if any, then the repaint's, as Unity's events do.
            if (GUI.pressed != null) { Broadcast("OnGUI"); GUI.pressed = null; }
            GUI.labels.Clear(); GUI.buttons.Clear();
            Broadcast("OnGUI");
            ResumeCoroutines(true);
            FlushDestroys();
            Input.EndFrame();
        }

        internal static void Schedule(float at, Action action) => _scheduled.Add((at, action));

        private static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                var list = pendingStart.ToList();
                pendingStart.Clear();
                foreach (Behaviour b in list)
                {
                    if (!b || b._started) continue;
                    if (!b.isActiveAndEnabled) { continue; }
                    b._started = true;
                    Send(b, "Start");
                }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (GameObject go in sceneObjects.ToArray())
            {
                if (!go || !go.activeInHierarchy) continue;
                foreach (Component c in go._components.ToArray())
                    if (c is MonoBehaviour b && b && b.enabled && b._started) Send(b, message);
            }
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToList())
            {
                if (!invokes.Contains(e) || e.at > Time.time) continue;
                if (!e.owner) { invokes.Remove(e); continue; }
                if (e.repeat > 0f) e.at += e.repeat; else invokes.Remove(e);
                if (e.owner.gameObject.activeInHierarchy) Send(e.owner, e.method);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
            => invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + time, repeat = repeat });

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            if (routine == null) { co.done = true; return co; }
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            switch (co.waitingOn)
            {
                case null: return !endOfFrame;
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= co.resumeAt;
                case Coroutine other: return !endOfFrame && (other.done || other.stopped || !other.owner);
                case AsyncOperation op: return !endOfFrame && op.isDone;
                default: return !endOfFrame;
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.stopped || co.done || !co.owner || !co.owner.gameObject.activeInHierarchy) { co.stopped = true; continue; }
                if (Ready(co, endOfFrame)) Advance(co);
            }
            coroutines.RemoveAll(c => c.stopped || c.done);
        }

        private static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0 && !co.stopped)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); co.stopped = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                // Nested routines and custom instructions (WaitForSecondsRealtime, WaitUntil, WaitWhile) run as enumerators.
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitingOn = y;
                if (y is WaitForSeconds ws) co.resumeAt = Time.time + ws.seconds;
                return;
            }
            co.done = true;
        }

        // ---- lifecycle ----

        internal static void ComponentAdded(Component c)
        {
            if (_suspend > 0) { _suspended.Add(c); return; }
            if (c.gameObject.activeInHierarchy) Awaken(c);
        }

        private static void Awaken(Component c)
        {
            if (!(c is Behaviour b) || b._awoken) return;
            b._awoken = true;
            if (c is MonoBehaviour) Send(b, "Awake");
            if (b && b.enabled && b.gameObject.activeInHierarchy) Enable(b);
        }

        private static void Enable(Behaviour b)
        {
            if (b._onEnableCalled) return;
            b._onEnableCalled = true;
            if (b is MonoBehaviour) Send(b, "OnEnable");
            if (!b._started) pendingStart.Add(b);
        }

        private static void Disable(Behaviour b)
        {
            if (!b._onEnableCalled) return;
            b._onEnableCalled = false;
            if (b is MonoBehaviour) Send(b, "OnDisable");
        }

        internal static void RefreshEnabled(Behaviour b)
        {
            if (!b.gameObject.activeInHierarchy || !b._awoken) { if (!b._awoken && b.enabled && b.gameObject.activeInHierarchy && _suspend == 0) Awaken(b); return; }
            if (b.enabled) Enable(b); else Disable(b);
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (go._asset) return;
            if (active)
            {
                if (_suspend > 0) return;
                foreach (Component c in go._components.ToArray())
                {
                    if (!(c is Behaviour b) || !c) continue;
                    if (!b._awoken) Awaken(b); else if (b.enabled) Enable(b);
                }
            }
            else
            {
                foreach (Component c in go._components.ToArray()) if (c is Behaviour b && c) Disable(b);
                foreach (Coroutine co in coroutines) if (co.owner != null && co.owner.gameObject == go) co.stopped = true;
            }
            foreach (Transform child in go.transform._children.ToArray())
                if (child.gameObject._activeSelf) ActivationChanged(child.gameObject, active);
        }

        internal static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o._destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform._children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go._components.ToArray())
                {
                    if (c is Behaviour b && !b._destroyed)
                    {
                        if (go.activeInHierarchy) Disable(b);
                        if (b._awoken && b is MonoBehaviour) Send(b, "OnDestroy");
                    }
                    c._destroyed = true;
                }
                go._destroyed = true;
                go.transform._parent?._children.Remove(go.transform);
                sceneObjects.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is Behaviour b)
                {
                    if (c.gameObject.activeInHierarchy) Disable(b);
                    if (b._awoken && b is MonoBehaviour) Send(b, "OnDestroy");
                }
                c._destroyed = true;
                c.gameObject._components.Remove(c);
            }
            else
            {
                o._destroyed = true;
                if (o is ScriptableObject) Call(o, FindMethod(o.GetType(), "OnDestroy", 0), null);
                assets.Remove(o);
            }
            coroutines.ForEach(co => { if (co.owner == (object)o || (o is GameObject g && co.owner != null && co.owner._gameObject == g)) co.stopped = true; });
        }

        /// <summary>Sends a message by name to every live component of every live object (OnApplicationPause, OnApplicationQuit).</summary>
        public static void SendToAll(string message, params object[] args)
        {
            foreach (GameObject go in sceneObjects.ToArray())
                if (go && go.activeInHierarchy)
                    foreach (Component c in go._components.ToArray())
                        if (c is MonoBehaviour b && b && b.enabled)
                        {
                            MethodInfo m = FindMethod(b.GetType(), message, args.Length);
                            if (m != null) Call(b, m, args.Length > 0 ? args : null);
                        }
        }

        private static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (_methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
                if (found != null) break;
            }
            return _methods[key] = found;
        }

        internal static void Send(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message, 0);
            if (m == null) return;
            object result = Call(c, m, null);
            if (result is IEnumerator routine && c is MonoBehaviour mb && mb.gameObject.activeInHierarchy) StartCoroutine(mb, routine);
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        private static void Report(Exception e)
        {
            exceptions.Add(e);
            if (rethrow) ExceptionDispatchInfo.Capture(e).Throw();
            Debug.LogException(e);
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, bool placed = false, Vector3 position = default, Quaternion rotation = default)
        {
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopySerialized(so, copy, new Dictionary<object, object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneHierarchy(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component src && !(src is Transform)) CopySerialized(src, pair.Value, map);
            clone.transform.SetParent(parent, worldPositionStays);
            if (placed) { clone.transform.position = position; clone.transform.rotation = rotation; }
            var created = map.Values.OfType<Component>().Where(c => !(c is Transform)).ToList();
            foreach (Component c in created) ComponentAdded(c);
            return original is GameObject ? clone : (Object)map[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(true) { name = source.name, tag = source.tag, layer = source.layer };
            go._activeSelf = source._activeSelf;
            go._scene = loadingScene ?? SceneManagement.SceneManager.GetActiveScene();
            map[source] = go;
            foreach (Component c in source._components)
            {
                if (!c) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
                if (c is Transform st)
                {
                    var t = (Transform)copy;
                    t._localPosition = st._localPosition; t._localRotation = st._localRotation; t._localScale = st._localScale;
                    if (st is RectTransform sr) CopySerialized(sr, t, map);
                }
            }
            sceneObjects.Add(go);
            foreach (Transform child in source.transform._children)
            {
                GameObject cc = CloneHierarchy(child.gameObject, map);
                cc.transform._parent = go.transform;
                go.transform._children.Add(cc.transform);
            }
            return go;
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || f.IsLiteral) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return SerializableType(f.FieldType);
        }

        private static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer || t == typeof(object)) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            // Any non-generic struct counts as serialized here, while Unity serializes a
            // user-defined struct only when it carries [Serializable]. Generic structs pass here
            // only when they come from the UnityEngine namespace.
            if (t.IsValueType) return !t.IsGenericType || t.Namespace == "UnityEngine";
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract;
        }

        /// <summary>The serialized fields, base class first, each class in declaration order.</summary>
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            var fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                fields.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(IsSerialized));
            return fields;
        }

        private static void CopySerialized(object src, object dst, Dictionary<object, object> map)
        {
            (src as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            foreach (FieldInfo f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
            (dst as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        private static object CopyValue(object v, Dictionary<object, object> map)
        {
            // A null field of a plain serializable class stays null in the clone here, whereas
            // Unity's serializer gives such a field a new instance when it instantiates.
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (v.GetType().IsValueType) return v;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            object inst = v.GetType().GetConstructor(Type.EmptyTypes) != null
                ? Activator.CreateInstance(v.GetType(), true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
            CopySerialized(v, inst, map);
            return inst;
        }
    }
}
