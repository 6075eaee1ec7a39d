// Stand-in for the engine parts that stay plain (GUIDE.md): renderers, cameras, audio, animation,
// particles and physics keep the values the game sets and reads; nothing is drawn, played or simulated.
// Contacts reach the game by its message methods, called by the host as Unity's physics would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
        public Material sharedMaterial { get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null; set => sharedMaterials = new[] { value }; }
        public Material[] sharedMaterials { get; set; } = new Material[0];
        public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        /// <summary>
        /// Always a one-unit box centred on the transform, whatever the sprite or mesh, where Unity
        /// sizes the bounds from what is drawn.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.one);
        /// <summary>
        /// True whenever the renderer is enabled and active. No camera is consulted, unlike Unity,
        /// where this means some camera actually sees it.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
    public class LineRenderer : Renderer { public int positionCount { get; set; } public void SetPosition(int i, Vector3 p) { } }
    public class TrailRenderer : Renderer { public bool emitting { get; set; } = true; public float time { get; set; } public void Clear() { } }
    public class MeshFilter : Component { public Mesh mesh { get; set; } public Mesh sharedMesh { get => mesh; set => mesh = value; } }

    public enum CameraClearFlags { Skybox = 1, Color = 2, Depth = 3, Nothing = 4 }
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>()) if (c.CompareTag("MainCamera") && c.enabled) return c;
                return null;
            }
        }
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
        public float fieldOfView { get; set; } = 60f;
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; }
        public float aspect => (float)Screen.width / Screen.height;
        public RenderTexture targetTexture { get; set; }
        public int cullingMask { get; set; } = -1;
        /// <summary>
        /// Always uses the orthographic mapping and ignores the orthographic flag and the camera's
        /// rotation. The z of the input is passed through, where Unity gives the distance from the
        /// camera. With orthographicSize 5 and a screen height of 1000, one world unit maps to 100
        /// pixels.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(Screen.width / 2f + (p.x - transform.position.x) * Screen.height / (2f * orthographicSize), Screen.height / 2f + (p.y - transform.position.y) * Screen.height / (2f * orthographicSize), p.z);
        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(transform.position.x + (p.x - Screen.width / 2f) * 2f * orthographicSize / Screen.height, transform.position.y + (p.y - Screen.height / 2f) * 2f * orthographicSize / Screen.height, p.z);
        public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));
        public void Render() { }
    }

    public class AudioListener : Behaviour { public static float volume { get; set; } = 1f; public static bool pause { get; set; } }
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public float time { get; set; }
        /// <summary>What was played, in order: the plain stand-in records instead of sounding.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void Play() { isPlaying = clip != null; if (clip != null) played.Add(clip); }
        public void PlayDelayed(float delay) => Play();
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) { if (c != null) played.Add(c); }
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = clip != null;
    }

    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
    public struct AnimatorStateInfo
    {
        internal int hash;
        public bool IsName(string name) => Animator.StringToHash(name) == hash;
        public float normalizedTime { get; set; }
        public float length => 1f;
    }
    /// <summary>Keeps its parameters, triggers and the state the game plays; no clip is played.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> _params = new Dictionary<int, object>();
        private readonly HashSet<int> _triggers = new HashSet<int>();
        private int _state;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public bool applyRootMotion { get; set; }
        /// <summary>
        /// Uses string.GetHashCode, so the IDs are not Unity's and are not stable between runs on
        /// .NET Core. Hashes saved or copied from Unity will not match.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => _triggers.Add(id);
        public void ResetTrigger(string name) => _triggers.Remove(StringToHash(name));
        public void ResetTrigger(int id) => _triggers.Remove(id);
        public bool IsTriggerSet(string name) => _triggers.Contains(StringToHash(name));
        public void SetBool(string name, bool v) => _params[StringToHash(name)] = v;
        public void SetBool(int id, bool v) => _params[id] = v;
        public bool GetBool(string name) => _params.TryGetValue(StringToHash(name), out object v) && (bool)v;
        public bool GetBool(int id) => _params.TryGetValue(id, out object v) && (bool)v;
        public void SetFloat(string name, float v) => _params[StringToHash(name)] = v;
        public void SetFloat(int id, float v) => _params[id] = v;
        public float GetFloat(string name) => _params.TryGetValue(StringToHash(name), out object v) ? (float)v : 0f;
        public void SetInteger(string name, int v) => _params[StringToHash(name)] = v;
        public int GetInteger(string name) => _params.TryGetValue(StringToHash(name), out object v) ? (int)v : 0;
        public void Play(string state, int layer = -1, float normalizedTime = 0f) => _state = StringToHash(state);
        public void Play(int state, int layer = -1, float normalizedTime = 0f) => _state = state;
        public void CrossFade(string state, float duration) => Play(state);
        public void Rebind() { _params.Clear(); _triggers.Clear(); }
        public void Update(float deltaTime) { }
        /// <summary>
        /// The layer argument is ignored, and normalizedTime stays 0, unlike Unity, where it
        /// advances as the state plays.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { hash = _state };
        public bool isInitialized => true;
    }
    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public AnimationClip clip { get; set; }
        public bool Play() { isPlaying = true; return true; }
        public bool Play(string name) { isPlaying = true; return true; }
        public void Stop() => isPlaying = false;
    }

    /// <summary>A particle system: Play/Stop/Clear set its state; nothing is emitted.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isStopped => !isPlaying;
        public bool isEmitting => isPlaying;
        /// <summary>
        /// Always 0, since nothing is ever emitted.
        /// </summary>
        public int particleCount => 0;
        public MainModule main => new MainModule(this);
        /// <summary>
        /// Returns a fresh value with no link to this system, so settings written to it are lost.
        /// In Unity the modules write through to the system.
        /// </summary>
        public EmissionModule emission => new EmissionModule();
        /// <summary>Serialized, so Instantiate copies it as Unity copies a system's settings.</summary>
        [SerializeField] private float m_Duration = 1f;
        public float duration { get => m_Duration; set => m_Duration = value; }
        /// <summary>The main module's start colour, kept on the system as Unity's module writes through to it.</summary>
        [SerializeField] internal MinMaxGradient m_StartColor;
        public float startDelay { get; set; }
        public float time { get; set; }
        public void Play() => Play(true);
        public void Play(bool withChildren) { isPlaying = true; if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.isPlaying = true; }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { isPlaying = false; if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.isPlaying = false; }
        public void Stop(bool withChildren, ParticleSystemStopBehavior behavior) => Stop(withChildren);
        public void Clear(bool withChildren = true) { }
        public void Emit(int count) { }
        public void Simulate(float t) { }
        public void Pause() => isPlaying = false;
        public struct MainModule
        {
            private readonly ParticleSystem _ps;
            internal MainModule(ParticleSystem ps) { _ps = ps; }
            public float duration { get => _ps.duration; set => _ps.duration = value; }
            public MinMaxGradient startColor { get => _ps.m_StartColor; set => _ps.m_StartColor = value; }
            /// <summary>
            /// Of the main module, only duration and startColor are kept on the system. This and
            /// the other plain properties live on the temporary struct and are dropped, unlike
            /// Unity.
            /// </summary>
            public MinMaxCurve startDelay { get; set; }
            public MinMaxCurve startLifetime { get; set; }
            public MinMaxCurve startSpeed { get; set; }
            public MinMaxCurve startSize { get; set; }
            public bool loop { get; set; }
            public float simulationSpeed { get; set; }
            public ParticleSystemSimulationSpace simulationSpace { get; set; }
            public bool useUnscaledTime { get; set; }
            public int maxParticles { get; set; }
        }
        public struct EmissionModule { public bool enabled { get; set; } public MinMaxCurve rateOverTime { get; set; } }
        public struct MinMaxCurve
        {
            public float constant { get; set; }
            public float constantMax { get; set; }
            public MinMaxCurve(float v) { constant = v; constantMax = v; }
            public static implicit operator MinMaxCurve(float v) => new MinMaxCurve(v);
        }
        public struct MinMaxGradient
        {
            public Color color { get; set; }
            public MinMaxGradient(Color c) { color = c; }
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
        }
    }
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public enum ParticleSystemSimulationSpace { Local, World, Custom }
    public class ParticleSystemRenderer : Renderer { }

    // ---- 2D physics: bodies keep velocity and forces; no simulation ----
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }
    public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float gravityScale { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public RigidbodyType2D bodyType { get; set; }
        public bool simulated { get; set; } = true;
        public bool freezeRotation { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
        public RigidbodyInterpolation2D interpolation { get; set; }
        public Vector2 centerOfMass { get; set; }
        public float inertia { get; set; } = 1f;
        public Vector2 position { get => transform.position; set => transform.position = value; }
        public float rotation { get => transform.eulerAngles.z; set => transform.eulerAngles = new Vector3(0, 0, value); }
        public Vector2 worldCenterOfMass => position + centerOfMass;
        /// <summary>Forces added since the last read, as a plain record.</summary>
        public Vector2 addedForce;
        public float addedTorque;
        /// <summary>
        /// In Force mode this only adds to addedForce and never changes velocity; only Impulse
        /// changes velocity, and only when mass is above 0.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) { addedForce += force; if (mode == ForceMode2D.Impulse && mass > 0f) velocity += force / mass; }
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force) => AddForce(force, mode);
        public void AddRelativeForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) => AddForce(force, mode);
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) { addedTorque += torque; if (mode == ForceMode2D.Impulse && inertia > 0f) angularVelocity += torque / inertia; }
        public void MovePosition(Vector2 p) => position = p;
        public void MoveRotation(float angle) => rotation = angle;
        public void Sleep() { velocity = Vector2.zero; angularVelocity = 0f; }
        public void WakeUp() { }
        /// <summary>
        /// Always false here, whereas Unity reports true once a body has gone to sleep.
        /// </summary>
        public bool IsSleeping() => false;
        public Vector2 GetPointVelocity(Vector2 p) => velocity;
    }
    public class Collider2D : Behaviour
    {
        /// <summary>Serialized, so Instantiate copies it as Unity copies a collider's settings.</summary>
        [SerializeField] private bool m_IsTrigger;
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Vector2 offset { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        public Bounds bounds => new Bounds(transform.position, Vector3.one);
        public bool usedByEffector { get; set; }
        /// <summary>
        /// Always false here, unlike Unity, because no contacts are ever tracked.
        /// </summary>
        public bool IsTouching(Collider2D other) => false;
        /// <summary>
        /// Tests the point against the fixed unit box from bounds, not against the collider's real
        /// shape.
        /// </summary>
        public bool OverlapPoint(Vector2 p) => bounds.Contains(p);
    }
    public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; public float edgeRadius { get; set; } }
    public class CircleCollider2D : Collider2D { public float radius { get; set; } = 0.5f; }
    public class CapsuleCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }
    public class PolygonCollider2D : Collider2D { public Vector2[] points { get; set; } = new Vector2[0]; public int pathCount { get; set; } public void SetPath(int i, Vector2[] p) => points = p; public Vector2[] GetPath(int i) => points; }
    public class EdgeCollider2D : Collider2D { public Vector2[] points { get; set; } = new Vector2[0]; }
    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public Collider2D collider { get; set; }
        public Collider2D otherCollider { get; set; }
        public Vector2 relativeVelocity { get; set; }
    }
    /// <summary>What the host hands to OnCollision*2D, as Unity's physics does.</summary>
    public class Collision2D
    {
        public Collider2D collider { get; set; }
        public Collider2D otherCollider { get; set; }
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Rigidbody2D otherRigidbody => otherCollider != null ? otherCollider.attachedRigidbody : null;
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Transform transform => gameObject != null ? gameObject.transform : null;
        public Vector2 relativeVelocity { get; set; }
        public ContactPoint2D[] contacts { get; set; } = new ContactPoint2D[0];
        public int contactCount => contacts.Length;
        public ContactPoint2D GetContact(int i) => contacts[i];
        public int GetContacts(ContactPoint2D[] result) { Array.Copy(contacts, result, Math.Min(contacts.Length, result.Length)); return contacts.Length; }
    }
    public struct JointAngleLimits2D { public float min { get; set; } public float max { get; set; } }
    public struct JointMotor2D { public float motorSpeed { get; set; } public float maxMotorTorque { get; set; } }
    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
        public bool enableCollision { get; set; }
        public float breakForce { get; set; } = float.PositiveInfinity;
        public float breakTorque { get; set; } = float.PositiveInfinity;
        public Vector2 reactionForce => Vector2.zero;
        public float reactionTorque => 0f;
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
    }
    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor { get; set; }
        public Vector2 connectedAnchor { get; set; }
        public bool autoConfigureConnectedAnchor { get; set; } = true;
    }
    public class HingeJoint2D : AnchoredJoint2D
    {
        public bool useMotor { get; set; }
        public bool useLimits { get; set; }
        public JointMotor2D motor { get; set; }
        public JointAngleLimits2D limits { get; set; }
        /// <summary>
        /// Read straight from the local rotation, while jointSpeed on the next line is fixed at 0.
        /// </summary>
        public float jointAngle => transform.localEulerAngles.z;
        public float jointSpeed => 0f;
        public float referenceAngle { get; set; }
    }
    public class FixedJoint2D : AnchoredJoint2D { public float dampingRatio { get; set; } public float frequency { get; set; } }
    public class SpringJoint2D : AnchoredJoint2D { public float distance { get; set; } public float dampingRatio { get; set; } public float frequency { get; set; } }
    public class DistanceJoint2D : AnchoredJoint2D { public float distance { get; set; } }
    public class TargetJoint2D : Joint2D { public Vector2 target { get; set; } }
    public class RelativeJoint2D : Joint2D { }
    public class SliderJoint2D : AnchoredJoint2D { }
    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }
    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        public static bool autoSimulation { get; set; } = true;
        /// <summary>
        /// Always returns a default hit, with no collider, so the hit converts to false. Unity
        /// would report any collider along the ray. OverlapPoint and OverlapCircle below likewise
        /// always return null.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1) => default;
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1) => null;
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1) => null;
        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true) { }
        public static void IgnoreLayerCollision(int a, int b, bool ignore = true) { }
        public static void Simulate(float step) { }
    }
    public struct LayerMask
    {
        public int value { get; set; }
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        /// <summary>
        /// Always 0, where Unity returns -1 for a name that is not defined.
        /// </summary>
        public static int NameToLayer(string name) => 0;
        /// <summary>
        /// Always -1, which selects every layer, whatever names are given.
        /// </summary>
        public static int GetMask(params string[] names) => -1;
    }

    // ---- 3D physics, plain ----
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        /// <summary>
        /// Only Impulse changes velocity here. Force, Acceleration and VelocityChange are ignored,
        /// unlike Unity.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { if (mode == ForceMode.Impulse) velocity += force / mass; }
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { }
        public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
    }
    public class Collider : Behaviour { [SerializeField] private bool m_IsTrigger; public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; } public PhysicMaterial material { get; set; } public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>(); public Bounds bounds => new Bounds(transform.position, Vector3.one); }
    public class BoxCollider : Collider { public Vector3 size { get; set; } = Vector3.one; public Vector3 center { get; set; } }
    public class SphereCollider : Collider { public float radius { get; set; } = 0.5f; }
    public class MeshCollider : Collider { }
    public class Collision
    {
        public Collider collider { get; set; }
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Transform transform => gameObject != null ? gameObject.transform : null;
        public Vector3 relativeVelocity { get; set; }
        public Vector3 impulse { get; set; }
    }
    public class Light : Behaviour { public Color color { get; set; } = Color.white; public float intensity { get; set; } = 1f; }
}
