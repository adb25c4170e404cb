/*
 * Builds AbccReportItem objects from a JSON array by walking the token tree by hand rather than
 * binding properties by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVik.Core.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZenreVik.Core.JsonConverters
{
    public class AbccReportConverter : JsonConverter<IList<AbccReportItem>>
    {
        public override void WriteJson(JsonWriter writer, IList<AbccReportItem> value,
            Newtonsoft.Json.JsonSerializer serializer) { }

        public override IList<AbccReportItem> ReadJson(JsonReader reader, Type objectType,
            IList<AbccReportItem> existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // Loads the whole array at once; the Select below visits its child tokens, one per
            // report item.
            var items = JToken.Load(reader);

            // A missing availableReEntry.bcIndex yields 0, while a missing reEntryCertificates
            // leaves ReEntryCertificates null, because the null-conditional operator also skips
            // the ToList call.
            return items.Select(x => new AbccReportItem
            {
                BusinessCenterIndex = x.SelectToken("availableReEntry.bcIndex")?.Value<int?>() ?? 0,
                ReEntryCertificates = x.SelectToken("reEntryCertificates")?.Select(certificate =>
                {
                    // Dates arrive as Unix epoch milliseconds, so 86400000 becomes one day after
                    // the epoch at offset zero; absent values leave the matching property null.
                    var earnedDateMillis = certificate.SelectToken("earnedDate")?.Value<long?>();
                    var certificatePlacementDateMillis = certificate.SelectToken("certificatePlacementDate")?.Value<long?>();
                    
                    var placementCertificate = new ReEntryCertificate
                    {
                        BcNum = certificate.SelectToken("bcNum")?.Value<int?>()
                    };

                    if (earnedDateMillis.HasValue)
                        placementCertificate.EarnedDate = DateTimeOffset.FromUnixTimeMilliseconds(earnedDateMillis.Value);

                    if (certificatePlacementDateMillis.HasValue)
                        placementCertificate.CertificatePlacementDate = DateTimeOffset.FromUnixTimeMilliseconds(certificatePlacementDateMillis.Value);
                    
                    return placementCertificate;
                }).ToList()
            }).ToList();
        }
    }
}
