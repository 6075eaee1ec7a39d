// Stand-in for UnityEngine.CanvasGroup: keeps alpha, interactable and blocksRaycasts for a UI subtree.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        /// <summary>False makes every Selectable below this object not interactable.</summary>
        public bool interactable = true;
        /// <summary>False lets taps pass through this subtree.</summary>
        public bool blocksRaycasts = true;
    }
}
