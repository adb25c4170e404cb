/*
 * Refit-declared GET endpoints for three reports; each sends the caller's version and locale as
 * the Version and Accept-Language headers and returns an observable.
 */
using System;
using System.Collections.Generic;
using ZenreVik.Core.Models;
using Refit;
using Quaranor.Core.Models.Reports;

namespace ZenreVik.Core.Api
{
    /// <summary>
    /// Zenrevik.
    /// </summary>
    public interface IReportApi
    {
        [Get("/dlm2/rest/certificate")]
        IObservable<IList<AbccReportItem>> GetAbccReport(
            [Header("Version")]         string version,
            [Header("Accept-Language")] string locale);

        [Get("/dlm2/ralvovia/fpv")]
        IObservable<ReportData> GetFpvReport(
            [Header("Version")]         string version,
            [Header("Accept-Language")] string locale);

        /// <summary>
        /// weeksBack is substituted into the URL path rather than sent as a query parameter.
        /// </summary>
        [Get("/dlm2/ralvovia/volume/{weeksBack}")]
        IObservable<ReportData> GetVolumeReport(
            [AliasAs("weeksBack")]      long   weeksBack,
            [Header("Version")]         string version,
            [Header("Accept-Language")] string locale);
    }
}
