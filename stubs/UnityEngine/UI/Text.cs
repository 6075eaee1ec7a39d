// Stand-in for UnityEngine.UI.Text: keeps its string and font settings; no drawing.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        [SerializeField] private string m_Text = string.Empty;

        public virtual string text { get => m_Text; set => m_Text = value ?? string.Empty; }
        public Font font;
        public FontStyle fontStyle;
        public bool resizeTextForBestFit;
        public int resizeTextMaxSize = 40;
    }
}
