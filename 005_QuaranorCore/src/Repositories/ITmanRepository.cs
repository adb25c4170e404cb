/*
 * Gives cached access to report parameters and data by report name. Unlike the service, callers
 * pass no version or locale.
 */
using System;
using Quaranor.Core.Models.Reports;

namespace Quaranor.Core.Repositories
{
    public interface  ITmanRepository
    {
        IObservable<Parameter> GetReportParameter( string reportName, bool bypassCache = false );

        IObservable<ReportData> GetReportData( string reportName, PostParams reportPostParams, bool bypassCache = false );
    }
}
