/*
 * Looks up business center numbers and contact details for a prefix by running server reports
 * through the report repository. Each public method takes the current user from the session
 * manager and builds post params from the report's default parameter. It requests one page holding
 * every row, then maps rows by column name into strings or result objects. A null user ends in a
 * single empty list. Because the cache calls underneath can emit cached and then fresh data,
 * subscribers may receive more than one list.
 */
namespace Quaranor.Core.Repositories
{
    using Identity;
    using Models;
    using Models.Reports;
    using Splat;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive.Linq;

    public class SearchDownlineRepository : ISearchDownlineRepository, IEnableLogger
    {
        private readonly ISessionManager _sessionManager;
        private readonly ITmanRepository _tmanRepository;

        /// <summary>
        /// Dependencies that are not passed in are resolved through InjectorHelper.
        /// </summary>
        public SearchDownlineRepository(ISessionManager sessionManager = null, ITmanRepository tmanRepository = null)
        {
            _sessionManager = sessionManager ?? InjectorHelper.Get<ISessionManager>();
            _tmanRepository = tmanRepository ?? InjectorHelper.Get<ITmanRepository>();
        }

        /// <summary>
        /// Returns business center numbers that start with the query, found through the openReport
        /// report filtered on that prefix.
        /// </summary>
        public IObservable<IList<string>> GetAllDownlineBusinessCenters(string startsWithQuery, bool bypassCache = false)
        {
            // A query under three characters, such as "12", returns an empty list at once without
            // any request; a null query throws here on Length.
            if (startsWithQuery.Length < 3)
            {
                return Observable.Return(new List<string>());
            }

            // The server already filters by prefix; this local StartsWith keeps only values that
            // also match under invariant-culture comparison. DefaultIfEmpty emits an empty list
            // when the user is null.
            return _sessionManager
                .GetUser()
                .Where(user => user != null)
                .SelectMany(user => GetDefaultPlacementOptions(user.Id, startsWithQuery, bypassCache))
                .Select(bcs => bcs.Where(bc => bc.StartsWith(startsWithQuery, StringComparison.InvariantCulture)).ToList())
                .DefaultIfEmpty(new List<string>());
        }

        /// <summary>
        /// Uses the user's own id as the prefix, then keeps only entries of the form id-dot-suffix:
        /// for user 123, "123.001" is kept, but "123" and "1234.001" are dropped.
        /// </summary>
        public IObservable<IList<string>> GetAssociateBusinessCenters(bool bypassCache = false)
        {
            return _sessionManager
                .GetUser()
                .Where(user => user != null)
                .SelectMany(user => GetDefaultPlacementOptions(user.Id, user.Id, bypassCache)
                    .Select(list => list.Where(bc => bc.StartsWith($"{user.Id}.")).ToList()))
                .DefaultIfEmpty(new List<string>());
        }

        /// <summary>
        /// Returns rows from the startWithSearchReport report for the query, with the same
        /// three-character minimum and the same empty-list fallback.
        /// </summary>
        public IObservable<IList<StartWithSearchReportResult>> SearchDownline(string startsWithQuery, bool bypassCache = false)
        {
            if (startsWithQuery.Length < 3)
            {
                return Observable.Return(new List<StartWithSearchReportResult>());
            }

            return _sessionManager
                .GetUser()
                .Where(user => user != null)
                .SelectMany(user => GetStartWithSearchReportResults(user.Id, startsWithQuery, bypassCache))
                .DefaultIfEmpty(new List<StartWithSearchReportResult>());
        }

        /// <summary>
        /// Shared by both business center lookups. It turns the openReport parameter into default
        /// post params for the user, narrows them to one column and a prefix filter, then extracts
        /// that column from every returned row.
        /// </summary>
        private IObservable<IList<string>> GetDefaultPlacementOptions(string userId, string startsWithQuery, bool bypassCache)
        {
            return _tmanRepository.GetReportParameter("openReport", bypassCache)
                .Select(param => PostParams.CreateDefault(param, userId))
                .Select(postParams =>
                {
                    // Works on a copy built from the defaults; page 1 with int.MaxValue rows asks
                    // for every match in a single response.
                    var modifiedPostParams = new PostParams(postParams)
                    {
                        PageNum = 1,
                        PageSize = int.MaxValue
                    };

                    modifiedPostParams.UserFilters = new List<UserFilter>
                    {
                        new UserFilter
                        {
                            Params = new List<object> { startsWithQuery },
                            Subject = "businessCenterNum",
                            Verb = "startsWith"
                        }
                    };

                    modifiedPostParams.VisibleColumns = new List<string>
                    {
                        "businessCenterNum"
                    };

                    modifiedPostParams.PutProperty("includeWithLeads", "assoc");

                    return modifiedPostParams;
                })
                .SelectMany(postParams => _tmanRepository.GetReportData("openReport", postParams, bypassCache))
                .Where(reportData => reportData != null)
                .Select(reportData =>
                {
                    // The column position is looked up by name in the returned column list rather
                    // than assumed from the order of the request.
                    var businessCenterColumnIndex = reportData.VisibleColumns.IndexOf("businessCenterNum");

                    // Rows that are null, too short, or hold a null cell in that column are
                    // dropped; the remaining values are cast to string.
                    return reportData.Document
                        .Where(row => row != null && row.Count > businessCenterColumnIndex)
                        .Select(row => (string)row[businessCenterColumnIndex]?.Value)
                        .Where(bc => bc != null)
                        .ToList();
                });
        }

