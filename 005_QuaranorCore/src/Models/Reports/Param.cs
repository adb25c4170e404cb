using Newtonsoft.Json;
using System.Collections.Generic;

namespace Quaranor.Core.Models.Reports {

	/// <summary>
	/// Defines a report parameter.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class Param {
		/// <summary>
		/// Serialization is opt-in. Members absent from the JSON leave strings and lists null,
		/// IsRequired and IsList false, and GroupPosition 0.
		/// </summary>
		private const string KeyName = "name";
		private const string KeyDisplayName = "displayName";
		private const string KeyType = "type";
		private const string KeyIsRequired = "required";
		private const string KeyIsList = "isList";
		/// <summary>
		/// DefaultValue is untyped. Json.NET fills it with a primitive or with a JToken for arrays
		/// and objects. Integers arrive as long and decimals as double, so callers must not assume
		/// int.
		/// </summary>
		private const string KeyDefaultValue = "default";
		private const string KeyGroup = "group";
		private const string KeyGroupPosition = "groupPosition";
		/// <summary>
		/// Options and Validations have no initializer, so they are null, not empty, when the JSON
		/// omits them.
		/// </summary>
		private const string KeyOptions = "options";
		private const string KeyValidations = "validations";

		/// <summary>
		/// Parameter identifier.
		/// </summary>
		/// <value>
		/// The parameter identifier.
		/// </value>
		[JsonProperty("name")]
		public string Name { get; set; }

		/// <summary>
		/// Parameter display name.
		/// </summary>
		/// <value>
		/// The parameter display name.
		/// </value>
		[JsonProperty("displayName")]
		public string DisplayName { get; set; }

		/// <summary>
		/// Parameter type.
		/// </summary>
		/// <value>
		/// The parameter type.
		/// </value>
		[JsonProperty("type")]
		public string Type { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether is required.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is required; otherwise, <c>false</c>.
		/// </value>
		[JsonProperty("required")]
		public bool IsRequired { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether is list.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is list; otherwise, <c>false</c>.
		/// </value>
		[JsonProperty("isList")]
		public bool IsList { get; set; }

		/// <summary>
		/// The parameter's default value.
		/// </summary>
		/// <value>
		/// The default value.
		/// </value>
		[JsonProperty("default")]
		public object DefaultValue { get; set; }

		/// <summary>
		/// Group to which this parameter belongs.
		/// </summary>
		/// <value>
		/// The group.
		/// </value>
		[JsonProperty("group")]
		public string Group { get; set; }

		/// <summary>
		/// Gets or sets the group position.
		/// </summary>
		/// <value>
		/// The group position.
		/// </value>
		[JsonProperty("groupPosition")]
		public int GroupPosition { get; set; }

		/// <summary>
		/// List of valid parameter options.
		/// </summary>
		/// <value>
		/// The options.
		/// </value>
		[JsonProperty("options")]
		public List<ParamOption> Options { get; set; }

		/// <summary>
		/// List of parameter validations.
		/// </summary>
		/// <value>
		/// The validations.
		/// </value>
		[JsonProperty("validations")]
		public List<Validation> Validations { get; set; }
	}
}
