// Stand-in for the engine's asset types: ScriptableObject (real: created, cloned, found), text assets
// (real text); art, audio and fonts are blank placeholders that only carry a name and a size.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Host.Call(so, Host.FindMethod(type, "Awake", 0), null);
            Host.Call(so, Host.FindMethod(type, "OnEnable", 0), null);
            return so;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() => text;
    }

    public class Texture : Object { public int width { get; set; } public int height { get; set; } }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        /// <summary>
        /// Gives an empty array, unlike Unity, which encodes the pixels as PNG; ReadPixels and
        /// Apply above do nothing.
        /// </summary>
        public byte[] EncodeToPNG() => new byte[0];
    }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public class RenderTexture : Texture { }

    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public Rect rect { get; set; }
        public Bounds bounds { get; set; }
        public Vector2 pivot { get; set; }
        public float pixelsPerUnit { get; set; } = 100f;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot };
    }

    public class Material : Object
    {
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Material() { }
        /// <summary>
        /// Copies only shader, color and name, not the values set through SetColor, SetFloat or
        /// SetTexture, which Unity's copy constructor also copies.
        /// </summary>
        public Material(Material source) { shader = source?.shader; color = source?.color ?? Color.white; name = source?.name; }
        public Material(Shader shader) { this.shader = shader; }
        private readonly System.Collections.Generic.Dictionary<string, object> _props = new System.Collections.Generic.Dictionary<string, object>();
        public void SetColor(string n, Color c) => _props[n] = c;
        public Color GetColor(string n) => _props.TryGetValue(n, out object v) ? (Color)v : Color.white;
        public void SetFloat(string n, float f) => _props[n] = f;
        public float GetFloat(string n) => _props.TryGetValue(n, out object v) ? (float)v : 0f;
        public void SetTexture(string n, Texture t) => _props[n] = t;
        public void SetTextureScale(string n, Vector2 scale) => _props[n + "_ST"] = scale;
        /// <summary>
        /// Always true, unlike Unity, which returns false when the shader lacks the property.
        /// </summary>
        public bool HasProperty(string n) => true;
    }
    /// <summary>
    /// Find never returns null here, unlike Unity, which returns null for an unknown shader name.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; public static int PropertyToID(string name) => name.GetHashCode(); }
    public class Mesh : Object { public Bounds bounds { get; set; } }
    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        /// <summary>The characters asked for, in order: the plain stand-in records instead of caching glyphs.</summary>
        public readonly System.Collections.Generic.List<string> requested = new System.Collections.Generic.List<string>();
        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal) => requested.Add(characters);
    }
    public class AudioClip : Object { public float length { get; set; } }
    public class PhysicsMaterial2D : Object { public float friction { get; set; } = 0.4f; public float bounciness { get; set; } }
    public class PhysicMaterial : Object { public float bounciness { get; set; } public float dynamicFriction { get; set; } public float staticFriction { get; set; } }
    public class GUISkin : ScriptableObject { public GUIStyle button { get; } = new GUIStyle(); public GUIStyle label { get; } = new GUIStyle(); }
    public class RuntimeAnimatorController : Object { }
    public class AnimationClip : Object { public float length { get; set; } }
    /// <summary>
    /// Always white, unlike Unity, which evaluates the gradient's keys.
    /// </summary>
    public class Gradient { public Color Evaluate(float t) => Color.white; }
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        /// <summary>
        /// Interpolates in a straight line between neighbouring keys, unlike Unity, which follows
        /// each key's tangents; EaseInOut below is therefore just Linear.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time) return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time));
            return keys[keys.Length - 1].value;
        }
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
        public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) => Linear(t0, v0, t1, v1);
    }
    [Serializable]
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }
}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }
}
