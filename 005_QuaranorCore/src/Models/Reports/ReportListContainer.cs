using Newtonsoft.Json;
using System.Collections.Generic;

namespace Quaranor.Core.Models.Reports {

	/// <summary>
	/// Container of a list of reports.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class ReportListContainer {
		/// <summary>
		/// Reports stays null, not empty, when the JSON has no "reports" member.
		/// </summary>
		private const string KeyReports = "reports";

		/// <summary>
		/// Gets or sets the reports.
		/// </summary>
		/// <value>
		/// The reports.
		/// </value>
		[JsonProperty("reports")]
		public List<Report> Reports { get; set; }
	}
}
