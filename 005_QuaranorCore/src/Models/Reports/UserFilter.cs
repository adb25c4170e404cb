using System.Collections.Generic;
using Newtonsoft.Json;

namespace Quaranor.Core.Models.Reports
{
    /// <summary>
    /// A query-builder filter: Subject is a column, Verb an operator such as "startsWith", and
    /// Params its operands.
    /// </summary>
    public class UserFilter
    {
        [JsonProperty("params")]
        public IList<object> Params { get; set; }

        [JsonProperty("subject")]
        public string Subject { get; set; }

        [JsonProperty("verb")]
        public string Verb { get; set; }

        public override bool Equals(object obj)
        {
            return obj is UserFilter other
                && Objects.Equals(Params, other.Params)
                && Objects.Equals(Subject, other.Subject)
                && Objects.Equals(Verb, other.Verb);
        }

        public override int GetHashCode() => Objects.GetHashCode(Params, Subject, Verb);

        public override string ToString() => $"{Subject} {Verb} [{string.Join(", ", Params ?? new List<object>())}]";
    }
}
