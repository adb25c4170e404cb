using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;

namespace Quaranor.Core.Models.Reports {

	/// <summary>
	/// Data returned from the report service.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class ReportData {
		/// <summary>
		/// Serialization is opt-in, so only members marked JsonProperty are read or written.
		/// </summary>
		private const string KeyReportName = "reportName";
		private const string KeyReportId = "reportId";
		private const string KeyRecordCount = "recordCount";
		private const string KeyPageNum = "pageNum";
		private const string KeyPageSize = "pageSize";
		private const string KeyNumPages = "numPages";
		private const string KeyGenerationTimeNanos = "generationTimeNanos";
		private const string KeyGenerationTimeMillis = "generationTimeMillis";
		private const string KeyEndTime = "endTime";
		private const string KeyLocale = "locale";
		private const string KeySortColumns = "sortColumns";
		private const string KeySortDirections = "sortDirections";
		private const string KeyEntity = "entity";
		private const string KeyVisibleColumns = "visibleColumns";
		private const string KeyFooter = "footer";
		private const string KeySummary = "summary";
		private const string KeyDocument = "document";
		/// <summary>
		/// ReportParams is a PostParams, so its OnDeserialized step runs here too. It strips
		/// reserved keys from its extension data and replaces null collections.
		/// </summary>
		private const string KeyReportParams = "reportParams";

		/// <summary>
		/// Gets or sets the name of the report.
		/// </summary>
		/// <value>
		/// The name of the report.
		/// </value>
		[JsonProperty("reportName")]
		public string ReportName { get; set; }

		/// <summary>
		/// Gets or sets the report identifier.
		/// </summary>
		/// <value>
		/// The report identifier.
		/// </value>
		[JsonProperty("reportId")]
		public long ReportId { get; set; }

		/// <summary>
		/// Gets or sets the number of records.
		/// </summary>
		/// <value>
		/// The number of records.
		/// </value>
		[JsonProperty("recordCount")]
		public int RecordCount { get; set; }

		/// <summary>
		/// Gets or sets the page number.
		/// </summary>
		/// <value>
		/// The page number.
		/// </value>
		[JsonProperty("pageNum")]
		public int PageNum { get; set; }

		/// <summary>
		/// Gets or sets the size of the page.
		/// </summary>
		/// <value>
		/// The size of the page.
		/// </value>
		[JsonProperty("pageSize")]
		public int PageSize { get; set; }

		/// <summary>
		/// Gets or sets the number pages.
		/// </summary>
		/// <value>
		/// The number pages.
		/// </value>
		[JsonProperty("numPages")]
		public int NumPages { get; set; }

		/// <summary>
		/// Gets or sets the generation time (nanos).
		/// </summary>
		/// <value>
		/// The generation time (nanos).
		/// </value>
		[JsonProperty("generationTimeNanos")]
		public long GenerationTimeNanos { get; set; }

		/// <summary>
		/// Gets or sets the generation time (millis).
		/// </summary>
		/// <value>
		/// The generation time (millis).
		/// </value>
		[JsonProperty("generationTimeMillis")]
		public int GenerationTimeMillis { get; set; }

		/// <summary>
		/// Gets or sets the end time.
		/// </summary>
		/// <value>
		/// The end time.
		/// </value>
		public DateTime EndTime { get; set; }

		/// <summary>
		/// The server sends the end time as epoch milliseconds.
		/// </summary>
		[JsonProperty(KeyEndTime)]
		private long EndTimeMilliseconds {
			get => new DateTimeOffset(DateTime.SpecifyKind(EndTime, DateTimeKind.Utc)).ToUnixTimeMilliseconds();
			set => EndTime = DateTimeOffset.FromUnixTimeMilliseconds(value).UtcDateTime;
		}

		/// <summary>
		/// Gets or sets the locale.
		/// </summary>
		/// <value>
		/// The locale.
		/// </value>
		[JsonProperty("locale")]
		public string Locale { get; set; }

		/// <summary>
		/// Gets the sort columns.
		/// </summary>
		/// <value>
		/// The sort columns.
		/// </value>
		[JsonProperty("sortColumns")]
		public IList<string> SortColumns { get; set; }

		/// <summary>
		/// Gets the sort direction.
		/// </summary>
		/// <value>
		/// The sort direction.
		/// </value>
		[JsonProperty("sortDirections")]
		public IList<string> SortDirections { get; private set; }

		/// <summary>
		/// Gets or sets the entity.
		/// </summary>
		/// <value>
		/// The entity.
		/// </value>
		[JsonProperty("entity")]
		public string Entity { get; set; }

		/// <summary>
		/// Gets the visible columns.
		/// </summary>
		/// <value>
		/// The visible columns.
		/// </value>
		[JsonProperty("visibleColumns")]
		public IList<string> VisibleColumns { get; private set; }

		/// <summary>
		/// Gets the footer.
		/// </summary>
		/// <value>
		/// The footer.
		/// </value>
		[JsonProperty("footer")]
		public IList<string> Footer { get; private set; }

		/// <summary>
		/// Gets the summary.
		/// </summary>
		/// <value>
		/// The summary.
		/// </value>
		[JsonProperty("summary")]
		public IDictionary<string, object> Summary { get; private set; }

