// Stand-in for UnityEngine.Canvas: keeps its camera and finds its root canvas; no rendering.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera;

        /// <summary>The top-most canvas among this one and its parents.</summary>
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null) root = c;
                }
                return root;
            }
        }

        /// <summary>Lays out the horizontal groups; nothing is drawn.</summary>
        public static void ForceUpdateCanvases()
        {
            foreach (UI.HorizontalLayoutGroup g in FindObjectsOfType<UI.HorizontalLayoutGroup>()) g.SetLayout();
        }
    }
}
