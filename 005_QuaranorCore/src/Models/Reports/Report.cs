using Newtonsoft.Json;
using System;

namespace Quaranor.Core.Models.Reports {
	/// <summary>
	/// Defines a report.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class Report {
		private const string KeyName = "name";
		private const string KeyDisplay = "display";
		private const string KeyIsChild = "isChild";
		private const string KeyAutoRun = "autoRun";

		/// <summary>
		/// The report identifier.
		/// </summary>
		/// <value>
		/// The report identifier.
		/// </value>
		[JsonProperty("name")]
		public string Name { get; set; }

		/// <summary>
		/// The display name for the report.
		/// </summary>
		/// <value>
		/// The display name for the report.
		/// </value>
		[JsonProperty("display")]
		public string Display { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is child.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is child; otherwise, <c>false</c>.
		/// </value>
		[JsonProperty("isChild")]
		public bool IsChild { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance should auto run.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is auto run; otherwise, <c>false</c>.
		/// </value>
		[JsonProperty("autoRun")]
		public bool AutoRun { get; set; }

		/// <inheritdoc/>
		public override bool Equals(object obj) {
			// This needs an exact runtime type match, so a subclass instance never equals a
			// Report.
			if (obj == null || GetType() != obj.GetType()) {
				return false;
			}
			return Equals(obj as Report);
		}

		public bool Equals(Report other) {
			// All four serialized fields take part, and GetHashCode hashes the same four so that
			// equal reports share a hash.
			return Objects.Equals(Name, other.Name)
				&& Objects.Equals(Display, other.Display)
				&& Objects.Equals(IsChild, other.IsChild)
				&& Objects.Equals(AutoRun, other.AutoRun);
		}

		/// <inheritdoc/>
		public override int GetHashCode() {
			return Objects.GetHashCode(	
				Name,
				Display,
				IsChild,
				AutoRun
			);
		}

		/// <inheritdoc/>
		public override string ToString() {
			// Returns only the display name, which is null when the JSON omits it. Anything that
			// formats a Report as text shows just this value.
			return Display;
		}
	}
}
