using System;
using System.Text;

namespace Quaranor.Core.Models {

	/// <summary>
	/// User placement information.
	/// </summary>
	/// <seealso cref="System.IEquatable{Quaranor.Core.Models.UserPlacement}" />
	public sealed class UserPlacement : IEquatable<UserPlacement> {

		/// <summary>
		/// Business center ID.
		/// </summary>
		/// <value>
		/// The business center ID.
		/// </value>
		public string BcId { get; set; }

		/// <summary>
		/// Placement side.
		/// </summary>
		/// <value>
		/// The placement side.
		/// </value>
		public int Side { get; set; }

		/// <inheritdoc/>
		public override bool Equals(object obj) {
			// Returning early on the same reference avoids comparing the fields of an object with
			// itself.
			if (ReferenceEquals(this, obj)) {
				return true;
			}
			return obj is UserPlacement other && Equals(other);
		}

		/// <inheritdoc/>
		public bool Equals(UserPlacement other) {
			if (other == null) {
				return false;
			}
			if (ReferenceEquals(this, other)) {
				return true;
			}
			// BcId is compared ordinally and case-sensitively, and two null BcIds count as equal.
			return string.Equals(BcId, other.BcId)
				&& Equals(Side, other.Side);
		}

		/// <inheritdoc/>
		public override int GetHashCode() {
			// This hash must combine exactly the fields Equals compares, so that equal placements
			// always hash alike.
			var hasher = Hasher.Start;
			hasher = hasher.Add(BcId);
			hasher = hasher.Add(Side);
			return hasher;
		}

		/// <inheritdoc/>
		public override string ToString() {
			var sb = new StringBuilder();
			sb.Append("Models.User.Placement{");
			sb.AppendFormat("BcId={0}, ", BcId);
			sb.AppendFormat("Side={0}", Side);
			sb.Append("}");
			return sb.ToString();
		}
	}
}
