using Newtonsoft.Json;

namespace Quaranor.Core.Models.Reports {

	/// <summary>
	/// Query builder option.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class QueryBuilderOption {
		private const string KeyVerb = "verb";
		private const string KeyDisplay = "display";
		/// <summary>
		/// Predicates is the number of arguments the verb needs. It reads as 0 when the JSON omits
		/// it, the same as a verb taking none.
		/// </summary>
		private const string KeyPredicates = "predicates";

		/// <summary>
		/// Option verb.
		/// </summary>
		/// <value>
		/// The verb.
		/// </value>
		[JsonProperty("verb")]
		public string Verb { get; set; }

		/// <summary>
		/// User display string.
		/// </summary>
		/// <value>
		/// The display.
		/// </value>
		[JsonProperty("display")]
		public string Display { get; set; }

		/// <summary>
		/// Required number of arguments.
		/// </summary>
		/// <value>
		/// The predicates.
		/// </value>
		[JsonProperty("predicates")]
		public int Predicates { get; set; }
	}
}
