/*
 * Wraps the report service calls in the per-user cache, so each report or list is read from
 * Akavache and refetched when stale. Every public method gets the user cache from the session
 * manager and calls GetAndFetchLatest with three things: its own key, a fetch delegate that calls
 * the service, and ShouldFetchData as the staleness test. A subscriber may therefore receive a
 * cached value followed by a fresh one. The volume report key includes the requested week, so each
 * week has its own entry.
 */
using System;
using Akavache;
using ZenreVik.Core.Models;
using ZenreVik.Core.Services;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Quaranor.Core;
using Quaranor.Core.Identity;
using Quaranor.Core.Models.Reports;
using Quaranor.Core.Services;

namespace ZenreVik.Core.Repositories
{
    public class ReportRepository : IReportRepository
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private readonly ISessionManager _sessionManager;
        private readonly IReportService _reportService;

        public ReportRepository(ISessionManager sessionManager = null, IReportService reportService = null)
        {
            // Null arguments fall back to instances resolved from InjectorHelper.
            _sessionManager = sessionManager ?? InjectorHelper.Get<ISessionManager>();
            _reportService = reportService ?? InjectorHelper.Get<IReportService>();
        }

        public IObservable<IList<AbccReportItem>> GetAbccReport(bool bypassCache = false)
        {
            return _sessionManager
                .GetUserCache()
                .SelectMany(cache => cache
                    .GetAndFetchLatest(
                        "ZenreVik.Core.AbccReport",
                        () => _reportService.GetAbccReport(),
                        createdAt => ShouldFetchData(createdAt, bypassCache)));
        }

        public IObservable<IList<DateTime>> GetCommissionWeeks(bool bypassCache = false)
        {
            return _sessionManager
                .GetUserCache()
                .SelectMany(cache => cache
                    .GetAndFetchLatest(
                        "ZenreVik.Core.CommissionWeeks",
                        () => _reportService.GetRalvoviaCommissionWeeks(),
                        createdAt => ShouldFetchData(createdAt, bypassCache)));
        }

        public IObservable<ReportData> GetVolumeReport(DateTime weeksBack, bool bypassCache = false)
        {
            // Converts the week to whole milliseconds since the Unix epoch in UTC and drops any
            // fraction. For example, 1970-01-02T00:00Z gives 86400000. The same number is used as
            // the cache key suffix and is sent to the service, so different weeks never share a
            // cached report.
            var weeksBackMilliseconds = (long) weeksBack.ToUniversalTime().Subtract(Epoch).TotalMilliseconds;

            return _sessionManager
                .GetUserCache()
                .SelectMany(cache => cache
                    .GetAndFetchLatest(
                        "ZenreVik.Core.VolumeReport." + weeksBackMilliseconds,
                        () => _reportService.GetRalvoviaVolumeReport(weeksBackMilliseconds),
                        createdAt => ShouldFetchData(createdAt, bypassCache)));
        }

        public IObservable<ReportData> GetFpvReport(bool bypassCache = false)
        {
            return _sessionManager
                .GetUserCache()
                .SelectMany(cache => cache
                    .GetAndFetchLatest(
                        "ZenreVik.Core.FpvReport",
                        () => _reportService.GetFpvReport(),
                        createdAt => ShouldFetchData(createdAt, bypassCache)));
        }

        /// <summary>
        /// When bypassCache is set, a fetch always happens. Otherwise an entry created more than
        /// one hour before the current UTC time counts as stale.
        /// </summary>
        private static bool ShouldFetchData(DateTimeOffset cachedCreatedAt, bool bypassCache)
        {
            if (bypassCache)
            {
                return true;
            }

            var now = DateTime.Now.ToUniversalTime();
            var expiration = now.Subtract(TimeSpan.FromHours(1));
            return cachedCreatedAt < expiration;
        }
    }
}
