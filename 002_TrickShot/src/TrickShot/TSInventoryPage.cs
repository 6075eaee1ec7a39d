/*
 * Builds the skin inventory and shows the chosen skin's details. OnPopulateWithItems walks each
 * SkinContainer, sorts its pool's skins, creates item views under the container for skins of its
 * rarity, puts the default skin first and hides empty sections. OnSkinSelected moves the shared
 * selection marker onto the item and shows the item's name and sprite.
 */
using System.Collections.Generic;
using TMPro;
using TORDATRA.BrariDex;
using UnityEngine;
using UnityEngine.UI;

namespace TrickShot
{
    public class TSInventoryPage : InventoryPage
    {
        private SkinItemView _selectedItem;

        /// <summary>
        /// One inventory section; parent's own parent is treated as the section root holding its
        /// title and is hidden when empty.
        /// </summary>
        [System.Serializable]
        public struct SkinContainer
        {
            public string poolName;
            public SkinRarity rarity;
            public Transform parent;
        }

        /// <summary>
        /// Les containers permettant de trier les skins dans l'inventaires.
        /// </summary>
        [SerializeField]
        private SkinContainer[] _containers;

        [SerializeField]
        private TextMeshProUGUI _currentSkinName;
        [SerializeField]
        private Image _currentSkinImage;

        #region Cycle de vie

        private TSSkinData lastData;

        protected override void OnInitialize()
        {
            base.OnInitialize();
        }

        #endregion

        protected override void OnSkinSelected(SkinItemView item)
        {
            _selectedItem = item;

            item.RefreshLockStatus();

            // Parenting to the item's image and zeroing the local position snaps the marker onto
            // it; reparenting keeps that world position and the first-sibling slot draws it behind
            // the items.
            _itemSelection.SetParent(item.GetComponentInChildren<Image>().transform);
            _itemSelection.SetAsLastSibling();
            _itemSelection.localPosition = Vector3.zero;

            _itemSelection.SetParent(item.transform.parent);
            _itemSelection.SetAsFirstSibling();

            // Assumes every item's data is a TSSkinData.
            TSSkinData data = item.data as TSSkinData;
            _currentSkinName.text = LocalizationManager.instance.GetLocalizedString(data.localizedDisplayText);
            _currentSkinImage.sprite = data.sprite;

            lastData = data;
        }

        protected override void OnPopulateWithItems()
        {
            for (int index = 0; index < this._containers.Length; index++)
            {
                SkinContainer container = this._containers[index];
                bool curhasSkin = false;
                SkinItemView defaultItem = null;

                // need to sort items?
                List<SkinData> skins = new List<SkinData>(SkinManager.instance.GetSkins(container.poolName));
                // Ascending by order, e.g. orders 3, 1, 2 give 1, 2, 3.
                skins.Sort(delegate (SkinData x, SkinData y)
                {
                    return x.order - y.order;
                });

                //On récupère le titre, faut changer la couleur du titre en fonction de la rareté.
                LocalizedTMP localizedText = container.parent.parent.GetComponentInChildren<LocalizedTMP>();

                if (localizedText != null)
                {
                    localizedText.color = RarityManager.instance.GetRarityColor(container.rarity);
                }

                foreach (SkinData item in skins)
                {
                    IRarityClassifiable rarityItem = item as IRarityClassifiable;

                    //on s'assure de la rareté pour afficher dans
                    if (rarityItem == null || rarityItem.GetRarity() == container.rarity)
                    {
                        curhasSkin = true;

                        SkinItemView itemInstance = null;

                        itemInstance = Instantiate(_skinItemPrefab);
                        itemInstance.transform.SetParent(container.parent, false);

                        if (SkinManager.instance.IsDefault(item))
                        {
                            defaultItem = itemInstance;
                        }

                        itemInstance.Init(item);
                    }
                }

                if (defaultItem != null)
                {
                    // Done after all items are created so the default skin ends up first in its
                    // section.
                    defaultItem.transform.SetAsFirstSibling();
                }

                //on désactive l'entête si le container n'a pas de skins
                if (container.parent.parent.gameObject.activeSelf != curhasSkin)
                {
                    container.parent.parent.gameObject.SetActive(curhasSkin);
                }
            }
        }
    }
}
