/*
 * Shows a set of pages side by side and moves between them with a ScrollSnap, one page focused at
 * a time. OnInitialize creates the pages from prefabs, sizes them to the view's width and hands
 * the default page index to the ScrollSnap. After that, each focus change the ScrollSnap reports
 * is handled twice: it is passed on as a Page through onPageFocused, and the previous page is
 * hidden, the new one focused and its mode set. Opening follows mode changes from MainProcess, and
 * each open lands on a one-shot requested page or on the default.
 */
using System.Collections.Generic;
using FennoVik;
using UnityEngine;
using UnityEngine.UI;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

namespace TORDATRA.BrariDex
{
    /// <summary>
    /// OnInitialize fetches this ScrollSnap with GetComponent and uses it without a null check, so
    /// the component has to be on the same object.
    /// </summary>
    [RequireComponent(typeof(ScrollSnap))]
    public class PageView : View
    {
        public delegate void PageFocusedDelegate(Page page);
        /// <summary>
        /// Raised with the Page at the focused index each time ScrollSnap reports a focus.
        /// ScrollSnap ignores a request for the index it already shows, so focusing the current
        /// page again raises nothing.
        /// </summary>
        public event PageFocusedDelegate onPageFocused;

        /// <summary>
        /// The show id is checked before the close id in OnModeChanged, so if both hold the same
        /// value the view opens.
        /// </summary>
        [Tooltip("Index of the Mode that will show this view (set to negative if none).")]
        [SerializeField]
        private int _showModeId = -1;

        [Tooltip("Index of the Mode that will close this view (set to negative if none).")]
        [SerializeField]
        private int _closeModeId = -1;

        [SerializeField]
        private Transform _pageContainer;

        /// <summary>
        /// Holds prefabs as serialized. OnInitialize swaps each entry for its instance. Indices
        /// here are passed straight to ScrollSnap and read back from it, so the order must match
        /// the order of the snap elements.
        /// </summary>
        [SerializeField]
        private List<Page> _pages;

        /// <summary>
        /// If no page has this id, index 0 becomes the default page.
        /// </summary>
        [SerializeField]
        private string _defaultPageId; 

        [SerializeField]
        private Page[] _pagesToExcludeOnSoftLaunch;

        /// <summary>
        /// One-shot request: OnOpen clears it after every open, whether or not a page with that id
        /// is found.
        /// </summary>
        private string _pageOnNextOpen;

        private ScrollSnap _scrollSnap;

        /// <summary>
        /// Index of the page currently shown. OnPageFocused hides that page before showing another,
        /// and OnBackButton compares it with the default.
        /// </summary>
        private int _lastPageIndex;
        private int _defaultPageIndex;
    
        public ScrollSnap GetScrollSnap()
        {
            return _scrollSnap;
        }

        /// <summary>
        /// Only pages that carry a LayoutElement get the new preferred width. The others keep
        /// whatever width ResizePages gave them.
        /// </summary>
        private void OnWidthMatched(float newWidth)
        {
            for (int i = 0; i < _pages.Count; i++)
            {
                if (_pages[i].GetComponent<LayoutElement>() != null)
                {
                    _pages[i].GetComponent<LayoutElement>().preferredWidth = newWidth;
                }
            }
        }

        protected override void OnInitialize()
        {
            MainProcess.onModeChanged += OnModeChanged;
            SafeAreaAdapter.OnWidthMatched += OnWidthMatched;

            // Instantiate page view's pages
            for (int i = 0, count = _pages.Count; i < count; i++)
            {
                Page page = Instantiate(_pages[i], _pageContainer);
                page.name = _pages[i].name;
                // Each page gets this view and its list index, which is also its ScrollSnap
                // element index.
                page.Initialize(this, i);
                _pages[i] = page;
            }

            ResizePages();

            // Find ScrollSnap component and register on event
            _scrollSnap = GetComponent<ScrollSnap>();
            // Subscribed before OnPageFocused, so onPageFocused listeners hear a focus change
            // before the page swap and the mode switch run.
            _scrollSnap.onElementFocused += OnElementFocused;

            // Set initial page
            _defaultPageIndex = 0;
            for (int i = 0; i < _pages.Count; i++)
            {
                if (_pages[i].id.Equals(_defaultPageId))
                {
                    _defaultPageIndex = i;
                    break;
                }
            }

            // SetDefaultElement only records the index. ScrollSnap focuses it from its own Start,
            // so the index has to be set before that Start runs.
            _scrollSnap.SetDefaultElement(_defaultPageIndex);
            _scrollSnap.onElementFocused += OnPageFocused;

            // Starting at the default means the first focus of the default page returns early in
            // OnPageFocused: no Hide, no mode change and no Page.Focus.
            _lastPageIndex = _defaultPageIndex;

            // Passing true also finds relays on inactive children. Each relay is pointed at this
            // object's ScrollRect.
            ScrollEventRelay[] eventRelayInchildren = GetComponentsInChildren<ScrollEventRelay>(true);

            foreach (var eventRelay in eventRelayInchildren)
            {
                eventRelay.SetTargetScrollRect(GetComponent<ScrollRect>());
            }
        }

