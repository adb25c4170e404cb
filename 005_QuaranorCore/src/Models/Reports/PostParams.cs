using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace Quaranor.Core.Models.Reports {

	/// <summary>
	/// Describes the post parameter to send to a service request.
	/// </summary>
	/// <seealso cref="System.IEquatable{Quaranor.Core.Models.Reports.PostParams}" />
	[JsonObject(MemberSerialization.OptIn)]
	public class PostParams : IEquatable<PostParams> {
		private const string KeyPageNum = "pageNum";
		private const string KeyPageSize = "pageSize";
		private const string KeyVisibleColumns = "visibleColumns";
		private const string KeySort = "sort";
		private const string KeyDirection = "direction";
		private const string KeyUserFilters = "userFilters";

		/// <summary>
		/// These keys belong to typed properties. OnDeserialized removes them from the extension
		/// data so that each one is written only once when the object is serialized again.
		/// </summary>
		private static readonly IList<string> ReservedKeys = new List<string> {
			KeyPageNum,
			KeyPageSize,
			KeyVisibleColumns,
			KeySort,
			KeyDirection,
			KeyUserFilters
		};

		/// <summary>
		/// Gets the params.
		/// </summary>
		/// <value>
		/// The properties.
		/// </value>
		[JsonExtensionData]
		public IDictionary<string, JToken> Properties {
			// Holds every JSON member not mapped to a typed property and writes them back as
			// top-level members. Because it is a SortedDictionary, entries enumerate in key order.
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets the page number.
		/// </summary>
		/// <value>
		/// The page number.
		/// </value>
		[JsonProperty(KeyPageNum)]
		public int PageNum { get; set; }

		/// <summary>
		/// Gets or sets the size of the page.
		/// </summary>
		/// <value>
		/// The size of the page.
		/// </value>
		[JsonProperty(KeyPageSize)]
		public int PageSize { get; set; }

		/// <summary>
		/// Names of columns that should be included in the return report.
		/// </summary>
		/// <value>
		/// The visible columns.
		/// </value>
		[JsonProperty(KeyVisibleColumns)]
		public IList<string> VisibleColumns { get; set; }

		/// <summary>
		/// Column(s) that should be sorted on.
		/// </summary>
		/// <value>
		/// The sort.
		/// </value>
		[JsonProperty(KeySort)]
		public IList<string> Sort { get; private set; }

		/// <summary>
		/// Sort order(s) for sorted columns.
		/// </summary>
		/// <value>
		/// The direction.
		/// </value>
		[JsonProperty(KeyDirection)]
		public IList<string> Direction { get; private set; }

		/// <summary>
		/// List of filters that should be applied to the query.
		/// </summary>
		/// <value>
		/// The user filters.
		/// </value>
		[JsonProperty(KeyUserFilters)]
		public IList<UserFilter> UserFilters { get; set; }

		/// <summary>
		/// Determines whether to serialize the sort collection.
		/// </summary>
		/// <remarks>
		/// Ensures that we don't serialize an empty sort collection.
		/// </remarks>
		/// <returns>
		/// <c>true</c> if the collection is not empty; otherwise, <c>false</c>.
		/// </returns>
		public bool ShouldSerializeSort() {
			// Json.NET finds this method by the ShouldSerialize{Name} convention, so renaming Sort
			// or the method breaks the pairing. It relies on Sort being non-null.
			return (Sort.Count > 0);
		}

		/// <summary>
		/// Determines whether to serialize the direction collection.
		/// </summary>
		/// <remarks>
		/// Ensures that we don't serialize an empty direction collection.
		/// </remarks>
		/// <returns>
		/// <c>true</c> if the collection is not empty; otherwise, <c>false</c>.
		/// </returns>
		public bool ShouldSerializeDirection() {
			return (Direction.Count > 0);
		}

		/// <summary>
		/// Determines whether to serialize the user filters collection.
		/// </summary>
		/// <remarks>
		/// Ensures that we don't serialize an empty user filters collection.
		/// </remarks>
		/// <returns>
		/// <c>true</c> if the collection is not empty; otherwise, <c>false</c>.
		/// </returns>
		public bool ShouldSerializeUserFilters() {
			return (UserFilters.Count > 0);
		}

		/// <summary>
		/// Runs after Json.NET has filled the object. Initialize replaces any collection that a
		/// JSON null set to null, because the ShouldSerialize methods and the copy constructor call
		/// Count and enumerate without checking.
		/// </summary>
		[OnDeserialized]
		void OnDeserializedMethod(StreamingContext context) {
			Initialize();
			foreach (var key in ReservedKeys) {
				if (Properties.ContainsKey(key)) {
					Properties.Remove(key);
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PostParams"/> class.
		/// </summary>
		/// <remarks>
		/// Initializes the containers.
		/// </remarks>
		public PostParams() {
			Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PostParams"/> class.
		/// </summary>
		/// <param name="other">The other.</param>
		public PostParams(PostParams other) : this() {
			// The lists here are new, so later changes to either instance's lists do not affect
			// the other. List elements and JToken values are shared references. The argument other
			// must not be null.
			PageNum = other.PageNum;
			PageSize = other.PageSize;
			foreach (var next in other.VisibleColumns) {
				VisibleColumns.Add(next);
			}
			foreach (var next in other.Sort) {
				Sort.Add(next);
			}
			foreach (var next in other.Direction) {
				Direction.Add(next);
			}
			foreach (var next in other.UserFilters) {
				UserFilters.Add(next);
			}
			foreach (var next in other.Properties) {
				Properties.Add(next.Key, next.Value);
			}
		}

		/// <summary>
		/// Creates a default instance of PostParams.
		/// </summary>
		/// <returns></returns>
		public static PostParams CreateDefault() {
			// Starts at page 1 with 500 rows per page, and every collection starts empty.
			return new PostParams {
				PageNum = 1,
				PageSize = 500
			};
		}

		/// <summary>
		/// Creates the default.
		/// </summary>
		/// <param name="parameter">The parameter.</param>
		/// <param name="associateId">The associate identifier.</param>
		/// <returns></returns>
		public static PostParams CreateDefault(Parameter parameter, string associateId) {
			var result = CreateDefault();
			foreach (var next in parameter.VisibleSheetColumns) {
				result.VisibleColumns.Add(next);
			}
			
			// Paging is carried by PageNum and PageSize, so report params with those names are not
			// also sent as extension data.
			var nonPaging = parameter.Params.Where(x => x.Name != KeyPageNum && x.Name != KeyPageSize);
			foreach (var next in nonPaging) {
				object value;
				if (next.Name == "businessCenter" || next.Name == "startBusinessCenter") {
					// Business-center params default to the caller's own center. For example,
					// associateId "12345" becomes "12345.001".
					value = associateId + ".001";
				}
				else {
					value = next.DefaultValue;
				}
				// List params always get a one-element list, even when the value is null.
				if (next.IsList) {
					result.PutProperty(next.Name, new List<object> { value });
				}
				else {
					result.PutProperty(next.Name, value);
				}
			}
			return result;
		}

		private void Initialize() {
			if (Properties == null) {
				Properties = new SortedDictionary<string, JToken>();
			}
			if (VisibleColumns == null) {
				VisibleColumns = new List<string>();
			}
			if (Sort == null) {
				Sort = new List<string>();
			}
			if (Direction == null) {
				Direction = new List<string>();
			}
			if (UserFilters == null) {
				UserFilters = new List<UserFilter>();
			}
		}

		/// <summary>
		/// Adds a new property to the props collection. Values can be of type string, number, boolean or array.
		/// </summary>
		/// <param name="key">The parameter key.</param>
		/// <param name="value">The parameter value.</param>
		public void PutProperty(string key, object value) {
			// Setting an existing key replaces its value instead of throwing on a duplicate.
			if (Properties.ContainsKey(key)) {
				Properties.Remove(key);
			}
			JToken t;
			// A string is IEnumerable<char>, so it becomes a JValue. A List<string> matches
			// through covariance, but a List<int> does not and goes to JValue. A null value
			// becomes a JSON null.
			if (value is IEnumerable<object>) {
				t = new JArray(value);
			}
			else {
				t = new JValue(value);
			}
			Properties.Add(key, t);
		}

		/// <inheritdoc/>
		public override string ToString() {
			var sb = new StringBuilder();
			sb.Append("Models.Reports.PostParams{");
			sb.AppendFormat("PageNum={0}, ", PageNum);
			sb.AppendFormat("PageSize={0}, ", PageSize);
			sb.AppendFormat("VisibleColumns=[{0}], ", string.Join(", ", VisibleColumns));
			sb.AppendFormat("Sort=[{0}], ", string.Join(", ", Sort));
			sb.AppendFormat("Direction=[{0}], ", string.Join(", ", Direction));
			sb.AppendFormat("UserFilters=[{0}], ", string.Join(", ", UserFilters));
			sb.Append("Properties={");
			foreach (var next in Properties) {
				sb.AppendFormat("{0}={1}, ", next.Key, next.Value);
			}
			sb.Append("}}");
			return sb.ToString();
		}

		/// <inheritdoc/>
		public bool Equals(PostParams other) {
			if (other == null) {
				return false;
			}
			if (ReferenceEquals(this, other)) {
				return true;
			}
			// Equals and GetHashCode cover the same seven members, so equal requests hash alike.
			return Objects.Equals(Properties, other.Properties)
				&& Equals(PageNum, other.PageNum)
				&& Equals(PageSize, other.PageSize)
				&& Objects.Equals(VisibleColumns, other.VisibleColumns)
				&& Objects.Equals(Sort, other.Sort)
				&& Objects.Equals(Direction, other.Direction)
				&& Objects.Equals(UserFilters, other.UserFilters);
		}

		/// <inheritdoc/>
		public override bool Equals(object obj) {
			if (obj == null) {
				return false;
			}
			if (ReferenceEquals(this, obj)) {
				return true;
			}
			// This needs an exact runtime type match, so a subclass never equals a PostParams.
			if (obj.GetType() != GetType()) {
				return false;
			}
			return Equals((PostParams) obj);
		}

		/// <inheritdoc/>
		public override int GetHashCode() {
			var hasher = Hasher.Start;
			hasher = hasher.Add(PageNum);
			hasher = hasher.Add(PageSize);
			hasher = hasher.Add(VisibleColumns);
			hasher = hasher.Add(Sort);
			hasher = hasher.Add(Direction);
			hasher = hasher.Add(UserFilters);
			hasher = hasher.Add(Properties);
			return hasher;
		}
	}
}
