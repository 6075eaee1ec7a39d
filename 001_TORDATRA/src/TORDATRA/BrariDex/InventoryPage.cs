/*
 * Shows one category of skins as a scrolling list and keeps a selection highlight on the chosen
 * skin. Subclasses fill the list in OnPopulateWithItems. Initialization then collects the item
 * views and subscribes to the skin manager's selection, unlock and lock events, which are removed
 * again on destroy. Hiding or focusing the page scrolls the list back to the highlighted item.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORDATRA.BrariDex
{
	public abstract class InventoryPage : Page
	{
		[SerializeField] protected string _category;
		[SerializeField] protected SkinItemView _skinItemPrefab;
		[SerializeField] protected RectTransform _itemSelection;
		[SerializeField] protected ScrollRect _scrollRect;
		[SerializeField] protected Transform _socialItemsContainer;

		private SkinItemView[] _skinItems;

		protected abstract void OnPopulateWithItems();

		public string category => _category;

		protected override void OnInitialize()
		{
			OnPopulateWithItems();

			// The views are collected after population, so the views built by the subclass are
			// included.
			_skinItems = GetComponentsInChildren<SkinItemView>();
			SkinManager.onSkinSelected += SkinSelectionCallback;
			SkinManager.onSkinUnlocked += OnSkinUnlocked;
			SkinManager.onSkinLocked += OnSkinLocked;

			Canvas.ForceUpdateCanvases();
			SkinSelectionCallback( SkinManager.instance.GetSelectedSkin( _category), _category);
		}

		private void OnSkinUnlocked(SkinData unlockedSkin, bool isGacha)
		{
			foreach (var item in _skinItems)
			{
				if (item.data == unlockedSkin)
				{
					item.RefreshLockStatus();
					return;
				}
			}
		}


		private void OnSkinLocked(SkinData lockedSkin)
		{
			foreach (var item in _skinItems)
			{
				if (item.data == lockedSkin)
				{
					item.RefreshLockStatus();
					return;
				}
			}
		}

		protected virtual void Start()
		{
			// A page that is not yet initialized has no item views to mark, so nothing happens
			// until OnInitialize has run.
			if (_skinItems == null)
			{
				return;
			}

			Canvas.ForceUpdateCanvases();
			SkinSelectionCallback(SkinManager.instance.GetSelectedSkin(_category), _category);
		}
		protected override void OnHide()
		{
			CenterOnSelectedItem();
		}
		protected override void OnFocused()
		{
			CenterOnSelectedItem();
        }

		protected virtual void OnDestroy()
		{
			SkinManager.onSkinSelected -= SkinSelectionCallback;
			SkinManager.onSkinUnlocked -= OnSkinUnlocked;
			SkinManager.onSkinLocked -= OnSkinLocked;
		}

		protected virtual void SkinSelectionCallback(SkinData selectedSkin, string skinCategory)
		{
			foreach (var item in _skinItems)
			{
				if (item.data == selectedSkin)
				{
					OnSkinSelected(item);
					return;
				}
			}
			Debug.LogError("Could not find item view of the selected skin.");
		}

		protected virtual void OnSkinSelected(SkinItemView item)
		{
			item.RefreshLockStatus();
			// Reparenting the highlight under the item and zeroing its local position places it on
			// the item. Making it the last sibling draws it above the item's other children.
			_itemSelection.SetParent(item.transform);
			_itemSelection.SetAsLastSibling();
			_itemSelection.localPosition = Vector3.zero;
		}

		protected void CenterOnItem(RectTransform itemToCenter)
		{
			_scrollRect.verticalNormalizedPosition = GetNormalizedPosition(itemToCenter, _scrollRect);
		}

        public virtual void CenterOnSelectedItem()
        {
			if (_itemSelection != null && _scrollRect != null)
			{
				// Centering is skipped while a special event is active.
				if (SpecialEventsManager.instance.currentEvent == null)
				{
					CenterOnItem(_itemSelection);
				}
			}
        }
		public static float GetNormalizedPosition(RectTransform itemToCenter, ScrollRect scrollrect)
		{
			if (itemToCenter == null || scrollrect == null)
			{
				return 0;
			}


			// Worked example: with content 2000 high, a viewport 500 high and an item 300 below
			// the content's pivot, maxValue is 1500 and the result is (1500 - 300 + 250) / 1500 ≈
			// 0.97, near the top. An item 1750 down clamps to 0, the bottom.
			float valueToCenter = Mathf.Abs(scrollrect.content.transform.InverseTransformPoint(itemToCenter.position).y);
			float maxValue = (scrollrect.content.rect.height - scrollrect.viewport.rect.height);

			return Mathf.Clamp01((maxValue - valueToCenter + scrollrect.viewport.rect.height / 2) / maxValue);
		}
	}
}
