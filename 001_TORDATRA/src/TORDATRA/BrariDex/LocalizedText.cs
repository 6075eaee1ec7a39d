/*
 * Legacy UI Text that fills itself from a localization key, built from an enum and a string, each
 * time it is enabled, and optionally on every language change. It remembers the last language
 * applied and skips the lookup when the same language arrives again.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace TORDATRA.BrariDex
{
    public class LocalizedText : Text
    {
        [SerializeField]
        [FormerlySerializedAs("_localizationId")]
        private LocalizationKey _localizationId;
        [SerializeField]
        private string _localizationIdStr;
        [SerializeField]
        private bool _isListeningLanguageChange;
        [SerializeField]
		[Tooltip("If checked, the text string should be filled manually and will not be based on the Localization Id.")]
		private bool _disableTranslation;

        /// <summary>
        /// Empty at first, so the first update always writes the text unless the incoming language
        /// is also an empty string.
        /// </summary>
        private string _prevLanguage = string.Empty;

		private LocalizationKeyHolder localizationId 
		{
			get { return new LocalizationKeyHolder(_localizationId, _localizationIdStr); }
		}

        protected override void Awake()
        {
            base.Awake();

            if (_isListeningLanguageChange)
            {
				LocalizationManager.instance.onLanguageChanged += UpdateText;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateText(LocalizationManager.instance.language);
        }

        private void UpdateText(string language)
        {
            // Example: a change from "English" to "German" triggers a lookup, while a second
            // "German" notification or a re-enable in "German" leaves the text as it is. With
            // _disableTranslation set, the text stays whatever was typed in manually.
            if (_disableTranslation || language.Equals(_prevLanguage)){
                return;
            }
            _prevLanguage = language;
            this.text = LocalizationManager.instance.GetLocalizedString(localizationId);
        }

        /// <summary>
        /// Looks up the string without writing it; DynamicFontInitializer uses this to preload
        /// glyphs before the text is displayed.
        /// </summary>
        public string GetLocalizedString()
        {
            return LocalizationManager.instance.GetLocalizedString(localizationId);
        }
    }
}
