/*
 * Holds a contest's progress figures, with value equality across all seven properties and a
 * ToString that lists each one as Name=value.
 */
using System.Text;
using Quaranor.Core;

namespace ZenreVik.Core.Models
{
    public class ContestStatistics
    {
        public double CurrentCvpTotal { get; set; }
        public string Description { get; set; }
        public double NextGoal { get; set; }
        public double PreviousCvpTotal { get; set; }
        public string PrizeLevel { get; set; }
        public double WeeklyCvpNeeded { get; set; }
        public int WeeksLeftInContest { get; set; }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            // Requiring the exact type means a subclass instance never equals a base
            // ContestStatistics.
            if (GetType() != obj.GetType()) return false;
            return Equals((ContestStatistics)obj);
        }

        private bool Equals(ContestStatistics other)
        {
            // Every property takes part, so a change to any one, even the description text, makes
            // two statistics unequal; keep this list in step with GetHashCode when adding a
            // property.
            return Objects.Equals(CurrentCvpTotal, other.CurrentCvpTotal) &&
                   Objects.Equals(Description, other.Description) &&
                   Objects.Equals(NextGoal, other.NextGoal) &&
                   Objects.Equals(PreviousCvpTotal, other.PreviousCvpTotal) &&
                   Objects.Equals(PrizeLevel, other.PrizeLevel) &&
                   Objects.Equals(WeeklyCvpNeeded, other.WeeklyCvpNeeded) &&
                   Objects.Equals(WeeksLeftInContest, other.WeeksLeftInContest);
        }

        /// <summary>
        /// Hashes exactly the fields that Equals compares; adding a property to one and not the
        /// other breaks lookups in hashed collections.
        /// </summary>
        public override int GetHashCode() =>
            Objects.GetHashCode(CurrentCvpTotal, Description, NextGoal, PreviousCvpTotal, PrizeLevel, WeeklyCvpNeeded, WeeksLeftInContest);

        /// <summary>
        /// Produces text like Models.ContestStatistics{CurrentCvpTotal=120, Description=...,
        /// WeeksLeftInContest=3}; numbers are formatted with the current culture because
        /// AppendFormat receives no format provider.
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.Append(@"Models.ContestStatistics{");
            builder.AppendFormat(nameof(CurrentCvpTotal) + @"={0}, ", CurrentCvpTotal);
            builder.AppendFormat(nameof(Description) + @"={0}, ", Description);
            builder.AppendFormat(nameof(NextGoal) + @"={0}, ", NextGoal);
            builder.AppendFormat(nameof(PreviousCvpTotal) + @"={0}, ", PreviousCvpTotal);
            builder.AppendFormat(nameof(PrizeLevel) + @"={0}, ", PrizeLevel);
            builder.AppendFormat(nameof(WeeklyCvpNeeded) + @"={0}, ", WeeklyCvpNeeded);
            builder.AppendFormat(nameof(WeeksLeftInContest) + @"={0}", WeeksLeftInContest);
            builder.Append("}");
            return builder.ToString();
        }
    }
}
