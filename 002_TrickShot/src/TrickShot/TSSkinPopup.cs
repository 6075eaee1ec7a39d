using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TORDATRA.BrariDex;
using System;

namespace TrickShot
{
    /// <summary>
    /// PopUp permettant d'afficher le skin débloqué par le Gatcha.
    /// </summary>
    public class TSSkinPopup : Popup
    {
        /// <summary>
        /// Shared by every popup instance, since it is static: showing a skin in any popup destroys
        /// the particles spawned by any other.
        /// </summary>
        public static List<GameObject> _listParticulesInstanciated = new List<GameObject>();

        [SerializeField]
        protected Image _image;
        [SerializeField]
        protected Image _rarityColor;
        [SerializeField]
        protected Mask _mask;
        [SerializeField]
        private Transform _parentParticules;
        /// <summary>
        /// Le gatcha ne doit s'afficher que dans le popup qui suit l'ouverture du gatcha. N'apparait donc pas dans l'inventaire.
        /// </summary>
        [SerializeField]
        protected GameObject _gatcha;
        [SerializeField]
        private Image _gunBackground;
        [SerializeField]
        private List<ParticulesPerRarity> _rarityParticules;

        /// <summary>
        /// Permet d'associer la particule à instancier suivant la rarité du skin.
        /// </summary>
        [System.Serializable]
        public class ParticulesPerRarity
        {
            [SerializeField]
            private SkinRarity _rarity;
            [SerializeField]
            protected GameObject _particulePrefab;

            public SkinRarity Rarity { get => _rarity; }
            public GameObject ParticulePrefab { get => _particulePrefab; }
        }

        /// <summary>
        /// Le skin a unlock
        /// </summary>
        protected SkinData _skinToUnlock;

        /// <summary>
        /// Le popup et le gatcha appelle cette fonction pour re-initializer les params du popup avec le nouveau skin à unlock.
        /// </summary>
        /// <param name="unlockedSkin"></param>
        public virtual void SetParameters(SkinData unlockedSkin)
        {
            _skinToUnlock = unlockedSkin;
        }

        /// <summary>
        /// Affiche les UI correspondant
        /// </summary>
        /// <returns></returns>
        protected override PopupUiDisplay GetDisplayUiElements()
        {
            return PopupUiDisplay.Title | PopupUiDisplay.MainButton;
        }

        /// <summary>
        /// Lorsque le popup affiche.
        /// </summary>
        protected override void OnShow()
        {
            //force update, sinon le layout group ne prend pas en compte le _titleTextUI.
            Canvas.ForceUpdateCanvases();

            _titleTextUI.text = LocalizationManager.instance.GetLocalizedString("congratulations_unlock");
            _mainBtnText.text = LocalizationManager.instance.GetLocalizedString("continue");

            //on affihe l'image
            _image.transform.parent.gameObject.SetActive(true);
            // Reset to opaque white so the sprite shows with its own colours.
            _image.color = new Color(1, 1, 1, 1);
            //on affiche le gatcha
            _gatcha.SetActive(true);
            //On cache le masque du gatcha car plus besoin
            _mask.enabled = false;
            _rarityColor.enabled = false;

            //applique le skin débloqué.
            SkinManager.instance.SetSelectedSkin(_skinToUnlock);
            ShowSkin(_skinToUnlock);
        }

        /// <summary>
        /// Affiche le skin débloqué
        /// </summary>
        /// <param name="skin">le skin débloqué</param>
        protected virtual void ShowSkin(SkinData skin, bool withParticles = true)
        {
            //Detroy particles
            foreach(GameObject particule in _listParticulesInstanciated)
            {
                // DestroyImmediate removes the object this frame, so the old effect never shows
                // alongside the new one.
                GameObject.DestroyImmediate(particule);
            }
            // Cleared after destroying so the next call does not touch destroyed objects again.
            _listParticulesInstanciated.Clear();

            // Assumes every skin reaching this popup is a TSSkinData; any other SkinData subtype
            // gives null here and the next line throws.
            TSSkinData skinData = skin as TSSkinData;
            _image.sprite = skinData.sprite;
            SoundManager.instance.PlaySfx("unlock",true);

            // Skins without a rarity fall to the else branch and show an empty message.
            IRarityClassifiable rarityskin = skin as IRarityClassifiable;

            if (rarityskin != null)
            {
                SkinRarity rarityOfSkin = rarityskin.GetRarity();
                string rarityText = "Common";

                // Overwrites the "Common" default just above, so that default is never displayed.
                rarityText = LocalizationManager.instance.GetLocalizedString(RarityManager.instance.GetRarityLocalizationKey(rarityOfSkin));

                _messageTextUI.text = rarityText;
                _messageTextUI.color = RarityManager.instance.GetRarityColor(rarityOfSkin);
                // The background reuses the message colour so both follow the rarity colour.
                _gunBackground.color = _messageTextUI.color;
                //rayon color per rarity
                if (withParticles)
                {
                    //on récupère le prefab de particule à instancier en fonction de la rareté du skin.
                    foreach (ParticulesPerRarity pr in _rarityParticules)
                    {
                        // Only the first entry matching the rarity is used; later duplicates for
                        // the same rarity are ignored.
                        if (pr != null && pr.Rarity == rarityOfSkin)
                        {
                            GameObject particules = Instantiate(pr.ParticulePrefab, _parentParticules);
                            if (!(particules == null))
                            {
                                particules.transform.localPosition = Vector3.zero;
                            }
                            // Recorded even when null so the list mirrors what was spawned and is
                            // destroyed on the next show.
                            _listParticulesInstanciated.Add(particules);
                            break;
                        }
                    }
                }

            }
            else
            {
                _messageTextUI.text = "";
            }

            _gunBackground.gameObject.SetActive(true);
        }

        /// <summary>
        /// Lorsque le popup se ferme.
        /// </summary>
        public override void OnClose()
        {
            // Restores the colour ShowSkin changed, so the next popup with no rarity starts from
            // black.
            _messageTextUI.color = Color.black;
            _gunBackground.gameObject.SetActive(false);
        }
    }
}
