using Newtonsoft.Json;
using System;
using System.Text;

namespace Quaranor.Core.Models.Reports {

	/// <summary>
	/// This is an individual cell of the report data.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class ReportDataCell {
		/// <summary>
		/// Serialization is opt-in. Value is untyped: Json.NET yields long, double, string or bool,
		/// or DateTime for ISO-like date strings under its default date handling.
		/// </summary>
		private const string KeyValue = "v";
		private const string KeyType = "type";
		private const string KeyColor = "color";
		/// <summary>
		/// The JSON key is the hyphenated "background-color", not the property name.
		/// </summary>
		private const string KeyBackgroundColor = "background-color";
		private const string KeyWeight = "weight";
		private const string KeySubReport = "subReport";
		/// <summary>
		/// SubReportParams deserializes as a PostParams, so its reserved keys are stripped and its
		/// collections are non-null afterwards.
		/// </summary>
		private const string KeySubReportParams = "subReportParams";

		/// <summary>
		/// Bold text.
		/// </summary>
        public const string Bold = "BOLD";

		/// <summary>
		/// Blue text color.
		/// </summary>
        public const string Blue = "BLUE";

		/// <summary>
		/// Green text color.
		/// </summary>
        public const string Green = "GREEN";

		/// <summary>
		/// Pink text color.
		/// </summary>
        public const string Pink = "PINK";

		/// <summary>
		/// Purple text color.
		/// </summary>
        public const string Purple = "PURPLE";

		/// <summary>
		/// Red text color.
		/// </summary>
        public const string Red = "RED";

		/// <summary>
		/// The underlying value.
		/// </summary>
		/// <value>
		/// The value.
		/// </value>
		[JsonProperty("v")]
		public object Value { get; set; }

		/// <summary>
		/// The cell type.
		/// </summary>
		/// <value>
		/// The type.
		/// </value>
		[JsonProperty("type")]
		public string Type { get; set; }

		/// <summary>
		/// Gets or sets the color.
		/// </summary>
		/// <value>
		/// The color.
		/// </value>
		[JsonProperty("color")]
		public string Color { get; set; }

		/// <summary>
		/// Gets or sets the color of the background.
		/// </summary>
		/// <value>
		/// The color of the background.
		/// </value>
		[JsonProperty("background-color")]
		public string BackgroundColor { get; set; }

		/// <summary>
		/// Gets or sets the weight.
		/// </summary>
		/// <value>
		/// The weight.
		/// </value>
		[JsonProperty("weight")]
		public string Weight { get; set; }

		/// <summary>
		/// Gets or sets the sub report.
		/// </summary>
		/// <value>
		/// The sub report.
		/// </value>
		[JsonProperty("subReport")]
		public string SubReport { get; set; }

		/// <summary>
		/// Gets or sets the sub report parameters.
		/// </summary>
		/// <value>
		/// The sub report parameters.
		/// </value>
		[JsonProperty("subReportParams")]
		public PostParams SubReportParams { get; set; }

		/// <summary>
		/// Gets a value indicating whether this instance is drillable.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is drillable; otherwise, <c>false</c>.
		/// </value>
		public bool IsDrillable {
			get {
				// Both SubReport and SubReportParams must be non-null, and an empty SubReport
				// string still counts as drillable.
				return (SubReport != null
					&& SubReportParams != null);
			}
		}

		/// <summary>
		/// Gets a value indicating whether is number.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is number; otherwise, <c>false</c>.
		/// </value>
		public bool IsNumber {
			get {
				// The match on Type is ordinal and case-sensitive, so a null Type makes every Is*
				// flag false.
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
			// This needs an exact runtime type match, so a subclass never equals a ReportDataCell.
			if (obj == null || GetType() != obj.GetType()) {
				return false;
			}
			return Equals(obj as ReportDataCell);
		}

		/// <inheritdoc/>
		public bool Equals(ReportDataCell other) {
			// All seven serialized members are compared, including SubReportParams through
			// PostParams.Equals. GetHashCode hashes the same seven.
			return other != null
				&& Objects.Equals(Value, other.Value)
				&& Objects.Equals(Type, other.Type)
				&& Objects.Equals(Color, other.Color)
				&& Objects.Equals(BackgroundColor, other.BackgroundColor)
				&& Objects.Equals(Weight, other.Weight)
				&& Objects.Equals(SubReport, other.SubReport)
				&& Objects.Equals(SubReportParams, other.SubReportParams);
		}

		/// <inheritdoc/>
		public override int GetHashCode() {
			return Objects.GetHashCode(	
				Value,
				Type,
				Color,
				BackgroundColor,
				Weight,
				SubReport,
				SubReportParams
			);
		}

		/// <inheritdoc/>
		public override string ToString() {
			var sb = new StringBuilder();
			sb.Append("Models.Reports.DataCell{");
			sb.AppendFormat("Value={0}, ", Value);
			sb.AppendFormat("Type={0}, ", Type);
			sb.AppendFormat("Color={0}, ", Color);
			sb.AppendFormat("BackgroundColor={0}, ", BackgroundColor);
			sb.AppendFormat("Weight={0}, ", Weight);
			sb.AppendFormat("SubReport={0}, ", SubReport);
			sb.AppendFormat("SubReportParams={0}, ", SubReportParams);
			return sb.ToString();
		}
	}
}
