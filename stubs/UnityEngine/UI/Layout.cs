// Stand-in for the UnityEngine.UI layout components (layout groups, LayoutElement, ContentSizeFitter): they keep their settings; nothing is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class HorizontalOrVerticalLayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
        public float spacing;
        public TextAnchor childAlignment;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class LayoutElement : UIBehaviour
    {
        /// <summary>-1 when unset.</summary>
        public float preferredWidth = -1f;
    }

    public class ContentSizeFitter : UIBehaviour { }
}
