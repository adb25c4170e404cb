/*
 * Report data access with a per-call bypassCache flag; the volume report takes the chosen
 * commission week as a DateTime rather than milliseconds.
 */
using System;
using System.Collections.Generic;
using ZenreVik.Core.Models;
using Quaranor.Core.Models.Reports;

namespace ZenreVik.Core.Repositories
{
    public interface IReportRepository
    {
        IObservable<IList<AbccReportItem>> GetAbccReport(bool bypassCache = false);

        IObservable<IList<DateTime>> GetCommissionWeeks(bool bypassCache = false);

        IObservable<ReportData> GetVolumeReport(DateTime weeksBack, bool bypassCache = false);

        IObservable<ReportData> GetFpvReport(bool bypassCache = false);
    }
}
