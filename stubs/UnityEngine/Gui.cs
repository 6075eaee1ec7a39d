// Stand-in for the immediate-mode GUI, render settings and screen capture: plain. Nothing is drawn;
// OnGUI is not called by the player loop, a GUI.Button is never pressed; a screenshot is an empty file.
namespace UnityEngine
{
    public class GUIStyleState { public Color textColor { get; set; } }
    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; } = new GUIStyleState();
    }
    public static class GUI
    {
        public static GUISkin skin { get; } = ScriptableObject.CreateInstance<GUISkin>();
        public static void Label(Rect position, string text, GUIStyle style = null) { }
        public static bool Button(Rect position, string text) => false;
    }
    public static class RenderSettings
    {
        public static float fogDensity { get; set; } = 0.01f;
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
    }
    public static class ScreenCapture
    {
        /// <summary>Writes the file (empty: nothing is rendered), at the path as given.</summary>
        public static void CaptureScreenshot(string filename) => System.IO.File.WriteAllBytes(filename, new byte[0]);
    }
}
