/*
 * Fetches report parameters and report data through a per-user cache backed by the report service.
 * Both public methods read the user's locale, defaulting to "en_US", and get the user cache from
 * the session manager. They then call GetAndFetchLatest with a key built from the report name, API
 * version and locale. Any cached value is returned, and the service is called when ShouldFetchData
 * judges the entry stale.
 */
namespace Quaranor.Core.Repositories
{
    using Models.Reports;
    using Akavache;
    using Identity;
    using Services;
    using System;
    using System.Reactive.Linq;

    public class TmanRepository : ITmanRepository
    {
        private readonly ISessionManager _sessionManager;
        private readonly ITmanService _tmanService;

        public TmanRepository(ISessionManager sessionManager = null, ITmanService tmanService = null)
        {
            _sessionManager = sessionManager ?? InjectorHelper.Get<ISessionManager>();
            _tmanService = tmanService ?? InjectorHelper.Get<ITmanService>();
        }

        /// <summary>
        /// Parameters are requested and cached under version "4.0".
        /// </summary>
        public IObservable<Parameter> GetReportParameter(string reportName, bool bypassCache = false)
        {
            return _sessionManager.GetUser()
                .Select(user => user?.Locale ?? "en_US")
                .SelectMany(locale => _sessionManager.GetUserCache()
                    .Select(cache => (locale,  cache)))
                .SelectMany(args => args.cache.GetAndFetchLatest(GetReportParameterCacheKey(reportName, "4.0", args.locale),
                    () => _tmanService.GetReportParameter(reportName, "4.0", args.locale),
                    createdAt => ShouldFetchData(createdAt, bypassCache)));
        }

        /// <summary>
        /// Data requests use version "3.0" and add the post params' hash code to the key, so
        /// parameter sets with equal hashes share one cache entry.
        /// </summary>
        public IObservable<ReportData> GetReportData(string reportName, PostParams reportPostParams, bool bypassCache = false)
        {
            return _sessionManager.GetUser()
                .Select(user => user?.Locale ?? "en_US")
                .SelectMany(locale => _sessionManager.GetUserCache()
                    .Select(cache => (locale, cache)))
                .SelectMany(args => args.cache.GetAndFetchLatest(GetReportDataCacheKey(reportName, "3.0", args.locale, reportPostParams),
                    () => _tmanService.GetReportData(reportName, "3.0", args.locale, reportPostParams),
                    createdAt => ShouldFetchData(createdAt, bypassCache)));
        }

        private static string GetReportDataCacheKey(string reportName, string version, string locale, PostParams postParams)
        {
            return $"Quaranor.Core.Tman.ReportData.{reportName}.{version}.{locale}.{postParams.GetHashCode()}";
        }

        private static string GetReportParameterCacheKey(string reportName, string version, string locale)
        {
            return $"Quaranor.Core.Tman.ReportParameter.{reportName}.{version}.{locale}";
        }

        /// <summary>
        /// Bypass always refetches; otherwise an entry older than one hour is refetched, so one
        /// cached 90 minutes ago is fetched again while one cached 30 minutes ago is kept.
        /// </summary>
        private static bool ShouldFetchData(DateTimeOffset cachedCreatedAt, bool bypassCache)
        {
            if (bypassCache)
            {
                return true;
            }

            var nowInUtc = DateTime.Now.ToUniversalTime();
            var fetchIfCacheDateIsOlderThanThis = nowInUtc.Subtract(TimeSpan.FromHours(1));

            return cachedCreatedAt < fetchIfCacheDateIsOlderThanThis;
        }
    }
}
