using System;
using Quaranor.Core.Models.Reports;

namespace Quaranor.Core.Services
{
    /// <summary>
    /// Unlike the repository, every call here needs version and locale, which the API sends as
    /// headers, locale as Accept-Language. There is no caching flag at this level.
    /// </summary>
    public interface ITmanService
    {
        /// <summary>
        /// Get the parameter definitions for the given report.
        /// </summary>
        /// <param name="reportName"></param>
        /// <param name="version"></param>
        /// <param name="locale"></param>
        /// <returns></returns>
        IObservable<Parameter> GetReportParameter( string reportName, string version, string locale );

        /// <summary>
        /// Get the report data for the given report.
        /// </summary>
        /// <param name="reportName"></param>
        /// <param name="version"></param>
        /// <param name="locale"></param>
        /// <param name="reportPostParams">These parameters define the pagination, filtering, sorting.</param>
        /// <returns></returns>
        IObservable<ReportData> GetReportData( string reportName, string version, string locale, PostParams reportPostParams);
    }
}
