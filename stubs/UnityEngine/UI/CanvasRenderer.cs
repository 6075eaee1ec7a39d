// Stand-in for UnityEngine.CanvasRenderer: keeps the alpha set on it; no drawing.
namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        private float _alpha = 1f;
        public void SetAlpha(float alpha) => _alpha = alpha;
        public float GetAlpha() => _alpha;
    }
}
