/*
 * Builds a user's list of PWP URLs from the associateDetailReport report. It gets the report
 * parameters and builds post parameters for the signed-in user, asking for one page that holds
 * only the pwpUrlList column. It then fetches the report data and reads that cell from the first
 * row. Each URL is returned twice, first with a /share suffix and then as is.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Quaranor.Core.Identity;
using Quaranor.Core.Models.Reports;

namespace Quaranor.Core.Repositories
{
    public class PwpUrlRepository : IPwpUrlRepository
    {
        private readonly ISessionManager _sessionManager;
        private readonly ITmanRepository _tmanRepository;

        public PwpUrlRepository(
            ISessionManager sessionManager = null,
            ITmanRepository tmanRepository = null)
        {
            _sessionManager = sessionManager ?? InjectorHelper.Get<ISessionManager>();
            _tmanRepository = tmanRepository ?? InjectorHelper.Get<ITmanRepository>();
        }

        public IObservable<IList<string>> GetUrls(bool bypassCache = false)
        {
            // With no user or with null report data, nothing passes the filters, and
            // DefaultIfEmpty then emits an empty list on completion.
            return _sessionManager.GetUser()
                .Where(user => user != null)
                .SelectMany(user => _tmanRepository.GetReportParameter("associateDetailReport", bypassCache)
                    .Select(param => PostParams.CreateDefault(param, user.Id)))
                .Select(fetchedParams => new PostParams(fetchedParams)
                {
                    PageNum = 1,
                    PageSize = int.MaxValue,
                    VisibleColumns = new List<string>()
                    {
                        "pwpUrlList"
                    }
                })
                .SelectMany(postParams => _tmanRepository.GetReportData("associateDetailReport", postParams, bypassCache))
                .Where(reportData => reportData != null)
                .Select(reportData =>
                {
                    // Only the first row is read, if there is one. The column is found by name in
                    // VisibleColumns.
                    var index = reportData.VisibleColumns.IndexOf("pwpUrlList");
                    // An empty document or a null cell gives an empty list instead of reaching the
                    // cast below.
                    if (reportData.Document.Count == 0 || reportData.Document[0][index].Value == null)
                    {
                        return new List<string>();
                    }

                    // The cell value is a JSON array of strings.
                    return ((JArray)reportData.Document[0][index].Value).ToObject<IList<string>>();
                })
                .Select(urlList =>
                {
                    // The capacity is exact, two entries per URL. Example: [a, b] gives [a/share,
                    // b/share, a, b].
                    var result = new List<string>(urlList.Count * 2);
                    result.AddRange(urlList.Select(url => $"{url}/share"));
                    result.AddRange(urlList);
                    return result;
                })
                .DefaultIfEmpty(new List<string>());
        }
    }
}
