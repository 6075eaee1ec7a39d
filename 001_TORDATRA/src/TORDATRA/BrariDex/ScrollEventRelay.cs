using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TORDATRA.BrariDex
{
    /// <summary>
    /// Sits on a scroll view nested in a pager and hands its drag and scroll events on to the
    /// pager's ScrollRect and to the other handlers on that object, such as the ScrollSnap that
    /// snaps when the drag ends.
    /// </summary>
    public class ScrollEventRelay : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        private ScrollRect _targetScrollRect;

        public void SetTargetScrollRect(ScrollRect scrollRect)
        {
            _targetScrollRect = scrollRect;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            foreach (MonoBehaviour target in GetTargets())
            {
                (target as IBeginDragHandler)?.OnBeginDrag(eventData);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            foreach (MonoBehaviour target in GetTargets())
            {
                (target as IDragHandler)?.OnDrag(eventData);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            foreach (MonoBehaviour target in GetTargets())
            {
                (target as IEndDragHandler)?.OnEndDrag(eventData);
            }
        }

        public void OnScroll(PointerEventData eventData)
        {
            foreach (MonoBehaviour target in GetTargets())
            {
                (target as IScrollHandler)?.OnScroll(eventData);
            }
        }

        /// <summary>
        /// Nothing is relayed until the pager has set its ScrollRect.
        /// </summary>
        private MonoBehaviour[] GetTargets()
        {
            return _targetScrollRect == null ? new MonoBehaviour[0] : _targetScrollRect.GetComponents<MonoBehaviour>();
        }
    }
}
