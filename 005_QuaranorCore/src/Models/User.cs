/*
 * Models a user's profile (contact details, addresses, locale, currency, country and customer
 * type) and derives settings from it. Static lookup tables map Country to a disclaimer language
 * and to feature permissions, map Currency to a formatting culture, and map Language back to a
 * three-letter code. GetCultureInfoForCurrency first builds a culture from Locale through
 * GetCultureInfo. It falls back to the currency table only when that culture's region uses another
 * currency. Equals and GetHashCode cover all stored properties, with Addresses compared element by
 * element.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Globalization;
using System.Linq;
using System.Text;
using Quaranor.Core.Extensions.CultureInfoExtensions;

namespace Quaranor.Core.Models
{
    public sealed class User : IEquatable<User>
    {
        /// <summary>
        /// Several codes share a value: GER and DEU give de, IDN and IND give id, RON and RUM give
        /// ro, ZHS and ZHT give zh. Lookup is unambiguous only from code to two-letter language,
        /// not in reverse.
        /// </summary>
        public static readonly IImmutableDictionary<string, string> OdysseyLanguageMap = new Dictionary<string, string>
        {
            {"ENU", "en"},
            {"ESM", "es"},
            {"FRC", "fr"},
            {"GER", "de"},
            {"DEU", "de"},
            {"IDN", "id"},
            {"IND", "id"},
            {"ITA", "it"},
            {"JPN", "ja"},
            {"KOR", "ko"},
            {"RON", "ro"},
            {"RUM", "ro"},
            {"THA", "th"},
            {"ZHS", "zh"},
            {"ZHT", "zh"}
        }.ToImmutableDictionary();

        /// <summary>
        /// Consulted by GetCultureInfoForCurrency only when the Locale culture's region has a
        /// different currency. Every culture here is built during type initialization, so a culture
        /// name the runtime cannot resolve would throw then and make the whole User type fail to
        /// load with a TypeInitializationException.
        /// </summary>
        private static readonly IDictionary<string, CultureInfo> CurrencyCodeToCultureInfo = new Dictionary<string, CultureInfo>
        {
            {"AED", new CultureInfo("ar-AE").Normalize()},
            {"AFN", new CultureInfo("ps-AF").Normalize()},
            {"ALL", new CultureInfo("sq-AL").Normalize()},
            {"AMD", new CultureInfo("hy-AM").Normalize()},
            {"ARS", new CultureInfo("es-AR").Normalize()},
            {"AUD", new CultureInfo("en-AU").Normalize()},
            {"BDT", new CultureInfo("bn-BD").Normalize()},
            {"BGN", new CultureInfo("bg-BG").Normalize()},
            {"BHD", new CultureInfo("ar-BH").Normalize()},
            {"BOB", new CultureInfo("es-BO").Normalize()},
            {"BRL", new CultureInfo("pt-BR").Normalize()},
            {"BYR", new CultureInfo("be-BY").Normalize()},
            {"BZD", new CultureInfo("en-BZ").Normalize()},
            {"CAD", new CultureInfo("en-CA").Normalize()},
            {"CHF", new CultureInfo("de-CH").Normalize()},
            {"CLP", new CultureInfo("es-CL").Normalize()},
            {"CNY", new CultureInfo("zh-CN").Normalize()},
            {"COP", new CultureInfo("es-CO").Normalize()},
            {"CRC", new CultureInfo("es-CR").Normalize()},
            {"CZK", new CultureInfo("cs-CZ").Normalize()},
            {"DKK", new CultureInfo("da-DK").Normalize()},
            {"DOP", new CultureInfo("es-DO").Normalize()},
            {"DZD", new CultureInfo("ar-DZ").Normalize()},
            {"EGP", new CultureInfo("ar-EG").Normalize()},
            {"ETB", new CultureInfo("am-ET").Normalize()},
            {"EUR", new CultureInfo("es-ES").Normalize()},
            {"GBP", new CultureInfo("en-GB").Normalize()},
            {"GEL", new CultureInfo("ka-GE").Normalize()},
            {"GTQ", new CultureInfo("es-GT").Normalize()},
            {"HKD", new CultureInfo("zh-HK").Normalize()},
            {"HNL", new CultureInfo("es-HN").Normalize()},
            {"HRK", new CultureInfo("hr-HR").Normalize()},
            {"HUF", new CultureInfo("hu-HU").Normalize()},
            {"IDR", new CultureInfo("id-ID").Normalize()},
            {"ILS", new CultureInfo("he-IL").Normalize()},
            {"INR", new CultureInfo("hi-IN").Normalize()},
            {"IQD", new CultureInfo("ar-IQ").Normalize()},
            {"IRR", new CultureInfo("fa-IR").Normalize()},
            {"ISK", new CultureInfo("is-IS").Normalize()},
            {"JMD", new CultureInfo("en-JM").Normalize()},
            {"JOD", new CultureInfo("ar-JO").Normalize()},
            {"JPY", new CultureInfo("ja-JP").Normalize()},
            {"KES", new CultureInfo("sw-KE").Normalize()},
            {"KHR", new CultureInfo("km-KH").Normalize()},
            {"KRW", new CultureInfo("ko-KR").Normalize()},
            {"KWD", new CultureInfo("ar-KW").Normalize()},
            {"LAK", new CultureInfo("lo-LA").Normalize()},
            {"LBP", new CultureInfo("ar-LB").Normalize()},
            {"LKR", new CultureInfo("si-LK").Normalize()},
            {"LTL", new CultureInfo("lt-LT").Normalize()},
            {"LYD", new CultureInfo("ar-LY").Normalize()},
            {"MAD", new CultureInfo("ar-MA").Normalize()},
            {"MKD", new CultureInfo("mk-MK").Normalize()},
            {"MOP", new CultureInfo("zh-MO").Normalize()},
            {"MXN", new CultureInfo("es-MX").Normalize()},
            {"MYR", new CultureInfo("MS").Normalize()},
            {"NIO", new CultureInfo("es-NI").Normalize()},
            {"NPR", new CultureInfo("ne-NP").Normalize()},
            {"NZD", new CultureInfo("en-NZ").Normalize()},
            {"OMR", new CultureInfo("ar-OM").Normalize()},
            {"PAB", new CultureInfo("es-PA").Normalize()},
            {"PEN", new CultureInfo("es-PE").Normalize()},
            {"PHP", new CultureInfo("en-PH").Normalize()},
            {"PKR", new CultureInfo("ur-PK").Normalize()},
            {"PLN", new CultureInfo("pl-PL").Normalize()},
            {"PYG", new CultureInfo("es-PY").Normalize()},
            {"QAR", new CultureInfo("ar-QA").Normalize()},
            {"RON", new CultureInfo("ro-RO").Normalize()},
            {"RUB", new CultureInfo("ru-RU").Normalize()},
            {"RWF", new CultureInfo("rw-RW").Normalize()},
            {"SAR", new CultureInfo("ar-SA").Normalize()},
            {"SEK", new CultureInfo("sv-SE").Normalize()},
            {"SGD", new CultureInfo("zh-SG").Normalize()},
            {"SYP", new CultureInfo("ar-SY").Normalize()},
            {"THB", new CultureInfo("th-TH").Normalize()},
            {"TND", new CultureInfo("ar-TN").Normalize()},
            {"TRY", new CultureInfo("tr-TR").Normalize()},
            {"TTD", new CultureInfo("en-TT").Normalize()},
            {"TWD", new CultureInfo("zh-TW").Normalize()},
            {"UAH", new CultureInfo("uk-UA").Normalize()},
            {"USD", new CultureInfo("en-US").Normalize()},
            {"UYU", new CultureInfo("es-UY").Normalize()},
            {"VEF", new CultureInfo("es-VE").Normalize()},
            {"VND", new CultureInfo("vi-VN").Normalize()},
            {"YER", new CultureInfo("ar-YE").Normalize()},
            {"ZAR", new CultureInfo("en-ZA").Normalize()}
        };

        /// <summary>
        /// Maps a country code to its default disclaimer language tag, written with an underscore.
        /// BE, FR, NL and UK share en_EU. Countries not listed get "invalid" from
        /// GetDisclaimerDefaultLanguageForCountry.
        /// </summary>
        private static readonly IDictionary<string, string> CountryCodeToDefaultDisclaimerLanguage = new Dictionary<string, string>
        {
            {"AU", "en_AU"},
            {"BE", "en_EU"},
            {"CA", "fr_CA"},
            {"CO", "es_CO"},
            {"FR", "en_EU"},
            {"HK", "zh_HK"},
            {"ID", "in_ID"},
            {"JP", "ja_JP"},
            {"KR", "ko_KR"},
            {"MX", "es_MX"},
            {"MY", "zh_MY"},
            {"NL", "en_EU"},
            {"NZ", "en_NZ"},
            {"PH", "en_PH"},
            {"SG", "en_SG"},
            {"TH", "th_TH"},
            {"TW", "zh_TW"},
            {"UK", "en_EU"},
            {"US", "en_US"}
        };

        /// <summary>
        /// Backing list for Addresses. Because it is readonly, the setter refills this same
        /// instance, and a list a caller got from the getter keeps showing the current contents.
        /// </summary>
        private readonly List<UserAddress> _addresses = new List<UserAddress>();

        /// <summary>
        /// Reverse lookup from Language, a two-letter code such as de, to a key of
        /// OdysseyLanguageMap. When several keys share that value, the key returned follows the
        /// immutable dictionary's enumeration order, not the listing order. When nothing matches,
        /// including a null Language, FirstOrDefault yields a default pair whose Key is null. The
        /// OdysseyLanguage property is neither read nor set.
        /// </summary>
        public string GetOdysseyLanguage()
        {
            return OdysseyLanguageMap.FirstOrDefault(item => item.Value.Equals(Language)).Key;
        }

        /// <summary>
        /// Example: Locale "en_US" with Currency "EUR" gives en-US, whose region currency is USD,
        /// so the table supplies es-ES. With Currency "USD", en-US is kept. A currency absent from
        /// the table leaves the Locale culture in place even when it does not match.
        /// </summary>
        public CultureInfo GetCultureInfoForCurrency()
        {
            var cultureInfo = GetCultureInfo();
            bool isValidCurrencyForCulture = false;

            // RegionInfo throws for cultures without a region, such as the invariant culture
            // GetCultureInfo returns on failure. The empty catch leaves the flag false so the
            // table lookup is tried.
            try
            {
                isValidCurrencyForCulture = new RegionInfo(cultureInfo.LCID).ISOCurrencySymbol.Equals(Currency);
            }
            catch(Exception) { }

            // Dictionary.TryGetValue throws ArgumentNullException on a null key, so a null
            // Currency makes this method throw here.
            if (!isValidCurrencyForCulture && CurrencyCodeToCultureInfo.TryGetValue(Currency, out var currencyCultureInfo))
            {
                return currencyCultureInfo;
            }

            return cultureInfo;
        }

        /// <summary>
        /// Locale is stored with underscores (en_US), and these become hyphens to form a .NET
        /// culture name. A null Locale or an unknown name throws, and the catch turns either case
        /// into the invariant culture.
        /// </summary>
        private CultureInfo GetCultureInfo()
        {
            try
            {
                return new CultureInfo(Locale.Replace('_', '-')).Normalize();
            }
            catch
            {
                return CultureInfo.InvariantCulture;
            }
        }

        /// <summary>
        /// Used by HasAccessToReceipts and as one half of CanShareProducts. Lookups are exact,
        /// case-sensitive string matches, so "us" is not found.
        /// </summary>
        private static readonly string[] CountriesThatAllowSellingRetail = 
        {
            "AU", "BE", "CA", "CO", "DE", "ES", 
            "FR", "HK", "ID", "IT", "JP", "MY", 
            "MX", "NL", "NZ", "PH", "RO", "SG", 
            "TH", "TW", "UK", "US" 
        };

        public string GetDisclaimerDefaultLanguageForCountry()
        {
            // TryGetValue throws ArgumentNullException for a null Country. Unlisted countries such
            // as DE get the literal "invalid" rather than null.
            return CountryCodeToDefaultDisclaimerLanguage.TryGetValue(Country, out var language) ? language : "invalid";
        }

        public bool HasAccessToReceipts()
        {
            // A null Country is simply not found by Contains, giving false.
            return CountriesThatAllowSellingRetail.Contains(Country);
        }
        
        public bool IsPc
        {
            // True for any CustomerType starting with "PC", such as "PC" or "PCX". The
            // null-or-empty test runs first, so StartsWith is never called on null.
            get { return !string.IsNullOrEmpty(CustomerType) && CustomerType.StartsWith("PC"); }
        }

        public bool IsCpc
        {
            // Requires CustomerType to be exactly "A" and Country exactly "CN"; a null field on
            // either side gives false.
            get { return !string.IsNullOrEmpty(CustomerType) && !string.IsNullOrEmpty(Country) && CustomerType.Equals("A") && Country.Equals("CN"); }
        }

        public IList<UserAddress> Addresses
        {
            get { return _addresses; }
            // Assignment copies the elements of value into the owned list rather than keeping
            // value itself, so later changes to the caller's list are not seen. Assigning null
            // just empties the list.
            set
            {
                _addresses.Clear();
                if (value != null)
                {
                   _addresses.AddRange(value);
                }
            }
        }

        public DateTimeOffset? ApplicationDate { get; set; }

        public string Country { get; set; }

        public string Currency { get; set; }

        public string CustomerType { get; set; }

        public UserPlacement DefPcPlacement { get; set; }

        public UserPlacement DefPlacement { get; set; }

        public string DistributorshipName { get; set; }

        public string Email1 { get; set; }

        public string Email2 { get; set; }

        public string FirstName { get; set; }

        public string Id { get; set; }

        public string Language { get; set; }

        public string LastName { get; set; }

        public string Locale { get; set; }

        public string MainPhone { get; set; }

        public string MiddleName { get; set; }

        /// <summary>
        /// Stored independently of GetOdysseyLanguage, which derives its result from Language and
        /// ignores this value; both still take part in Equals and GetHashCode.
        /// </summary>
        public string OdysseyLanguage { get; set; }

        public string OtherPhone { get; set; }

        public string OtherPhoneType { get; set; }

        public string PriceType { get; set; }

        public string RecognitionName { get; set; }

        public string Salutation { get; set; }

        public string SponsorId { get; set; }

        public string Status { get; set; }

        public string Suffix { get; set; }

        public string Title { get; set; }

        public DateTimeOffset? TitleDate { get; set; }

        /// <summary>
        /// A country may share products if it sells retail or appears in the sharing-only list
        /// below; the two lists have no country in common.
        /// </summary>
        public bool CanShareProducts =>
            CountriesThatAllowSellingRetail.Contains(Country)
            || CountriesThatAllowSharingProductsNotRetail.Contains(Country);
        private static readonly string[] CountriesThatAllowSharingProductsNotRetail =
        {
            "AN", "BB", "BM", "BS", "DR", "JM", "KY", "MQ", "TT", "VG"
        };

        /// <summary>
        /// Checked against its own list, which holds the sharing-only countries plus most retail
        /// countries but not DE, ES, IT, TH or TW, so retail access does not imply article sharing.
        /// </summary>
        public bool CanShareArticle => CountriesThatAllowShareArticles.Contains(Country); 
        private static readonly string[] CountriesThatAllowShareArticles =
        {
            "US", "CA", "FR", "BE", "NL", "ID", "PH", "AU", "NZ", "RO", "HK", "CO", "SG", "MY", "JP", "UK", "MX",
            "AN","BB","BM","BS","DR","JM","KY","MQ","TT","VG"
        };

        public override bool Equals(object obj)
        {
            // A null obj fails the is pattern, so the typed overload is reached only with a real
            // User.
            return ReferenceEquals(this, obj) || (obj is User user && Equals(user));
        }

        public bool Equals(User other)
        {
            if (other == null)
            {
                return false;
            }

            // && binds tighter than ||, so the same-reference test short-circuits the whole chain.
            // Addresses are compared by SequenceEqual with UserAddress.Equals, so identical
            // addresses in a different order make two users unequal. Placements go through static
            // object.Equals, which handles nulls before calling the instance Equals. Strings use
            // ordinal ==.
            return ReferenceEquals(this, other) || Addresses.SequenceEqual(other.Addresses) &&
                   Nullable.Equals(ApplicationDate, other.ApplicationDate) &&
                   Country == other.Country &&
                   Currency == other.Currency &&
                   CustomerType == other.CustomerType &&
                   Equals(DefPcPlacement, other.DefPcPlacement) &&
                   Equals(DefPlacement, other.DefPlacement) &&
                   DistributorshipName == other.DistributorshipName &&
                   Email1 == other.Email1 &&
                   Email2 == other.Email2 &&
                   FirstName == other.FirstName &&
                   Id == other.Id &&
                   Language == other.Language &&
                   LastName == other.LastName &&
                   Locale == other.Locale &&
                   MainPhone == other.MainPhone &&
                   MiddleName == other.MiddleName &&
                   OdysseyLanguage == other.OdysseyLanguage &&
                   OtherPhone == other.OtherPhone &&
                   OtherPhoneType == other.OtherPhoneType &&
                   PriceType == other.PriceType &&
                   RecognitionName == other.RecognitionName &&
                   Salutation == other.Salutation &&
                   SponsorId == other.SponsorId &&
                   Status == other.Status &&
                   Suffix == other.Suffix &&
                   Title == other.Title &&
                   Nullable.Equals(TitleDate, other.TitleDate);
        }

        public override int GetHashCode()
        {
            // Hashes the same 28 values, in the same order, that Equals compares. A property added
            // to one must be added to the other so equal users keep equal hashes. Because these
            // properties are mutable, a user changed while used as a dictionary key stays filed
            // under its old hash.
            return Hasher.Start
                .Add(Addresses)
                .Add(ApplicationDate)
                .Add(Country)
                .Add(Currency)
                .Add(CustomerType)
                .Add(DefPcPlacement)
                .Add(DefPlacement)
                .Add(DistributorshipName)
                .Add(Email1)
                .Add(Email2)
                .Add(FirstName)
                .Add(Id)
                .Add(Language)
                .Add(LastName)
                .Add(Locale)
                .Add(MainPhone)
                .Add(MiddleName)
                .Add(OdysseyLanguage)
                .Add(OtherPhone)
                .Add(OtherPhoneType)
                .Add(PriceType)
                .Add(RecognitionName)
                .Add(Salutation)
                .Add(SponsorId)
                .Add(Status)
                .Add(Suffix)
                .Add(Title)
                .Add(TitleDate);
        }

        public override string ToString()
        {
            // Lists the scalar properties as Name=value pairs, omitting Addresses, Language and
            // OdysseyLanguage. Null values format as empty text, as in "Country=, ", and
            // placements appear through their own ToString.
            return new StringBuilder()
                .Append("Models.User{")
                .AppendFormat("ApplicationDate={0}, ", ApplicationDate)
                .AppendFormat("Country={0}, ", Country)
                .AppendFormat("Currency={0}, ", Currency)
                .AppendFormat("CustomerType={0}, ", CustomerType)
                .AppendFormat("DefPcPlacement={0}, ", DefPcPlacement)
                .AppendFormat("DefPlacement={0}, ", DefPlacement)
                .AppendFormat("DistributorshipName={0}, ", DistributorshipName)
                .AppendFormat("Email1={0}, ", Email1)
                .AppendFormat("Email2={0}, ", Email2)
                .AppendFormat("FirstName={0}, ", FirstName)
                .AppendFormat("Id={0}, ", Id)
                .AppendFormat("LastName={0}, ", LastName)
                .AppendFormat("Locale={0}, ", Locale)
                .AppendFormat("MainPhone={0}, ", MainPhone)
                .AppendFormat("MiddleName={0}, ", MiddleName)
                .AppendFormat("OtherPhone={0}, ", OtherPhone)
                .AppendFormat("OtherPhoneType={0}, ", OtherPhoneType)
                .AppendFormat("PriceType={0}, ", PriceType)
                .AppendFormat("RecognitionName={0}, ", RecognitionName)
                .AppendFormat("Salutation={0}, ", Salutation)
                .AppendFormat("SponsorId={0}, ", SponsorId)
                .AppendFormat("Status={0}, ", Status)
                .AppendFormat("Suffix={0}, ", Suffix)
                .AppendFormat("Title={0}, ", Title)
                .AppendFormat("TitleDate={0}", TitleDate)
                .Append("}")
                .ToString();
        }
    }
}
