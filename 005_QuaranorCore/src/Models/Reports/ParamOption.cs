using Newtonsoft.Json;

namespace Quaranor.Core.Models.Reports {

	/// <summary>
	/// Parameter option.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class ParamOption {
		/// <summary>
		/// Key is an untyped JSON value, so an integer key arrives as long, not int.
		/// </summary>
		private const string KeyKey = "key";
		private const string KeyDisplay = "display";

		/// <summary>
		/// The option's value.
		/// </summary>
		/// <value>
		/// The key.
		/// </value>
		[JsonProperty("key")]
		public object Key { get; set; }

		/// <summary>
		/// The option's display name.
		/// </summary>
		/// <value>
		/// The display.
		/// </value>
		[JsonProperty("display")]
		public string Display { get; set; }
	}
}
