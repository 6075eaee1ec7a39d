// Stand-in for TextMeshPro's UI text (TMP_Text, TextMeshProUGUI): keeps its string and alignment; no text rendering.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft, Center }

    public abstract class TMP_Text : Graphic
    {
        [SerializeField] private string m_text = string.Empty;
        [SerializeField] private TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;

        public virtual string text { get => m_text; set => m_text = value; }
        public TextAlignmentOptions alignment { get => m_textAlignment; set => m_textAlignment = value; }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