		/// <summary>
		/// Gets the document.
		/// </summary>
		/// <value>
		/// The document.
		/// </value>
		[JsonProperty("document")]
		public IList<IList<ReportDataCell>> Document { get; private set; }

		/// <summary>
		/// Gets or sets the report parameters.
		/// </summary>
		/// <value>
		/// The report parameters.
		/// </value>
		[JsonProperty("reportParams")]
		public PostParams ReportParams { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ReportData"/> class.
		/// </summary>
		public ReportData() {
			// The constructor makes every collection non-null and empty, and Json.NET then fills
			// or replaces them. There is no OnDeserialized step here, so a JSON null leaves that
			// collection null.
			Initialize();
		}

		/// <summary>
		/// Each check keeps a collection that is already set and replaces only nulls.
		/// </summary>
		private void Initialize() {
			if (SortColumns == null) {
				SortColumns = new List<string>();
			}
			if (SortDirections == null) {
				SortDirections = new List<string>();
			}
			if (VisibleColumns == null) {
				VisibleColumns = new List<string>();
			}
			if (Footer == null) {
				Footer = new List<string>();
			}
			if (Summary == null) {
				// Summary values are untyped. Json.NET stores numbers as long or double, and
				// nested arrays or objects as JToken.
				Summary = new Dictionary<string, object>();
			}
			if (Document == null) {
				// Document has two levels, an outer list of inner ReportDataCell lists, and it
				// starts with no inner lists.
				Document = new List<IList<ReportDataCell>>();
			}
		}

		/// <inheritdoc/>
		public override bool Equals(object obj) {
			// This needs an exact runtime type match, so a subclass instance never equals a
			// ReportData.
			if (obj == null || GetType() != obj.GetType()) {
				return false;
			}
			return Equals(obj as ReportData);
		}

		/// <inheritdoc/>
		public bool Equals(ReportData other) {
			// This covers every member hashed in GetHashCode, including ReportParams, which
			// compares through PostParams.Equals.
			return Objects.Equals(ReportName, other.ReportName)
				&& Objects.Equals(ReportId, other.ReportId)
				&& Objects.Equals(RecordCount, other.RecordCount)
				&& Objects.Equals(PageNum, other.PageNum)
				&& Objects.Equals(PageSize, other.PageSize)
				&& Objects.Equals(NumPages, other.NumPages)
				&& Objects.Equals(GenerationTimeNanos, other.GenerationTimeNanos)
				&& Objects.Equals(GenerationTimeMillis, other.GenerationTimeMillis)
				&& Objects.Equals(EndTime, other.EndTime)
				&& Objects.Equals(Locale, other.Locale)
				&& Objects.Equals(SortColumns, other.SortColumns)
				&& Objects.Equals(SortDirections, other.SortDirections)
				&& Objects.Equals(Entity, other.Entity)
				&& Objects.Equals(VisibleColumns, other.VisibleColumns)
				&& Objects.Equals(Footer, other.Footer)
				&& Objects.Equals(Summary, other.Summary)
				&& Objects.Equals(Document, other.Document)
				&& Objects.Equals(ReportParams, other.ReportParams);
		}

		/// <inheritdoc/>
		public override int GetHashCode() {
			// Hashes the same members that Equals compares, so equal report data hashes alike.
			return Objects.GetHashCode(
				ReportName,
				ReportId,
				RecordCount,
				PageNum,
				PageSize,
				NumPages,
				GenerationTimeNanos,
				GenerationTimeMillis,
				EndTime,
				Locale,
				SortColumns,
				SortDirections,
				Entity,
				VisibleColumns,
				Footer,
				Objects.GetHashCode(Summary),
				Document,
				ReportParams
			);
		}

		/// <inheritdoc/>
		public override string ToString() {
			var sb = new StringBuilder();
			sb.Append("Models.Reports.Data{");
			sb.AppendFormat("ReportName={0}, ", ReportName);
			sb.AppendFormat("ReportId={0}, ", ReportId);
			sb.AppendFormat("RecordCount={0}, ", RecordCount);
			sb.AppendFormat("PageNum={0}, ", PageNum);
			sb.AppendFormat("PageSize={0}, ", PageSize);
			sb.AppendFormat("NumPages={0}, ", NumPages);
			sb.AppendFormat("GenerationTimeNanos={0}, ", GenerationTimeNanos);
			sb.AppendFormat("GenerationTimeMillis={0}, ", GenerationTimeMillis);
			sb.AppendFormat("EndTime={0}, ", EndTime);
			sb.AppendFormat("Locale={0}, ", Locale);
			sb.AppendFormat("SortColumns={0}, ", SortColumns);
			sb.AppendFormat("SortDirections={0}, ", SortDirections);
			sb.AppendFormat("Entity={0}, ", Entity);
			sb.AppendFormat("VisibleColumns={0}, ", VisibleColumns);
			sb.AppendFormat("Footer={0}, ", Footer);
			sb.AppendFormat("Summary={0}, ", Summary);
			sb.AppendFormat("Document={0}, ", Document);
			sb.AppendFormat("ReportParams={0}, ", ReportParams);
			return sb.ToString();
		}
	}
}
