using System;
using System.Collections.Generic;
using System.Globalization;

namespace Quaranor.Core.Utils
{
    public static class Localizer
    {
        public static readonly string DefaultLocale = "en";

        private static readonly string ChineseLang = "zh";
        private static readonly string ChineseTraditional = "zh_Hant";
        private static readonly string ChineseSimplified = "zh_Hans";
        /// <summary>
        /// Only these eight locales pick a script; any other locale name, such as zh_SG, resolves
        /// to zh_Hans. Keys match case-sensitively.
        /// </summary>
        private static readonly IDictionary<string, string> ChineseLocaleToScript = new Dictionary<string, string>
        {
            {"zh_US", ChineseTraditional},
            {"zh_CA", ChineseTraditional},
            {"zh_TW", ChineseTraditional},
            {"zh_HK", ChineseTraditional},
            {"zh_CN", ChineseSimplified},
            {"zh_AU", ChineseSimplified},
            {"zh_NZ", ChineseSimplified},
            {"zh_MY", ChineseSimplified}
        };

        /// <summary>
        /// Lookup order is exact locale with underscores, bare language, Chinese script, then "en".
        /// Returns null when dict is null or empty, or when nothing matches.
        /// </summary>
        public static string Localize(
            IDictionary<string, string> dict,
            CultureInfo cultureInfo = null)
        {
            if (dict == null || dict.Count == 0)
                return null;

            // Defaults to the current culture; "zh-HK" yields locale "zh_HK" and lang "zh".
            cultureInfo = cultureInfo ?? CultureInfo.CurrentCulture;

            // e.g. de_DE
            var locale = cultureInfo.Name.Replace("-", "_");
            // e.g. de
            var lang = cultureInfo.TwoLetterISOLanguageName;

            // template specific to the locale of the user
            // e.g. de/subscription/reminder (date: de-DE)
            if (dict.ContainsKey(locale))
            {
                return dict[locale];
            }

            // template specific to the language of the user
            // e.g. de/subscription/reminder (date: en-GB)
            if (dict.ContainsKey(lang))
            {
                return dict[lang];
            }

            // handle Chinese language specially
            if (ChineseLang.Equals(lang))
            {
                // Chinese locales here do not exactly follow BCP-47 
                // e.g. zh_HK (traditional), zh_CN (simplified)
                var localeKey = locale;

                // get Chinese script name for the given locale
                // (e.g. zh_CN -> zh_Hans, US -> zh_Hant)
                var scriptKey = ChineseLocaleToScript.ContainsKey(localeKey) ?
                    ChineseLocaleToScript[localeKey] :
                    ChineseSimplified;

                // Reached only when neither the full locale nor "zh" is a key; a missing script
                // key falls through to "en".
                if (dict.ContainsKey(scriptKey))
                {
                    return dict[scriptKey];
                }
            }

            // fallback: default to en
            if (dict.ContainsKey(DefaultLocale))
                return dict[DefaultLocale];

            // fallback: if no keys matched, return null
            return null;
        }
    }
}
