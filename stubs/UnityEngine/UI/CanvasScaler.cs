// Stand-in for UnityEngine.UI.CanvasScaler and GraphicRaycaster: the scaler keeps its reference resolution; the raycaster is only an on/off switch.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800f, 600f);
        /// <summary>0 matches width, 1 matches height.</summary>
        public float matchWidthOrHeight;
    }

    /// <summary>When disabled, taps do not reach the UI of its canvas.</summary>
    public class GraphicRaycaster : UIBehaviour { }
}
