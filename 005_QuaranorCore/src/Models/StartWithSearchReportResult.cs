/*
 * Holds one contact row of report data (business center, distributorship, name, two emails, four
 * phone numbers and a position) and gives it value equality. Both Equals overloads end in the
 * typed one, which compares all eleven properties. GetHashCode hashes the same eleven values, so
 * rows that are equal also hash alike.
 */
using System;

namespace Quaranor.Core.Models
{
    public class StartWithSearchReportResult : IEquatable<StartWithSearchReportResult>
    {
        public string BusinessCenterNumber { get; set; }

        public string DistributorshipName { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        public string Email2 { get; set; }

        public string PhoneDay { get; set; }

        public string PhoneMobile { get; set; }

        public string PhoneNight { get; set; }

        public string PhoneOther { get; set; }

        public int Position { get; set; }

        /// <summary>
        /// Strings are compared with string.Equals, which is ordinal and case-sensitive and treats
        /// two nulls as equal, so "a@x" and "A@x" differ; Position must match exactly.
        /// </summary>
        public bool Equals(StartWithSearchReportResult other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return string.Equals(BusinessCenterNumber, other.BusinessCenterNumber) 
                   && string.Equals(DistributorshipName, other.DistributorshipName) 
                   && string.Equals(Email, other.Email) 
                   && string.Equals(Email2, other.Email2) 
                   && string.Equals(PhoneDay, other.PhoneDay) 
                   && string.Equals(PhoneMobile, other.PhoneMobile) 
                   && string.Equals(PhoneNight, other.PhoneNight) 
                   && string.Equals(PhoneOther, other.PhoneOther) 
                   && string.Equals(FirstName, other.FirstName) 
                   && string.Equals(LastName, other.LastName) 
                   && Position == other.Position;
        }
        
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An exact runtime type match is required, so an instance of a derived class never
            // equals a base instance even when every property matches, which keeps equality
            // symmetric for this unsealed class.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((StartWithSearchReportResult) obj);
        }
        
        /// <summary>
        /// Mutable properties feed the hash, so changing one while the object is a key in a
        /// dictionary or set leaves it filed under its old hash.
        /// </summary>
        public override int GetHashCode()
        {
            // unchecked lets the multiply by 397 wrap on overflow instead of throwing, even when
            // the build enables overflow checking.
            unchecked
            {
                // A null string contributes 0, matching Equals, where two nulls compare equal.
                // Example: with every string null and Position 0, each step is 0*397 ^ 0, so the
                // result is 0.
                var hashCode = BusinessCenterNumber != null ? BusinessCenterNumber.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (DistributorshipName != null ? DistributorshipName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Email != null ? Email.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Email2 != null ? Email2.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (PhoneDay != null ? PhoneDay.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (PhoneMobile != null ? PhoneMobile.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (PhoneNight != null ? PhoneNight.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (PhoneOther != null ? PhoneOther.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (FirstName != null ? FirstName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (LastName != null ? LastName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Position.GetHashCode();
                return hashCode;
            }
        }
    }
}
