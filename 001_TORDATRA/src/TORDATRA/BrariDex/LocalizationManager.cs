/*
 * Loads one language's strings from a CSV asset into a dictionary and looks them up by enum,
 * integer or string ID. OnAwake picks the language by matching the system language against the
 * supported list and parses the CSV. When language changes are disabled it then unloads the asset,
 * which must come after parsing. Enum and integer IDs are looked up as their decimal text, and a
 * missing ID yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TORDATRA.BrariDex
{
    public sealed class LocalizationManager : SingletonMB<LocalizationManager>
    {
        public event Action<string> onLanguageChanged;
        public string language { get; private set; }

        [SerializeField] private string _defaultLanguageCode = "en";
        [SerializeField] private TextAsset _csv;
        [SerializeField] private bool _canChangeLanguage;
        [SerializeField] private Language[] _supportedLanguages;

        private Dictionary<string, string> _localizedStrings = new Dictionary<string, string>();

        private const string SINGULAR_SUFFIX = "Singular";

        protected override void OnAwake()
        {
            language = GetDefaultLanguage();
            ChangeLanguage(language);
            if (!_canChangeLanguage)
            {
                Resources.UnloadAsset(_csv);
            }
        }

        private void ChangeLanguage(string language)
        {
            this.language = language;
            CsvParser.ParseLocalizationCSV(_csv.text, language, ref _localizedStrings, true, 300);
            onLanguageChanged?.Invoke(language);
        }

        private string GetDefaultLanguage()
        {
            if (_supportedLanguages == null)
            {
                // With no supported list, "en" is returned and _defaultLanguageCode is not
                // consulted.
                return "en";
            }

            SystemLanguage currentLanguage = Application.systemLanguage;

            foreach(Language language in _supportedLanguages)
            {
                if(language.systemLanguage == currentLanguage)
                {
                    return language.languageCode;
                }
            }

            return _defaultLanguageCode;
        }

        public string GetLocalizedString(LocalizationKey id, params object[] args)
        {
            // The enum's integer value becomes the key, so the CSV keys for enum lookups are
            // numbers.
            return GetLocalizedString((int)id, args);
        }

        public string GetLocalizedString(int id, params object[] args)
        {
            return GetLocalizedString(id.ToString(), args);
        }
       
        public string GetLocalizedString(string id, params object[] args)
        {
            if (_localizedStrings.ContainsKey(id))
            {
                // Without args the raw text is returned, so braces in it are never treated as
                // format items.
                return args.Length > 0 ? string.Format(_localizedStrings[id], args) : _localizedStrings[id];
            }
            return null;
        }

        // Assumes id has a singular version in the format "{id}Singular"
        public string GetLocalizedString(string id, int amountArg, params object[] otherArgs)
        {
            // The amount becomes {0} and other args follow. Example: amount 3 with id Coins
            // formats Coins with {0}=3; amount 1 uses CoinsSingular when that key exists. A string
            // id followed by an int binds here, since int matches amountArg exactly.
            var args = new object[] { amountArg }.Concat(otherArgs).ToArray();
            if (amountArg == 1 && _localizedStrings.ContainsKey(id + SINGULAR_SUFFIX))
            {
                return string.Format(_localizedStrings[id + SINGULAR_SUFFIX], args);
            }
            if (_localizedStrings.ContainsKey(id))
            {
                return string.Format(_localizedStrings[id], args);
            }
            return null;
        }
    }
}
