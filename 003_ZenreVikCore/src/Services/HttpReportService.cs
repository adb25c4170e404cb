/*
 * Fetches report data and the list of commission weeks for the signed-in user, always in that
 * user's locale. The constructor builds a Refit client over an authenticated HttpClient at
 * config.AuthenticationUrlBase, using a Newtonsoft serializer that includes AbccReportConverter.
 * Each method starts from GetLocale, so nothing is requested until the session yields a non-null
 * user. The report calls catch ApiException through HandleException and fall back to an empty
 * result.
 */
using System;
using AlviRel.Agent;
using ZenreVik.Core.Api;
using ZenreVik.Core.JsonConverters;
using ZenreVik.Core.Models;
using Refit;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reactive.Linq;
using Quaranor.Core;
using Quaranor.Core.Http;
using Quaranor.Core.Identity;
using Quaranor.Core.Models.Reports;
using Quaranor.Core.Services;
using Newtonsoft.Json;


namespace ZenreVik.Core.Services
{
    public class HttpReportService : HttpTmanService, IReportService
    {
        private static readonly DateTime s_epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private readonly IReportApi _api;
        /// <summary>
        /// One day minus one second, in milliseconds: 1000 * 86400 - 1000 = 86,399,000.
        /// </summary>
        private const long CommissionWeekOffset = 1000L * 24 * 60 * 60 - 1000; 

        public HttpReportService(ISessionManager sessionManager = null, IHttpClientFactory httpClientFactory = null, Config config = null) : 
           
            base(sessionManager, httpClientFactory, config)
        {
            // The base constructor receives the arguments as given, so any nulls are resolved
            // again here before the client is built.
            httpClientFactory = httpClientFactory ?? InjectorHelper.Get<IHttpClientFactory>();
            config = config ?? InjectorHelper.Get<Config>();

            var httpClient = httpClientFactory.GetAuthenticatedHttpClient();
            httpClient.BaseAddress = new Uri(config.AuthenticationUrlBase);

            _api = RestService.For<IReportApi>(httpClient, 
            new RefitSettings(){
                ContentSerializer =  new NewtonsoftJsonContentSerializer(
                        new JsonSerializerSettings() { Converters = new List<JsonConverter> { new AbccReportConverter() } }
                    ),
            });
        }

       
        /// <summary>
        /// Reads the options of the weeksBackDate parameter from the version 4.0 volume report. It
        /// drops the key -1, shifts each remaining key back by CommissionWeekOffset and turns it
        /// into a UTC DateTime. For example, a key of 86,399,000 becomes 1970-01-01T00:00Z. All
        /// dates are collected into one list. No ApiException handler is attached here, so errors
        /// reach the subscriber.
        /// </summary>
        public IObservable<IList<DateTime>> GetRalvoviaCommissionWeeks()
        {
            return GetLocale()
                .SelectMany(locale => GetReportParameter("volumeReport", "4.0", locale))
                .Select(param => param.Params.FirstOrDefault(p => "weeksBackDate".Equals(p.Name)))
                .Where(param => param != null)
                .SelectMany(weeksBack => weeksBack.Options)
                .Select(option => (long)option.Key)
                .Where(ms => ms != -1) 
                .Select(ms => ms - CommissionWeekOffset)
                .Select(ms => s_epoch.AddMilliseconds(ms))
                .ToList()
                .DefaultIfEmpty(new List<DateTime>());
        }

        public IObservable<IList<AbccReportItem>> GetAbccReport()
        {
            return GetLocale()
                .SelectMany(locale => _api.GetAbccReport("3.0", locale))
                .Catch<IList<AbccReportItem>, ApiException>(HandleException<IList<AbccReportItem>>)
                .DefaultIfEmpty(new List<AbccReportItem>());
        }

        public IObservable<ReportData> GetRalvoviaVolumeReport(long weeksBackMilliseconds)
        {
            return GetLocale()
                .SelectMany(locale => _api.GetVolumeReport(weeksBackMilliseconds, "3.0", locale))
                .Catch<ReportData, ApiException>(HandleException<ReportData>)
                .DefaultIfEmpty(new ReportData());
        }

        public IObservable<ReportData> GetFpvReport()
        {
            return GetLocale()
                .SelectMany(locale => _api.GetFpvReport("3.0", locale))
                .Catch<ReportData, ApiException>(HandleException<ReportData>)
                .DefaultIfEmpty(new ReportData());
        }

        /// <summary>
        /// Emits the Locale of each non-null user the session reports.
        /// </summary>
        private IObservable<string> GetLocale() =>
            SessionManager.GetUser()
                .Where(user => user != null)
                .Select(user => user.Locale);
    
    }
}
