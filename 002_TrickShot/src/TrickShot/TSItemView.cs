using TORDATRA.BrariDex;
using UnityEngine;
using UnityEngine.UI;

namespace TrickShot {
    public class TSItemView : SkinItemView
    {
        [SerializeField]
        private Image _icon;
        [SerializeField]
        private Image _maskIcon;
        [SerializeField]
        private Image _maskFillImage;

        [SerializeField]
        private Image _unlockedColorImage;

        public override void Init(SkinData skinData)
        {
            base.Init(skinData);

            // Assumes a TSSkinData; any other subtype makes the next line throw.
            var data = skinData as TSSkinData;
            _maskIcon.sprite = data.sprite;
            _icon.sprite = data.sprite;

            //On set la couleur du _maskFillImage en fonction de la rarité du skin.
            _maskFillImage.color = RarityManager.instance.GetRarityColor(data.rarity);

            //La couleur du masque pour avoir un superbe effet, correspond à la rareté du skin.
            _unlockedColorImage.color = RarityManager.instance.GetRarityColor(data.rarity);
        }
    }
}
