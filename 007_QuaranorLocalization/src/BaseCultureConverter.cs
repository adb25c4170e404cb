using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Quaranor.Localization
{
    public abstract class BaseCultureConverter : ICultureConverter
    {
        readonly IDictionary<string, CultureInfo> _cultureMapping = new Dictionary<string, CultureInfo>();

		public CultureInfo GetCurrentCultureInfo()
		{
			var deviceLanguageAndCountry = GetDeviceLanguageAndCountryAndScript();

			// If mobile returns Xamarin.Mobile form platform API are partial standar codes (not valid for .Net) try map them to valid .Net Locale codes
			CultureInfo ci = null;

			// The cache key keeps the script, so "zh-Hant-TW" and "zh-Hans-TW" are cached
			// separately; empty or null parts are skipped.
			var key = JoinParts(deviceLanguageAndCountry.Item1, deviceLanguageAndCountry.Item2, deviceLanguageAndCountry.Item3);

			if (_cultureMapping.TryGetValue(key, out ci))
			{
				return ci;
			}

            // Try language and country without the script
            var language = JoinParts(deviceLanguageAndCountry.Item1, deviceLanguageAndCountry.Item2);
            var netCultureIdentifier = DeviceToDotnetLanguage(language);

			try
			{
				// The script is left out here because "zh-TW-Hant" order is not a valid .NET name;
				// the script is tried with the language alone below.
				ci = new CultureInfo(netCultureIdentifier);
			}
			catch (CultureNotFoundException)
			{
				if (!string.IsNullOrEmpty(deviceLanguageAndCountry.Item3))
				{
					try
					{
						// Cannot use a script, so concat the forced script with the culture and retry
						ci = new CultureInfo(JoinParts(deviceLanguageAndCountry.Item1, deviceLanguageAndCountry.Item3));
					}
					catch (CultureNotFoundException)
					{
						// if everything else has failed, try to fallback to a single language
						ci = GetFallbackCulture(deviceLanguageAndCountry.Item1);
					}
				}
				else
				{
					// if everything else has failed, try to fallback to a single language
					ci = GetFallbackCulture(deviceLanguageAndCountry.Item1);
				}
			}
			// Only results reached past the cache are stored, including fallbacks, so a failing
			// code is resolved once per key.
			_cultureMapping[key] = ci;

			return ci;
		}

		private CultureInfo GetFallbackCulture(string language)
		{
			try
			{
				return new CultureInfo(ToDotnetFallbackLanguage(language));
			}
			catch (CultureNotFoundException)
			{
				// otherwise return English
				return new CultureInfo("en");
			}
		}

		private string DeviceToDotnetLanguage(string deviceLanguage)
		{
			var netLanguage = deviceLanguage;

			// Platform codes that .NET may mishandle are rewritten before lookup; any other code
			// passes through unchanged.
			if (deviceLanguage == "ms-MY" || deviceLanguage == "ms-SG")
			{
				// On android 5.1.1 "Bahasa Melayu" or "Bahasa Indonesia" yields wrong languge in net. We need to force it to work
				netLanguage = "ms"; // Bahasa Melayu" or "Bahasa Indonesia"
			}
            else if (deviceLanguage == "gsw-CH")
            {
                netLanguage = "de-CH"; // Swiss German
            }

			return netLanguage;
		}

		private string ToDotnetFallbackLanguage(string language)
		{
			var netLanguage = language;

			// A bare "pt" is widened to "pt-PT" and "gsw" to "de-CH" before the English fallback
			// is used.
			if (language == "pt")
				netLanguage = "pt-PT";
			else if (language == "gsw")
				netLanguage = "de-CH";

			return netLanguage;
		}

		/// <summary>
		/// Joins the non-empty parts with "-", e.g. ("en", "", "US") gives "en-US"; all empty gives
		/// an empty string.
		/// </summary>
		private string JoinParts(params string[] parts)
		{
			var sb = new StringBuilder();
			foreach (var part in parts)
			{
				if (!string.IsNullOrEmpty(part))
				{
					if (sb.Length > 0)
					{
						sb.Append("-");
					}
					sb.Append(part);
				}
			}

			return sb.ToString();
		}

        public abstract void SetLocale(CultureInfo ci);

        // Language code, country code, script
        protected abstract Tuple<String, String, String> GetDeviceLanguageAndCountryAndScript();
    }
}
