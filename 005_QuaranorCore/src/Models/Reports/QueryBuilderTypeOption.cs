using Newtonsoft.Json;
using System.Collections.Generic;

namespace Quaranor.Core.Models.Reports {

	/// <summary>
	/// Defines a query builder type and list of valid operators.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class QueryBuilderTypeOption {
		/// <summary>
		/// These are the values expected in Type. They name storage types such as integer, long,
		/// double and float, unlike Column.Type, which uses number and percent.
		/// </summary>
		public const string TypeDate = "date";
		public const string TypeDouble = "double";
		public const string TypeFloat = "float";
		public const string TypeInteger = "integer";
		public const string TypeLong = "long";
		public const string TypeString = "string";
		private const string KeyType = "type";
		/// <summary>
		/// Options is null, not empty, when the JSON omits it.
		/// </summary>
		private const string KeyOptions = "options";

		/// <summary>
		/// Query builder type.
		/// </summary>
		/// <value>
		/// The type.
		/// </value>
		[JsonProperty("type")]
		public string Type { get; set; }

		/// <summary>
		/// List of valid options for the given type.
		/// </summary>
		/// <value>
		/// The options.
		/// </value>
		[JsonProperty("options")]
		public List<QueryBuilderOption> Options { get; set; }
	}
}
