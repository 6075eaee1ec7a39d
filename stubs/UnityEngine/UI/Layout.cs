// Stand-in for the UnityEngine.UI layout components (layout groups, LayoutElement, ContentSizeFitter): they keep their
// settings; a horizontal group places its active children left to right when the canvases update.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class HorizontalOrVerticalLayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
        public float spacing;
        public TextAnchor childAlignment;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        /// <summary>Children anchored top-left, side by side at their own widths, as the canvas rebuild does.</summary>
        internal void SetLayout()
        {
            float x = padding.left;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf || !(child is RectTransform rt)) continue;
                rt.anchorMin = rt.anchorMax = new Vector2(0f, 1f);
                rt.anchoredPosition = new Vector2(x + rt.sizeDelta.x * rt.pivot.x, -padding.top - rt.sizeDelta.y * (1f - rt.pivot.y));
                x += rt.sizeDelta.x + spacing;
            }
        }
    }

    public class LayoutElement : UIBehaviour
    {
        /// <summary>-1 when unset.</summary>
        public float preferredWidth = -1f;
    }

    public class ContentSizeFitter : UIBehaviour { }
}
