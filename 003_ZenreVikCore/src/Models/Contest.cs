/*
 * Models a contest with value equality over its four properties, a readable ToString, and a URL
 * built by ContestUtils from a config and the contest id.
 */
using System.Text;
using ZenreVik.Core.Utils;
using Quaranor.Core;

namespace ZenreVik.Core.Models
{
    public class Contest
    {
        public int ContestId { get; set; }
        public ContestStatistics ContestStats { get; set; }
        public bool OptedIn { get; set; }
        public string Information { get; set; }

        public string GetContestUrl(Config config) =>
            ContestUtils.GetContestUrl(config, ContestId);

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            // Requiring the exact type means a subclass instance never equals a Contest, even with
            // identical fields.
            if (GetType() != obj.GetType()) return false;
            return Equals((Contest)obj);
        }

        private bool Equals(Contest other)
        {
            // ContestStats takes part in equality, and ContestStatistics overrides Equals by
            // value, so two separately built contests with matching statistics can compare equal.
            return Objects.Equals(ContestId, other.ContestId) &&
                   Objects.Equals(ContestStats, other.ContestStats) &&
                   Objects.Equals(OptedIn, other.OptedIn) &&
                   Objects.Equals(Information, other.Information);
        }

        /// <summary>
        /// Hashes the same four fields that Equals compares, so equal contests produce equal hash
        /// codes.
        /// </summary>
        public override int GetHashCode() =>
            Objects.GetHashCode(ContestId, ContestStats, OptedIn, Information);

        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.Append(@"Models.Contest{");
            builder.AppendFormat(nameof(ContestId) + @"={0}, ", ContestId);
            builder.AppendFormat(nameof(ContestStats) + @"={0}, ", ContestStats);
            builder.AppendFormat(nameof(OptedIn) + @"={0}, ", OptedIn);
            builder.AppendFormat(nameof(Information) + @"={0}", Information);
            builder.Append("}");
            return builder.ToString();
        }
    }
}
