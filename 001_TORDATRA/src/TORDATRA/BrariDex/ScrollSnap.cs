using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TORDATRA.BrariDex
{
    /// <summary>
    /// Snaps a ScrollRect onto the children of a layout group one at a time, moving the content by
    /// the focused child's offset.
    /// </summary>
    [RequireComponent(typeof(ScrollRect))]
    public sealed class ScrollSnap : UIBehaviour, IEndDragHandler
    {
        /// <summary>
        /// Scroll rect containing the layout group
        /// </summary>
        [SerializeField]
        private ScrollRect _scrollRect;

        /// <summary>
        /// The threshold from which the content will snap to the adjacent element.
        /// Meaning, if you drag 50% (0.5f) to the left of an element, it will snap onto
        /// the element to the left (and also if you drag to the right).
        /// </summary>
        [SerializeField]
        [Tooltip("Threshold from which the content snaps to the adjacent element (in terms of content's position/size ratio).")]
        private float _offsetRatioThreshold = 0.3f;

        [Tooltip("Layout Group which contains the element to snap onto.")]
        [SerializeField]
        private HorizontalOrVerticalLayoutGroup _layoutGroup;

        [Tooltip("Index of the default element in the layout group's child elements to snap onto.")]
        [SerializeField]
        private uint _defaultElementIndex;

        public int currentElementIndex
        {
            get;
            private set;
        }

        private RectTransform _content;
        private RectTransform _layoutGroupTransform;
        private Vector2 _initialAnchoredPosition;
        private Vector2 _currentElementSize;
        private bool _isHorizontal;

        /// <summary>
        /// HACK flag whether there should be a ``null magic`` hack check after focusing on an element.
        /// </summary>
        [SerializeField]
        private bool _hackCheckNonChangingPosition;

        public delegate void ElementFocusedDelegate(int index);
        public event ElementFocusedDelegate onElementFocused;

        protected override void Awake()
        {
            base.Awake();

            _content = _scrollRect.content;
            _isHorizontal = _layoutGroup as HorizontalLayoutGroup != null;
            _layoutGroupTransform = _layoutGroup.transform as RectTransform;

            _initialAnchoredPosition = _content.anchoredPosition;

            // Inertia is turned off so content stops where the drag ends and OnEndDrag can decide
            // the snap from that position.
            _scrollRect.inertia = false;
        }

        protected override void Start()
        {
            base.Start();
            currentElementIndex = -1;
            FocusElement((int) _defaultElementIndex);
        }

        /// <summary>
        /// Called when the content drag ends.
        /// </summary>
        /// <param name="eventData">Event data.</param>
        public void OnEndDrag(PointerEventData eventData)
        {
            // The drag offset is measured against the content position captured in Awake, relative
            // to the current element's size.
            Vector2 offsetToInitialPosition = _content.anchoredPosition - _initialAnchoredPosition;

            // Only horizontal groups snap on drag; vertical ones move only through FocusElement.
            if (_isHorizontal)
            {
                // Example: with a 400-wide element and threshold 0.3, dragging right 130 gives
                // 0.325 and snaps to the previous element; less than 120 either way stays put.
                var offsetRatio = offsetToInitialPosition.x / _currentElementSize.x;

                if (offsetRatio >= _offsetRatioThreshold)
                {
                    FocusElement(currentElementIndex - 1);
                }
                else if (offsetRatio <= -_offsetRatioThreshold)
                {
                    FocusElement(currentElementIndex + 1);
                }
            }
        }

        /// <summary>
        /// Focuses on the element on at specified index.
        /// </summary>
        public void FocusElement(int index)
        {
            // Out-of-range indices are clamped to the first or last child, so callers may pass -1
            // or count.
            index = Mathf.Clamp(index, 0, _layoutGroupTransform.childCount - 1);

            // Refocusing the current element does nothing and raises no event; Start sets -1 so
            // the default always focuses.
            if (index == currentElementIndex)
                return;
            
            // Look for element to focus on
            Canvas.ForceUpdateCanvases();
            currentElementIndex = index;
            RectTransform element = _layoutGroupTransform.GetChild(index) as RectTransform;
            _currentElementSize = element.sizeDelta;

            // Calculate position of pivot relatively to anchor position
            Vector2 pivotPosition = _layoutGroupTransform.anchoredPosition;
            Vector2 contentSize    = _layoutGroupTransform.sizeDelta;
            Vector2 pivot         = _layoutGroupTransform.pivot;

            // Converts the group's anchored position to its top-left corner, e.g. pivot.x 0.5 and
            // width 1200 shifts x by -600.
            pivotPosition.x -= pivot.x * contentSize.x;
            pivotPosition.y += (1f - pivot.y) * contentSize.y;

            Vector2 offset = pivotPosition + element.anchoredPosition;

            // Move onto position
            _layoutGroupTransform.anchoredPosition -= offset;
            _content.anchoredPosition += offset;

            if (onElementFocused != null)
            {
                onElementFocused(index);
            }

            if (_hackCheckNonChangingPosition)
            {
                // Next frame, if the content has not moved, its x is forced to 0.
                StartCoroutine(DebugNonMoving(_content.anchoredPosition));
            }
        }

        /// <summary>
        /// Hacky function to check if the anchoredpos is not move. If not, should force refresh ui
        /// </summary>
        /// <param name="anchoredPositionContent">anchoredpos of content when component finish to resized</param>
        private IEnumerator DebugNonMoving(Vector2 anchoredPositionContent)
        {
            //wait end of frame to be sync with vertical layout grp.
            yield return null;

            if (_content.anchoredPosition == anchoredPositionContent)
            {
                Debug.LogError("Bug BLACK MAGIC " + anchoredPositionContent);
                _content.anchoredPosition = new Vector2(0, _content.anchoredPosition.y);
            }
        }

        /// <summary>
        /// Only used by Start, so it must be set before Start runs to take effect.
        /// </summary>
        public void SetDefaultElement(int index)
        {
            _defaultElementIndex = (uint) index;
        }
    }
}
