using Newtonsoft.Json;
using System;
using System.Text;

namespace Quaranor.Core.Models.Reports {

	/// <summary>
	/// Sub-parameter of Query Builder parameter.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class QueryBuilderParam {
		/// <summary>
		/// Serialization is opt-in, so a member absent from the JSON leaves its property null.
		/// </summary>
		private const string KeySubject = "subject";
		private const string KeyDisplay = "display";
		private const string KeyType = "type";

		/// <summary>
		/// Token subject.
		/// </summary>
		/// <value>
		/// The subject.
		/// </value>
		[JsonProperty("subject")]
		public string Subject { get; set; }

		/// <summary>
		/// Display name.
		/// </summary>
		/// <value>
		/// The display.
		/// </value>
		[JsonProperty("display")]
		public string Display { get; set; }

		/// <summary>
		/// The parameter type.
		/// </summary>
		/// <value>
		/// The type.
		/// </value>
		[JsonProperty("type")]
		public string Type { get; set; }

		/// <inheritdoc/>
		public override bool Equals(object obj) {
			// This needs an exact runtime type match, so a subclass instance never equals a
			// QueryBuilderParam.
			if (obj == null || GetType() != obj.GetType()) {
				return false;
			}
			return Equals(obj as QueryBuilderParam);
		}

		public bool Equals(QueryBuilderParam other) {
			// Subject, Display and Type are all compared. GetHashCode hashes the same three, so
			// equal params hash alike.
			return Objects.Equals(Subject, other.Subject)
				&& Objects.Equals(Display, other.Display)
				&& Objects.Equals(Type, other.Type);
		}

		/// <inheritdoc/>
		public override int GetHashCode() {
			return Objects.GetHashCode(	
				Subject,
				Display,
				Type
			);
		}

		/// <inheritdoc/>
		public override string ToString() {
			var sb = new StringBuilder();
			sb.Append("Models.Reports.QueryBuilderParam{");
			sb.AppendFormat("Subject={0}, ", Subject);
			sb.AppendFormat("Display={0}, ", Display);
			sb.AppendFormat("Type={0}, ", Type);
			return sb.ToString();
		}
	}
}
