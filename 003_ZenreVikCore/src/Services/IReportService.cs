using System;
using System.Collections.Generic;
using ZenreVik.Core.Models;
using Quaranor.Core.Models.Reports;

namespace ZenreVik.Core.Services
{
    public interface IReportService
    {
        IObservable<IList<AbccReportItem>> GetAbccReport();

        IObservable<IList<DateTime>> GetRalvoviaCommissionWeeks();

        /// <summary>
        /// The week is passed as milliseconds and must match a week from
        /// GetRalvoviaCommissionWeeks.
        /// </summary>
        IObservable<ReportData> GetRalvoviaVolumeReport(long weeksBackMilliseconds);

        IObservable<ReportData> GetFpvReport();
    }
}
