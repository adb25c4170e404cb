/*
 * Holds one postal address with a free-form Type and gives it value equality plus a one-line
 * display form. GetFullAddress builds display text from the location fields only. Equals,
 * GetHashCode and ToString all cover the same ten properties, Type included.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Quaranor.Core.Models
{
    public sealed class UserAddress : IEquatable<UserAddress>
    {
        public string AddressLine1 { get; set; }

        public string AddressLine2 { get; set; }

        public string AddressLine3 { get; set; }

        public string AddressLine4 { get; set; }

        public string City { get; set; }

        public string Country { get; set; }

        public string County { get; set; }

        public string PostalCode { get; set; }

        public string State { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// Joins, in the order AddressLine1 to AddressLine4, City, County, State, PostalCode,
        /// Country, only the parts that are not null, empty or whitespace, so no doubled separators
        /// appear; Type is never included. Example: AddressLine1 "1 Main St", City "Springfield",
        /// State "IL", the rest null, separator ", " gives "1 Main St, Springfield, IL". All parts
        /// blank gives an empty string.
        /// </summary>
        public string GetFullAddress(string separator)
        {
            return string.Join(separator,
                new List<string> {AddressLine1, AddressLine2, AddressLine3, AddressLine4, City, County, State, PostalCode, Country}
                    .Where(s => !string.IsNullOrWhiteSpace(s)
                    ));
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj) || (obj is UserAddress userAddress && Equals(userAddress));
        }

        public bool Equals(UserAddress other)
        {
            if (other == null)
            {
                return false;
            }

            // Ordinal, case-sensitive == on every property. Null equals null but not an empty
            // string, so addresses differing only by null versus "" are unequal. User.Equals
            // compares its Addresses through this method.
            return ReferenceEquals(this, other) ||
                   AddressLine1 == other.AddressLine1 &&
                   AddressLine2 == other.AddressLine2 &&
                   AddressLine3 == other.AddressLine3 &&
                   AddressLine4 == other.AddressLine4 &&
                   City == other.City &&
                   Country == other.Country &&
                   County == other.County &&
                   PostalCode == other.PostalCode &&
                   State == other.State &&
                   Type == other.Type;
        }

        public override int GetHashCode()
        {
            // Uses the same ten properties as Equals so equal addresses hash alike; mutating one
            // while it is a set or dictionary key strands it under its old hash.
            return Hasher.Start
                .Add(AddressLine1)
                .Add(AddressLine2)
                .Add(AddressLine3)
                .Add(AddressLine4)
                .Add(City)
                .Add(Country)
                .Add(County)
                .Add(PostalCode)
                .Add(State)
                .Add(Type);
        }

        public override string ToString()
        {
            // The header reads Models.User.Address, and null values print as empty text.
            return new StringBuilder()
                .Append("Models.User.Address{")
                .AppendFormat("AddressLine1={0}, ", AddressLine1)
                .AppendFormat("AddressLine2={0}, ", AddressLine2)
                .AppendFormat("AddressLine3={0}, ", AddressLine3)
                .AppendFormat("AddressLine4={0}, ", AddressLine4)
                .AppendFormat("City={0}, ", City)
                .AppendFormat("Country={0}, ", Country)
                .AppendFormat("County={0}, ", County)
                .AppendFormat("PostalCode={0}, ", PostalCode)
                .AppendFormat("State={0}, ", State)
                .AppendFormat("Type={0}", Type)
                .Append("}")
                .ToString();
        }
    }
}
