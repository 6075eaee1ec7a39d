/*
 * Lays pages out side by side in a snapping scroll view and keeps one page focused. Awake collects
 * the container's direct child pages, initializes each with its index, sizes them to the screen,
 * adds background caps at both ends and subscribes to the snap's focus events, starting on the
 * default page. Focusing a page hides the previous one, switches the app mode when the page asks
 * for one, and raises onPageFocused. Mode changes show or hide the container.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;
using System.Diagnostics;

namespace TORDATRA.BrariDex
{
	[RequireComponent(typeof(Image),typeof(ScrollSnap))]
	public class PageManager : MonoBehaviour
	{
		#region Delegates
		public delegate void PageFocusedDelegate(Page page);
		#endregion Delegates

		#region Properties
		public event PageFocusedDelegate onPageFocused;

		/// <summary>
		/// Returns null before the scroll snap exists, or while it reports a negative index,
		/// meaning no element.
		/// </summary>
		public Page focusedPage { get { return _scrollSnap == null || _scrollSnap.currentElementIndex < 0 ? null : _pages[_scrollSnap.currentElementIndex]; } }

		[SerializeField]
		private Transform _pageContainer;

		[SerializeField]
		private string _defaultPageId;

		[SerializeField]
		[Tooltip("Index of the Modes that will show the page container.")]
		protected List<int> _showModesId;

		[SerializeField]
		[Tooltip("Index of the Mode that will close the page container (set to negative if none).")]
		protected int _closeModeId = -1;

		[SerializeField]
		private Page[] _pagesToExcludeOnSoftLaunch;

		[SerializeField]
		private RectMask2D _mask;

		protected List<Page> _pages;
		private int _lastPageIndex = -1;

		[Header("Background")]

		[SerializeField]
		private Sprite _background;

		[SerializeField]
		private Image.Type _backgroundType;

		[SerializeField]
		private Color _backgroundColor = Color.white;

		[SerializeField]
		private Material _backgroundMaterial;

		private ScrollSnap _scrollSnap;
		private int _defaultPageIndex;
		#endregion Properties

		protected virtual void Awake()
		{
			if(_mask == null)
			{
				_mask = GetComponentInChildren<RectMask2D>(true);
			}
			_mask.enabled = true;
			MainProcess.onModeChanged += OnModeChanged;

			// Only direct children of the container count, so deeper pages are left out. The list
			// order gives each page its number.
			_pages = new List<Page>(GetComponentsInChildren<Page>().Where(p => p.transform.parent == _pageContainer));

			for (int i = 0; i < _pages.Count; i++)
			{
				_pages[i].Initialize(this, i);
			}

			Vector2 newSize = ResizePages();

			if (_background != null)
			{
				CreateBackgroundExtremities(newSize);
			}

			_scrollSnap = GetComponent<ScrollSnap>();
			_scrollSnap.onElementFocused += OnElementFocused;
			_defaultPageIndex = 0;
			// When no page id matches, page 0 stays the default.
			for (int i = 0; i < _pages.Count; i++)
			{
				if (_pages[i].id.Equals(_defaultPageId))
				{
					_defaultPageIndex = i;
					break;
				}
			}
			// Two handlers share this event. OnElementFocused raises onPageFocused, and
			// OnPageFocused hides the previous page, sets the mode and focuses the new page.
			_scrollSnap.onElementFocused += OnPageFocused;
			_scrollSnap.SetDefaultElement(_defaultPageIndex);

			foreach (var scrollRepeater in GetComponentsInChildren<ScrollEventRelay>(true))
			{
				scrollRepeater.SetTargetScrollRect(GetComponent<ScrollRect>());
			}
		}
		private void OnDestroy()
		{
			MainProcess.onModeChanged -= OnModeChanged;
			_scrollSnap.onElementFocused -= OnElementFocused;
		}
		public ScrollSnap GetScrollSnap()
		{
			return _scrollSnap;
		}

		private void OnElementFocused(int index)
		{
			if (onPageFocused != null)
			{
				onPageFocused(_pages[index]);
			}
		}
		protected virtual void OnModeChanged(Mode newMode, Mode previousMode)
		{
			// The close mode wins over the show list. A mode in neither leaves the container as it
			// is.
			if (_closeModeId == newMode.id)
			{
				_pageContainer.gameObject.SetActive(false);
				return;
			}

			if (_showModesId.Contains(newMode.id))
			{
				_pageContainer.gameObject.SetActive(true);
			}
		}
		public void Focus(string id)
		{
			for (int i = 0; i < _pages.Count; i++)
			{
				if(_pages[i].id.Equals(id))
				{
					Focus(i);
					return;
				}
			}
			UnityEngine.Debug.LogErrorFormat("The Page of id '{0}' was not found", id);
		}
		public void Focus(int pageNumber)
		{
			_scrollSnap.FocusElement(pageNumber);
		}
		private void OnPageFocused(int index)
		{
			// A repeated focus on the same page is ignored, so the hooks run only on a real
			// change.
			if(index == _lastPageIndex)
			{
				return;
			}

			if(_lastPageIndex != -1)
			{
				_pages[_lastPageIndex].Hide();
			}

			// The mode is set before the new page's Focus runs. A negative mode id keeps the
			// current mode.
			int modeId = _pages[index].modeId;
			if(modeId >= 0)
			{
				MainProcess.instance.SetMode(modeId);
			}

			_pages[index].Focus();

			_lastPageIndex = index;
		}
		private Vector2 ResizePages()
		{
			Vector2 pageSize = Vector2.zero;
			float baseWidth = (this.transform as RectTransform).rect.width;
			float baseHeight = this.GetComponentInParent<CanvasScaler>().referenceResolution.y;
			foreach (Page page in _pages)
			{
				RectTransform rt = page.transform as RectTransform;

				Vector2 sizeDelta = rt.sizeDelta;
				// Each page gets the width of the reference height at the screen's aspect ratio.
				// For example, a 1125 by 2436 screen with a reference height of 1920 gives 1125 ×
				// 1920 / 2436 ≈ 886.7.
				sizeDelta.x = Screen.width * baseHeight / Screen.height;
				rt.sizeDelta = sizeDelta;

				pageSize = sizeDelta;
			}
			// The returned size is the last page's size, with the reference height as its height.
			// With no pages, it is zero wide.
			pageSize.y = baseHeight;
			return pageSize;
		}

		private void CreateBackgroundExtremities(Vector2 size)
		{
			if (_pages == null || _pages.Count == 0)
			{
				return;
			}
			#region LeftCaps

			GameObject capLeft = new GameObject();
			capLeft.name = "LeftCap";
			RectTransform rTr = capLeft.AddComponent<RectTransform>();
			rTr.SetParent(_pages[0].transform);
			rTr.localScale = Vector3.one;
			rTr.sizeDelta = size;
			// Each cap is one page wide and sits one page width outside the first or last page, so
			// scrolling past either end shows background. Sibling index 1 draws the cap behind the
			// page's later children.
			rTr.anchoredPosition3D = new Vector3(-size.x * 1, 0, 0);
			rTr.SetSiblingIndex(1);

			Image imgLeft = capLeft.AddComponent<Image>();
			imgLeft.sprite = _background;
			imgLeft.color = _backgroundColor;
			imgLeft.type = _backgroundType;
			if(_backgroundMaterial != null)
			{
				imgLeft.material = _backgroundMaterial;
			}

			#endregion LeftCaps
			#region RightCaps

			GameObject capRight = new GameObject();
			capRight.name = "RightCap";
			RectTransform rTr2 = capRight.AddComponent<RectTransform>();
			rTr2.SetParent(_pages[_pages.Count - 1].transform);
			rTr2.localScale = Vector3.one;
			rTr2.sizeDelta = size;
			rTr2.anchoredPosition3D = new Vector3(size.x * 1, 0, 0);
			rTr2.SetSiblingIndex(1);

			Image imgRight = capRight.AddComponent<Image>();
			imgRight.sprite = _background;
			imgRight.color = _backgroundColor;
			imgRight.type = _backgroundType;
			if (_backgroundMaterial != null)
			{
				imgRight.material = _backgroundMaterial;
			}
			#endregion RightCaps
		}

		[Conditional("SOFT_LAUNCH")]
		private void RemovePagesFromSoftLaunch()
		{
			// When an excluded page is removed, the index steps back so that the page moved into
			// its slot is still checked.
			for (int i = 0; i < _pages.Count; i++)
			{
				foreach (var pageToExclude in _pagesToExcludeOnSoftLaunch)
				{
					if (_pages[i] == pageToExclude)
					{
						Destroy(pageToExclude.gameObject);
						_pages.RemoveAt(i);
						i--;
						break;
					}
				}
			}
		}
		public int GetCurrentIndex()
		{
			// Returns -1 until a page has been focused.
			return _lastPageIndex;
		}
	}
}
