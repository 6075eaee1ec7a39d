/*
 * Inventory page for one skin category that builds its item grid and moves the selection marker.
 * OnPopulateWithItems copies every skin of _category from SkinManager, sorts the copy with
 * SkinSorter and creates one item view per skin. Skins of the special event that is currently
 * running go to a separate section. SkinSorter ranks by unlocking type, then by skin order, and
 * treats default skins as larger. Focus changes from FCStartPageManager toggle the grid container,
 * and selection callbacks for other categories are ignored.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using TORDATRA.BrariDex;

public class FCInventoryPage : TORDATRA.BrariDex.InventoryPage
{
    [SerializeField]
    private Transform parent;
    [SerializeField]
    private GameObject specialSection;
    [SerializeField]
    private TMP_Text specialTitle;
    [SerializeField]
    private Transform specialParent;
   
    private TORDATRA.BrariDex.SkinItemView _selectedItem;
    /// <summary>
    /// Rank for each unlocking type, where lower sorts earlier and the three social types share
    /// rank 1. Any type that reaches SkinSorter with a differing partner must be a key here.
    /// </summary>
    private static readonly Dictionary<SkinUnlockingType, int> TYPES_ORDER =
        new Dictionary<SkinUnlockingType, int>
        {
            { SkinUnlockingType.VIP, 0},
            { SkinUnlockingType.Facebook, 1},
            { SkinUnlockingType.Twitter, 1},
            { SkinUnlockingType.Instagram, 1},
            { SkinUnlockingType.DailyGift, 2},
            { SkinUnlockingType.Normal, 3}
        };

    protected override void OnInitialize()
    {
        base.OnInitialize();

        FCStartPageManager.instance.onPageFocused += Instance_onPageFocused;        
    }

    private void Instance_onPageFocused(Page page)
    {
        // The grid container is active only while the focused page's id is InventoryPage.
        this.parent.gameObject.SetActive(page.id == "InventoryPage");
    }

    protected override void OnSkinSelected(TORDATRA.BrariDex.SkinItemView item)
    {
        _selectedItem = item;

        item.RefreshLockStatus();

        // Parenting to the item's image and zeroing localPosition centres the marker on it. The
        // second SetParent keeps that world position while moving the marker into the item's
        // container, and the first-sibling order draws it behind the items.
        _itemSelection.SetParent(item.GetComponentInChildren<Image>(true).transform);
        _itemSelection.SetAsLastSibling();
        _itemSelection.localPosition = Vector3.zero;
        _itemSelection.SetParent(item.transform.parent);
        _itemSelection.SetAsFirstSibling();
    }

    private static int SkinSorter(SkinData x, SkinData y)
    {
        FCSkinData skinX = x as FCSkinData;
        FCSkinData skinY = y as FCSkinData;

        // Default skins compare as larger, so the sort puts them last; OnPopulateWithItems then
        // moves the default item to the front.
        if (SingletonMB<SkinManager>.instance.IsDefault(skinX))
        {
            return SingletonMB<SkinManager>.instance.IsDefault(skinY) ? 0 : 1;
        }
        if (SingletonMB<SkinManager>.instance.IsDefault(skinY))
        {
            return -1;
        }

        // For example, VIP (rank 0) against Normal (rank 3) gives -3, so VIP comes first; Facebook
        // against Twitter gives 0 and returns without comparing order.
        if (skinX.skinUnlockingType != skinY.skinUnlockingType)
        {
            return TYPES_ORDER[skinX.skinUnlockingType] - TYPES_ORDER[skinY.skinUnlockingType];
        }
        // Within one type, skins sort by ascending order.
        return x.order - y.order;
    }

    protected override void OnPopulateWithItems()
    {
        bool anySkinNeedToBeDisplayed = false;
        SkinItemView defaultItem = null;

        var skinsList = new List<SkinData>(SingletonMB<SkinManager>.instance.GetSkinsAllPools(_category));
        skinsList.Sort(SkinSorter);


        parent.parent.GetComponentInChildren<LocalizedTMP>();

        foreach (var skin in skinsList)
        {
            FCSkinData fcSkin = skin as FCSkinData;
            {
                // Set for every skin, so the section stays visible whenever the category has at
                // least one skin.
                anySkinNeedToBeDisplayed = true;
                SkinItemView item = null;
                item = Instantiate(_skinItemPrefab);
                
                // Only skins of the event that is running right now go to the special section,
                // which is then shown and titled with that skin's event name.
                if(fcSkin.isSpecialEvent && SingletonMB<SpecialEventsManager>.instance.currentEvent != null &&
                    SingletonMB<SpecialEventsManager>.instance.currentEvent.id == fcSkin.specialEventId)
                {
                    item.transform.SetParent(specialParent, false);
                    specialSection.SetActive(true);
                    specialTitle.text = fcSkin.specialEventName;
                }
                else
                {
                    item.transform.SetParent(parent, false);
                }

                if (SingletonMB<SkinManager>.instance.IsDefault(skin))
                {
                    defaultItem = item;
                }
                item.Init(skin);
            }
        }

        // Moves the default item to the front of its container, undoing the sort that placed it
        // last.
        if (defaultItem != null)
        {
            defaultItem.transform.SetAsFirstSibling();
        }

        //hide section if necessary
        if (parent.parent.gameObject.activeSelf != anySkinNeedToBeDisplayed)
        {
            parent.parent.gameObject.SetActive(anySkinNeedToBeDisplayed);
        }
    }

    protected override void SkinSelectionCallback(SkinData selectedSkin,
                                                  string skinCategory)
    {
        //select without calling SwitchToSkin(), because fails with default skin
        if (skinCategory == _category)
        {
            base.SkinSelectionCallback(selectedSkin, skinCategory);
        }
    }
}
