/*
 * Configures one reward slot in the UI. A currency or XP reward shows a generic icon with a text
 * label, while a skin reward hides both and shows a dedicated skin image instead. The icon for
 * currency and XP comes from sprites set on this component; for a skin it is passed in by the
 * caller.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORDATRA.BrariDex
{
    public class FortuneWheelRewardItem : MonoBehaviour
    {
        public enum RewardType
        {
            Currency,
            Xp,
            Skin
        }

        [SerializeField]
        private Sprite _xpSprite = null;
        [SerializeField]
        private Sprite _currencySprite = null;
        [SerializeField]
        private Image _icon = null;
        [SerializeField]
        private Text _text = null;
        [SerializeField]
        private Image _skinIcon = null;

        /// <summary>
        /// A null text or sprite leaves what the widget already shows, so a reused item keeps its
        /// old content unless a value is passed; sprite is read only for Skin, and text only for
        /// Currency and Xp.
        /// </summary>
        public void SetParameters(RewardType type, Sprite sprite = null, string text = null)
        {
            switch (type)
            {
                case RewardType.Currency:
                    {
                        _skinIcon.gameObject.SetActive(false);

                        _icon.gameObject.SetActive(true);
                        _text.gameObject.SetActive(true);

                        if (text != null)
                        {
                            _text.text = text;
                        }
                        // A missing configured sprite keeps the icon's current sprite instead of
                        // clearing it.
                        if (_currencySprite != null)
                        {
                            _icon.sprite = _currencySprite;
                        }
                    }
                    break;
                case RewardType.Xp:
                    {
                        _skinIcon.gameObject.SetActive(false);

                        _icon.gameObject.SetActive(true);
                        _text.gameObject.SetActive(true);

                        if (text != null)
                        {
                            _text.text = text;
                        }
                        if (_xpSprite != null)
                        {
                            _icon.sprite = _xpSprite;
                        }
                    }
                    break;
                case RewardType.Skin:
                    {
                        _skinIcon.gameObject.SetActive(true);

                        _icon.gameObject.SetActive(false);
                        _text.gameObject.SetActive(false);

                        if (sprite != null)
                        {
                            _skinIcon.sprite = sprite;
                        }
                    }
                    break;
            }
        }
    }
}
