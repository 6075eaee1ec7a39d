/*
 * Shows a newly unlocked skin. It selects the skin, plays the unlock sound and shows its sprite.
 * For skins with a rarity, it also shows the localized rarity name in the rarity colour plus one
 * particle effect for that rarity. SetParameters must be called before the popup shows, since
 * OnShow reads the stored skin. Particle instances live in a static list, so each ShowSkin call
 * destroys those made by any earlier call, on any instance, before adding new ones. OnClose resets
 * the message colour and hides the coloured background.
 */
using TMPro;
using UnityEngine.UI;
using UnityEngine;
using TORDATRA.BrariDex;
using System;
using Object = System.Object;
using System.Collections.Generic;

public class FCSkinPopup : TORDATRA.BrariDex.Popup
{
    [SerializeField] protected Image _image;
    [SerializeField] protected Image _rarityColor;
    [SerializeField] private Transform _parentParticules;
    [SerializeField] protected GameObject _gatcha;
    [SerializeField] private Image _gunBackground;
    /// <summary>
    /// ShowSkin searches this list by rarity, and only the first non-null entry matching the skin's
    /// rarity is instantiated.
    /// </summary>
    [SerializeField] private List<ParticulesPerRarity> _rarityParticules;

    [Serializable]
    public class ParticulesPerRarity
    {

        [SerializeField] private SkinRarity _rarity;
        public SkinRarity Rarity => _rarity;

        [SerializeField] protected GameObject _particulePrefab;
        public GameObject ParticulePrefab => _particulePrefab;
    }
    public  static List<GameObject> _listParticulesInstanciated = new List<GameObject>();

    protected SkinData _skinToUnlock;

    public virtual void SetParameters(SkinData unlockedSkin) {
        _skinToUnlock = unlockedSkin;
    }
    protected override PopupUiDisplay GetDisplayUiElements() {
        return PopupUiDisplay.Title | PopupUiDisplay.Message | PopupUiDisplay.MainButton;
    }

    protected override void OnShow() {
        Canvas.ForceUpdateCanvases();
        _titleTextUI.text = LocalizationManager.instance.GetLocalizedString(1013);
        _mainBtnText.text = LocalizationManager.instance.GetLocalizedString(1029);
        _image.transform.parent.gameObject.SetActive(true);
        _image.color = new Color(1, 1, 1, 1);
        _gatcha.SetActive(true);
        _rarityColor.enabled = false;
        SkinManager.instance.SetSelectedSkin(_skinToUnlock);
        ShowSkin(_skinToUnlock);
    }

    /// <summary>
    /// With withParticles false, no new particles are made, but the old ones are still cleared
    /// first.
    /// </summary>
    protected virtual void ShowSkin(SkinData skin, bool withParticles = true) {
        foreach(GameObject particule in _listParticulesInstanciated)
        {
            DestroyImmediate(particule);
        }
        _listParticulesInstanciated.Clear();
        _image.sprite = skin.sprite;
        SoundManager.instance.PlaySfx("unlock");
        // Skins without a rarity get an empty message and no particles. The background is still
        // shown, in whatever colour it last had.
        IRarityClassifiable rarityClassifiable = skin as IRarityClassifiable;
        if (rarityClassifiable != null) {
            SkinRarity rarity = rarityClassifiable.GetRarity();
            string rarityLabel = "Common";
            rarityLabel = LocalizationManager.instance.GetLocalizedString(RarityManager.instance.GetRarityLocalizationKey(rarity));
            _messageTextUI.text = rarityLabel;
            _messageTextUI.color = RarityManager.instance.GetRarityColor(rarity);
            _gunBackground.color = _messageTextUI.color;
            if (withParticles)
            {
                foreach (var item in _rarityParticules)
                {
                    if (item != null && item.Rarity == rarity)
                    {
                        var tmpPart = Instantiate(item.ParticulePrefab, _parentParticules);
                        if (tmpPart != null) tmpPart.transform.localPosition = Vector3.zero;
                        _listParticulesInstanciated.Add(tmpPart);
                        break;
                    }
                }
            }
        }
        else {
            _messageTextUI.text = "";
        }
        _gunBackground.gameObject.SetActive(true);
    }

    /// <summary>
    /// The message colour resets to black here; the next skin with a rarity sets it again in
    /// ShowSkin.
    /// </summary>
    public override void OnClose()
    {
        _messageTextUI.color = Color.black;
        _gunBackground.gameObject.SetActive(false);
    }
}
