/*
 * Builds a User from a JSON object by reading each field through a token path, where dotted paths
 * such as customerType.id reach into nested objects. Dates are stored as objects with separate
 * year, month, day and time parts and are rebuilt by ConvertDate. A language code is looked up in
 * User.OdysseyLanguageMap to set Language and Locale. UserJsonConverter plugs this into Newtonsoft
 * deserialization by passing the reader to a single UserDeserializer that it holds.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Quaranor.Core.Models;

namespace Quaranor.Core.JsonConverters
{
    public class UserDeserializer : IJsonDeserializer<User>
    {
        public User Deserialize(JsonReader reader)
        {
            // A JSON null is no user. Otherwise the payload must be a JSON object; any other token
            // fails this cast.
            if (reader.TokenType == JsonToken.Null) return null;
            JObject data = (JObject)JToken.ReadFrom(reader);
            User user = new User();

            // Addresses stays null when the payload has no addresses token. Each entry's fields
            // are read independently, so a missing field leaves only that property null.
            user.Addresses = data.SelectToken("addresses")?.Select(address => new UserAddress()
            {
                AddressLine1 = address.SelectToken("address1")?.Value<string>(),
                AddressLine2 = address.SelectToken("address2")?.Value<string>(),
                AddressLine3 = address.SelectToken("address3")?.Value<string>(),
                AddressLine4 = address.SelectToken("address4")?.Value<string>(),
                City = address.SelectToken("city")?.Value<string>(),
                Country = address.SelectToken("countryCode")?.Value<string>(),
                County = address.SelectToken("county")?.Value<string>(),
                PostalCode = address.SelectToken("postalCode")?.Value<string>(),
                State = address.SelectToken("state")?.Value<string>(),
                Type = address.SelectToken("addressType.id")?.Value<string>()
            })?.ToList();

            // Absent or null date tokens leave the property null. Otherwise missing parts come
            // from the current UTC time.
            user.ApplicationDate = ConvertDate(data.SelectToken("applicationDate"));
            user.Country = data.SelectToken("countryCode")?.Value<string>();
            user.Currency = data.SelectToken("currencyCode")?.Value<string>();
            user.CustomerType = data.SelectToken("customerType.id")?.Value<string>();
            // A missing or null side number falls back to 0. The placement object itself is always
            // created, even when both tokens are absent.
            user.DefPcPlacement = new UserPlacement()
            {
                BcId = data.SelectToken("defaultPlacementPc")?.Value<string>(),
                Side = data.SelectToken("defaultSidePc")?.Value<int?>() ?? 0
            };
            user.DefPlacement = new UserPlacement()
            {
                BcId = data.SelectToken("defaultPlacement")?.Value<string>(),
                Side = data.SelectToken("defaultSide")?.Value<int?>() ?? 0
            };
            user.DistributorshipName = data.SelectToken("distributorshipName")?.Value<string>();
            user.Email1 = data.SelectToken("emailAddress1")?.Value<string>();
            user.Email2 = data.SelectToken("emailAddress2")?.Value<string>();
            user.FirstName = data.SelectToken("firstName")?.Value<string>();
            user.Id = data.SelectToken("id")?.Value<string>();
            user.LastName = data.SelectToken("lastName")?.Value<string>();
            user.OdysseyLanguage = data.SelectToken("languageCode")?.Value<string>();
            user.MainPhone = data.SelectToken("mainPhone")?.Value<string>();
            user.MiddleName = data.SelectToken("middleName")?.Value<string>();
            user.OtherPhone = data.SelectToken("otherPhone")?.Value<string>();
            user.OtherPhoneType = data.SelectToken("otherPhoneType.id")?.Value<string>();
            user.PriceType = data.SelectToken("priceType.id")?.Value<string>();
            user.RecognitionName = data.SelectToken("recognitionName")?.Value<string>();
            user.Salutation = data.SelectToken("namePrefix")?.Value<string>();
            user.SponsorId = data.SelectToken("originalSponsorId")?.Value<string>();
            // The status id sits two levels deep, inside a customerStatusType object that is
            // itself nested under customerStatusType.
            user.Status = data.SelectToken("customerStatusType.customerStatusType.id")?.Value<string>();
            user.Suffix = data.SelectToken("nameSuffix")?.Value<string>();
            user.Title = data.SelectToken("titleCode")?.Value<string>();

            user.TitleDate = ConvertDate(data.SelectToken("titleDate"));

            // Language and Locale are set only when the code is present and found in the map.
            // Otherwise both are left untouched.
            if (user.OdysseyLanguage != null && User.OdysseyLanguageMap.TryGetValue(user.OdysseyLanguage, out string culture))
            {
                user.Language = culture;
                // For example, a culture of en with countryCode US gives en_US. A null Country
                // yields en_, because interpolation renders null as empty.
                user.Locale = $"{culture}_{user.Country}";
            }

            return user;
        }

        /// <summary>
        /// Fills any missing date part from the current UTC clock, so a token with only year and
        /// monthOfYear gets today's day and time. Returns null only when the token itself is
        /// absent or JSON null.
        /// </summary>
        private DateTimeOffset? ConvertDate(JToken token)
        {
            if (token != null && token.Type != JTokenType.Null)
            {
                var now = DateTimeOffset.UtcNow;
                // Each part is read as a nullable int, so a JSON null in a part also takes the
                // clock value.
                var year = token.SelectToken("year")?.Value<int?>() ?? now.Year;
                var month = token.SelectToken("monthOfYear")?.Value<int?>() ?? now.Month;
                var day = token.SelectToken("dayOfMonth")?.Value<int?>() ?? now.Day;
                var hour = token.SelectToken("hourOfDay")?.Value<int?>() ?? now.Hour;
                var minute = token.SelectToken("minuteOfHour")?.Value<int?>() ?? now.Minute;
                var second = token.SelectToken("secondOfMinute")?.Value<int?>() ?? now.Second;

                // The offset is fixed at zero, so every result is UTC. Parts that form no real
                // date, such as day 31 filled into a 30-day month, make this constructor throw
                // ArgumentOutOfRangeException.
                return new DateTimeOffset(year, month, day, hour, minute, second, TimeSpan.Zero);
            }

            return null;
        }
    }

    public class UserJsonConverter : JsonConverter<User>
    {
        public override void WriteJson(JsonWriter writer, User value, JsonSerializer serializer)
        {
        }

        public override User ReadJson(JsonReader reader, Type objectType, User existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // The reader is handed over positioned on the value's first token. Deserialize
            // consumes the whole object, or returns null for a JSON null.
            return _deserializer.Deserialize(reader);
        }

        /// <summary>
        /// The deserializer keeps no state between calls, so one instance serves every read.
        /// </summary>
        private readonly UserDeserializer _deserializer = new UserDeserializer();
    }
}