        /// <summary>
        /// Runs the same pipeline as GetDefaultPlacementOptions, but against startWithSearchReport.
        /// The query travels as a report property instead of a column filter, and ten columns are
        /// requested to build full result objects.
        /// </summary>
        private IObservable<IList<StartWithSearchReportResult>> GetStartWithSearchReportResults(string userId, string startsWithQuery, bool bypassCache)
        {
            return _tmanRepository.GetReportParameter("startWithSearchReport", bypassCache)
                .Select(param => PostParams.CreateDefault(param, userId))
                .Select(postParams =>
                {
                    var modifiedPostParams = new PostParams(postParams)
                    {
                        PageNum = 1,
                        PageSize = int.MaxValue
                    };

                    modifiedPostParams.VisibleColumns = new List<string>
                    {
                        "businessCenterNum",
                        "distName",
                        "email",
                        "email2",
                        "phoneDay",
                        "phoneMobile",
                        "phoneNight",
                        "phoneOther",
                        "firstName",
                        "lastName"
                    };

                    modifiedPostParams.PutProperty("query", startsWithQuery);

                    return modifiedPostParams;
                })
                .SelectMany(postParams => _tmanRepository.GetReportData("startWithSearchReport", postParams, bypassCache))
                .Where(reportData => reportData != null)
                .Select(reportData =>
                {
                    // Each column index is resolved from the response's own column list, so the
                    // mapping holds even if the server reorders columns.
                    var businessCenterColumnIndex = reportData.VisibleColumns.IndexOf("businessCenterNum");
                    var distColumnIndex = reportData.VisibleColumns.IndexOf("distName");
                    var emailColumnIndex = reportData.VisibleColumns.IndexOf("email");
                    var email2ColumnIndex = reportData.VisibleColumns.IndexOf("email2");
                    var phoneDayColumnIndex = reportData.VisibleColumns.IndexOf("phoneDay");
                    var phoneMobileColumnIndex = reportData.VisibleColumns.IndexOf("phoneMobile");
                    var phoneNightColumnIndex = reportData.VisibleColumns.IndexOf("phoneNight");
                    var phoneOtherColumnIndex = reportData.VisibleColumns.IndexOf("phoneOther");
                    var firstNameColumnIndex = reportData.VisibleColumns.IndexOf("firstName");
                    var lastNameColumnIndex = reportData.VisibleColumns.IndexOf("lastName");

                    // Only rows with a non-null business center cell reach the projection, so the
                    // position index counts surviving rows: for rows A, null, B, the results get
                    // positions 0 and 1.
                    return reportData.Document
                        .Where(row => row != null && row.Count > businessCenterColumnIndex)
                        .Where(row => row[businessCenterColumnIndex]?.Value != null)
                        .Select((row, position) =>
                        {
                            return CreateResultObject(row, 
                                businessCenterColumnIndex,
                                distColumnIndex,
                                emailColumnIndex,
                                email2ColumnIndex,
                                phoneDayColumnIndex,
                                phoneMobileColumnIndex,
                                phoneNightColumnIndex,
                                phoneOtherColumnIndex,
                                firstNameColumnIndex,
                                lastNameColumnIndex,
                                position);
                        })
                        .Where(result => result != null)
                        .ToList();
                });
        }

        /// <summary>
        /// Builds one result from a row. The business center cell must be non-null, which the
        /// caller's filter guarantees, while the other cells may be null and then give null fields.
        /// </summary>
        private static StartWithSearchReportResult CreateResultObject(IList<ReportDataCell> row, int businessCenterColumnIndex, int distNameColumnIndex, int emailColumnIndex, int email2ColumnIndex, int phoneDayColumnIndex, int phoneMobileColumnIndex, int phoneNightColumnIndex, int phoneOtherColumnIndex, int firstNameColumnIndex, int lastNameColumnIndex, int position)
        {
            var businessCenter = (string) row[businessCenterColumnIndex].Value;
            var dotIndex = businessCenter.IndexOf('.', 0);
            // Keeps the part before the first dot when that dot lies past index 0: "12345.001"
            // gives "12345", "12345" stays as is, and ".5" stays ".5" because its dot is at index
            // 0.
            var businessCenterNumber = dotIndex > 0 ? businessCenter.Substring(0, dotIndex) : businessCenter;

            return new StartWithSearchReportResult
            {
                BusinessCenterNumber = businessCenterNumber,
                DistributorshipName = (string) row[distNameColumnIndex]?.Value,
                Email = (string) row[emailColumnIndex]?.Value,
                Email2 = (string) row[email2ColumnIndex]?.Value,
                PhoneDay = (string) row[phoneDayColumnIndex]?.Value,
                PhoneMobile = (string) row[phoneMobileColumnIndex]?.Value,
                PhoneNight = (string) row[phoneNightColumnIndex]?.Value,
                PhoneOther = (string) row[phoneOtherColumnIndex]?.Value,
                FirstName = (string) row[firstNameColumnIndex]?.Value,
                LastName = (string) row[lastNameColumnIndex]?.Value,
                Position = position
            };
        }
        
    }
}
