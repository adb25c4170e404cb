/*
 * Loads report parameters and report data by report name, version and locale through an
 * authenticated Refit client. Both methods pass an ApiException through BaseService, which logs
 * it, invalidates the session on an unauthorized response and rethrows it.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using Refit;
using Quaranor.Core.Api;
using Quaranor.Core.Http;
using Quaranor.Core.Identity;
using Quaranor.Core.Models.Reports;

namespace Quaranor.Core.Services
{
    public class HttpTmanService : BaseService, ITmanService
    {
        private readonly ITmanApi _api;

        /// <summary>
        /// Missing dependencies are resolved from InjectorHelper, so callers can pass their own
        /// factory and Config instead.
        /// </summary>
        public HttpTmanService(ISessionManager sessionManager = null, IHttpClientFactory httpClientFactory = null, Config config = null)
            : base(sessionManager)
        {
            if (httpClientFactory == null)
            {
                httpClientFactory = InjectorHelper.Get<IHttpClientFactory>();
            }
            if (config == null)
            {
                config = InjectorHelper.Get<Config>();
            }

            // Authenticated client, but rooted at WWWUrlBase rather than ESBUrlBase; the Json.NET
            // serializer reads Parameter and ReportData.
            var client = httpClientFactory.GetAuthenticatedHttpClient();
            client.BaseAddress = new Uri(config.WWWUrlBase);
            _api = RestService.For<ITmanApi>(client, new RefitSettings { ContentSerializer = new NewtonsoftJsonContentSerializer() });
        }

        /// <summary>
        /// Same error path as GetReportData: the subscriber receives the original ApiException
        /// after logging.
        /// </summary>
        public IObservable<Parameter> GetReportParameter(string reportName, string version, string locale)
        {
            return _api.GetReportParameter(reportName, version, locale)
                .Catch((ApiException e) => HandleException<Parameter>(e));
        }

        /// <summary>
        /// reportPostParams is forwarded to the API as given; this method adds no defaults or
        /// checks.
        /// </summary>
        public IObservable<ReportData> GetReportData(string reportName, string version, string locale, PostParams reportPostParams)
        {
            return _api.GetReportData(reportName, version, locale, reportPostParams)
                .Catch((ApiException e) => HandleException<ReportData>(e));
        }
    }
}
