using Newtonsoft.Json;

namespace Quaranor.Core.Models.Reports
{
    /// <summary>
    /// A rule on a report parameter's value, e.g. type "regex" with Pattern, or "min" with
    /// LowerBound.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Validation
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("pattern")]
        public string Pattern { get; set; }

        [JsonProperty("caseInsensitive")]
        public bool CaseInsensitive { get; set; }

        [JsonProperty("lowerBound")]
        public double? LowerBound { get; set; }

        [JsonProperty("upperBound")]
        public double? UpperBound { get; set; }
    }
}
