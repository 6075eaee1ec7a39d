// Stand-in for UnityEngine.UI.ScrollRect: drags move the content, normalized positions read and set it; no inertia or elastic bounds.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        /// <summary>The moving child; its parent is taken to be the viewport.</summary>
        public RectTransform content;
        /// <summary>The visible area; this object's rect when unset.</summary>
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        public bool inertia = true;
        public Vector2 velocity;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        private bool _dragging;
        private Vector2 _pointerStart;
        private Vector2 _contentStart;

        private RectTransform viewRect => viewport != null ? viewport : (RectTransform)transform;

        public float horizontalNormalizedPosition { get => GetNormalizedPosition(0); set => SetNormalizedPosition(value, 0); }
        public float verticalNormalizedPosition { get => GetNormalizedPosition(1); set => SetNormalizedPosition(value, 1); }
        public Vector2 normalizedPosition
        {
            get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
            set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
        }

        /// <summary>0 shows the content's left or bottom edge, 1 its right or top edge.</summary>
        private float GetNormalizedPosition(int axis)
        {
            if (content == null) return 0f;
            float contentMin, hidden;
            Measure(axis, out contentMin, out hidden);
            if (hidden <= 0f) return contentMin < 0f ? 1f : 0f;
            return (0f - contentMin) / hidden;
        }

        private void SetNormalizedPosition(float value, int axis)
        {
            if (content == null) return;
            float contentMin, hidden;
            Measure(axis, out contentMin, out hidden);
            float shift = -value * hidden - contentMin;
            Vector2 p = content.anchoredPosition;
            if (axis == 0) p.x += shift; else p.y += shift;
            if (axis == 0) velocity.x = 0f; else velocity.y = 0f;
            SetContentPosition(p);
        }

        /// <summary>The content's min edge measured from the view's min edge, and how much of the content is out of view.</summary>
        private void Measure(int axis, out float contentMin, out float hidden)
        {
            Rect view = viewRect.rect, rect = content.rect;
            if (axis == 0)
            {
                contentMin = content.anchorMin.x * view.width + content.offsetMin.x;
                hidden = rect.width - view.width;
            }
            else
            {
                contentMin = content.anchorMin.y * view.height + content.offsetMin.y;
                hidden = rect.height - view.height;
            }
        }

        private void SetContentPosition(Vector2 position)
        {
            if (position == content.anchoredPosition) return;
            content.anchoredPosition = position;
            onValueChanged.Invoke(normalizedPosition);
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) velocity = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || content == null) return;
            _pointerStart = eventData.position;
            _contentStart = content.anchoredPosition;
            _dragging = true;
        }

        /// <summary>The content follows the pointer along the enabled axes.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!_dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
            Vector2 p = _contentStart + (eventData.position - _pointerStart);
            if (!horizontal) p.x = content.anchoredPosition.x;
            if (!vertical) p.y = content.anchoredPosition.y;
            SetContentPosition(p);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) _dragging = false;
        }

        /// <summary>A wheel scroll moves the content by the scroll delta along the enabled axes.</summary>
        public virtual void OnScroll(PointerEventData eventData)
        {
            if (!IsActive() || content == null) return;
            Vector2 p = content.anchoredPosition;
            if (horizontal) p.x += eventData.scrollDelta.x;
            if (vertical) p.y -= eventData.scrollDelta.y;
            SetContentPosition(p);
        }
    }
}
