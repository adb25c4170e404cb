/*
 * Refit calls for named reports: a GET returns the parameter definitions and a POST returns the
 * data. Both send Version and Accept-Language headers, and the latter carries the locale.
 */
using System;
using System.Net.Http;
using Refit;
using Quaranor.Core.Models.Reports;

namespace Quaranor.Core.Api
{
    public interface ITmanApi
    {
        [Get( "/dlm2/service/form/params/{reportName}" )]
        IObservable<Parameter> GetReportParameter( [AliasAs( "reportName" )] string reportName, [Header( "Version" )] string version, [Header( "Accept-Language" )] string locale );

        [Post( "/dlm2/service/report/{reportName}" )]
        IObservable<ReportData> GetReportData( [AliasAs( "reportName" )] string reportName, [Header( "Version" )] string version, [Header( "Accept-Language" )] string locale, PostParams reportPostParams );
    }
}
