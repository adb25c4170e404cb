using Newtonsoft.Json;
using System;
using System.Text;

namespace Quaranor.Core.Models.Reports {
	/// <summary>
	/// Defines a report column.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class Column {

		/// <summary>
		/// Serialization is opt-in, so only properties marked JsonProperty are read or written. A
		/// field missing from the JSON stays null.
		/// </summary>
		private const string KeyColumn = "column";
		private const string KeyType = "type";
		private const string KeyDisplay = "display";

		/// <summary>
		/// Column identifier.
		/// </summary>
		/// <value>
		/// The column identifier.
		/// </value>
		[JsonProperty("column")]
		public string Name { get; set; }

		/// <summary>
		/// Column type.
		/// </summary>
		/// <value>
		/// The column type.
		/// </value>
		[JsonProperty("type")]
		public string Type { get; set; }

		/// <summary>
		/// User-defined display information.
		/// </summary>
		/// <value>
		/// User-defined display information.
		/// </value>
		[JsonProperty("display")]
		public string Display { get; set; }

		/// <summary>
		/// Gets a value indicating whether is number.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is number; otherwise, <c>false</c>.
		/// </value>
		public bool IsNumber {
			get {
				// The match is ordinal and case-sensitive, so "Number" or a null Type makes all
				// four Is* flags false. At most one flag is ever true.
				return "number".Equals(Type);
			}
		}

		/// <summary>
		/// Gets a value indicating whether is string.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is string; otherwise, <c>false</c>.
		/// </value>
		public bool IsString {
			get {
				return "string".Equals(Type);
			}
		}

		/// <summary>
		/// Gets a value indicating whether is date.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is date; otherwise, <c>false</c>.
		/// </value>
		public bool IsDate {
			get {
				return "date".Equals(Type);
			}
		}

		/// <summary>
		/// Gets a value indicating whether is percent.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is percent; otherwise, <c>false</c>.
		/// </value>
		public bool IsPercent {
			get {
				return "percent".Equals(Type);
			}
		}

		/// <inheritdoc/>
		public override bool Equals(object obj) {
			// This needs an exact runtime type match, so a subclass instance never equals a
			// Column.
			if (obj == null || GetType() != obj.GetType()) {
				return false;
			}
			return Equals(obj as Column);
		}

		public bool Equals(Column other) {
			// Name, Type and Display are all compared here. GetHashCode below must hash the same
			// three so that equal columns share a hash.
			return Objects.Equals(Name, other.Name)
				&& Objects.Equals(Type, other.Type)
				&& Objects.Equals(Display, other.Display);
		}

		/// <inheritdoc/>
		public override int GetHashCode() {
			return Objects.GetHashCode(	
				Name,
				Type,
				Display
			);
		}

		/// <inheritdoc/>
		public override string ToString() {
			var sb = new StringBuilder();
			sb.Append("Models.Reports.Column{");
			sb.AppendFormat("Name={0}, ", Name);
			sb.AppendFormat("Type={0}, ", Type);
			sb.AppendFormat("Display={0}, ", Display);
			return sb.ToString();
		}
	}
}