        private void OnElementFocused(int index)
        {
            if (onPageFocused != null)
            {
                onPageFocused(_pages[index]);
            }
        }

        private void OnModeChanged(Mode newMode, Mode previousMode)
        {
            if (_showModeId == newMode.id)
            {
                Open();
            }
            else if (_closeModeId == newMode.id)
            {
                Close();
            }
        }

        /// <summary>
        /// Removes the handlers on the static events, so MainProcess and SafeAreaAdapter stop
        /// calling a destroyed view.
        /// </summary>
        private void OnDestroy()
        {
            MainProcess.onModeChanged -= OnModeChanged;
            SafeAreaAdapter.OnWidthMatched -= OnWidthMatched;
            _scrollSnap.onElementFocused -= OnElementFocused;
        }

        protected override void OnOpen()
        {
            // A null or empty request falls back to the default. For example, after
            // SetPageOnNextOpen("shop") the next open focuses "shop" and the one after it focuses
            // the default page.
            string pageToSet = string.IsNullOrEmpty(_pageOnNextOpen) ? _defaultPageId : _pageOnNextOpen;

            for (int i = 0; i < _pages.Count; i++)
            {
                if (_pages[i].id.Equals(pageToSet))
                {
                    Focus(i);

                    _pageOnNextOpen = null;

                    return;
                }
            }

            Debug.LogErrorFormat("The Page of id '{0}' was not found", pageToSet);

            _pageOnNextOpen = null;
        }

        /// <summary>
        /// Focus the view onto the page of the specified id.
        /// </summary>
        /// <param name="id">Id.</param>
        public void Focus(string id)
        {
            for (int i = 0; i < _pages.Count; i++)
            {
                if (_pages[i].id.Equals(id))
                {
                    Focus(i);

                    return;
                }
            }

            Debug.LogErrorFormat("The Page of id '{0}' was not found", id);
        }

        /// <summary>
        /// Focus the view onto the page at the specified index.
        /// </summary>
        /// <param name="pageNumber">Page number.</param>
        public void Focus(int pageNumber)
        {
            // ScrollSnap clamps the index to its child range, so with 3 elements Focus(7) focuses
            // element 2.
            _scrollSnap.FocusElement(pageNumber);
        }

        /// <summary>
        /// Set the id of the page which will be focused next time the page view is opened
        /// </summary>
        /// <param name="page">Page id.</param>
        public void SetPageOnNextOpen(string page)
        {
            _pageOnNextOpen = page;
        }

        private void OnPageFocused(int index)
        {
            if (index == _lastPageIndex)
            {
                return;
            }

            // Hiding happens before the mode switch, so the outgoing page is already hidden when
            // SetMode runs.
            _pages[_lastPageIndex].Hide();

            int modeId = _pages[index].modeId;
            
            // A negative modeId means the page does not drive the game mode.
            if (modeId >= 0)
            {
                MainProcess.instance.SetMode(modeId);
            }

            _pages[index].Focus();

            _lastPageIndex = index;
        }

        private void ResizePages()
        {
            // Every page is stretched to this view's own rect width, not to the container's width.
            float parentWidth = (transform as RectTransform).rect.width;

            foreach (var page in _pages)
            {
                RectTransform rt = page.transform as RectTransform;
                Vector2 sizeDelta = rt.sizeDelta;
                sizeDelta.x = parentWidth;

                rt.sizeDelta = sizeDelta;
            }
        }
    
        /// <summary>
        /// A footer button's index is used directly as a page index.
        /// </summary>
        public void OnButtonFooterClicked (int indexButtonClicked)
        {
            if(indexButtonClicked < 0 || indexButtonClicked > _pages.Count)
            {
                Debug.LogError(indexButtonClicked+ " invalid index");
                return;
            }
            Focus(indexButtonClicked);
        }

        /// <summary>
        /// The Conditional attribute drops every call to this method unless SOFT_LAUNCH is defined.
        /// </summary>
        [Conditional("SOFT_LAUNCH")]
        private void RemovePagesFromSoftLaunch ()
        {
            for (int i = 0; i < _pages.Count; i++)
            {
                foreach (Page pageToExclude in _pagesToExcludeOnSoftLaunch)
                {
                    if (_pages [i] == pageToExclude)
                    {
                        _pages.RemoveAt (i);
                        // Stepping back after RemoveAt makes the element that shifted into slot i
                        // get checked as well.
                        i--;
                    }
                }
            }
        }
        
        /// <summary>
        /// From the default page the back button shows the exit popup. From any other page it goes
        /// back to the default.
        /// </summary>
        public override void OnBackButton()
        {
            if (_lastPageIndex == _defaultPageIndex)
            {
                PopupView.ShowPopup<ExitPopup>(false, false);
            }
            else
            {
                Focus(_defaultPageIndex);
            }
        }
    }
}
