// Stand-in for the immediate-mode GUI, render settings and screen capture: plain. Nothing is drawn;
// the player loop calls OnGUI once a frame, which keeps the labels and buttons drawn, and a GUI.Button is
// pressed when the host asks for it; a screenshot is an empty file.
using System.Collections.Generic;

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
        /// <summary>The texts of the labels and buttons drawn by the last OnGUI pass, in drawing order.</summary>
        public static readonly List<string> labels = new List<string>(), buttons = new List<string>();
        /// <summary>The button that the next OnGUI pass presses.</summary>
        internal static string pressed;

        /// <summary>Host: the next frame's OnGUI presses the button so labelled; false when the last pass drew none.</summary>
        public static bool Press(string text)
        {
            if (!buttons.Contains(text)) return false;
            pressed = text;
            return true;
        }

        public static void Label(Rect position, string text, GUIStyle style = null) { labels.Add(text); }

        public static bool Button(Rect position, string text)
        {
            buttons.Add(text);
            if (text != pressed) return false;
            pressed = null;
            return true;
        }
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
