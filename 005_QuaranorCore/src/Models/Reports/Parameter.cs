using Newtonsoft.Json;
using System.Collections.Generic;

namespace Quaranor.Core.Models.Reports {

	/// <summary>
	/// Report parameter container.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class Parameter {
		/// <summary>
		/// PostParams.CreateDefault loops over Params and VisibleSheetColumns without null checks,
		/// so both must be present before it is called. It skips any entry in Params named pageNum
		/// or pageSize.
		/// </summary>
		private const string KeyParams = "params";
		private const string KeyQueryBuilderTypeOptions = "queryBuilderTypeOptions";
		private const string KeyQueryBuilderParams = "queryBuilderParams";
		private const string KeyColumns = "columns";
		/// <summary>
		/// These column names are copied as-is into the VisibleColumns of the default request.
		/// </summary>
		private const string KeyVisibleSheetColumns = "visibleSheetColumns";

		/// <summary>
		/// Gets or sets the general report parameters.
		/// </summary>
		/// <value>
		/// The report parameters.
		/// </value>
		[JsonProperty("params")]
		public List<Param> Params { get; set; }

		/// <summary>
		/// Gets or sets the query builder type options.
		/// </summary>
		/// <value>
		/// The query builder type options.
		/// </value>
		[JsonProperty("queryBuilderTypeOptions")]
		public List<QueryBuilderTypeOption> QueryBuilderTypeOptions { get; set; }

		/// <summary>
		/// Defines the set of allowable Query Builder sub-parameters.
		/// </summary>
		/// <value>
		/// The query builder parameters.
		/// </value>
		[JsonProperty("queryBuilderParams")]
		public List<QueryBuilderParam> QueryBuilderParams { get; set; }

		/// <summary>
		/// Defines the list of columns from the queried object and their types. This
		/// uniquely identifies the report and can be used by the UI to build dynamic
		/// grids and other data visualizations.
		/// </summary>
		/// <value>
		/// The columns.
		/// </value>
		[JsonProperty("columns")]
		public List<Column> Columns { get; set; }

		/// <summary>
		/// List of columns that should be displayed in the application as default view.
		/// </summary>
		/// <value>
		/// The visible sheet columns.
		/// </value>
		[JsonProperty("visibleSheetColumns")]
		public List<string> VisibleSheetColumns { get; set; }
	}
}
