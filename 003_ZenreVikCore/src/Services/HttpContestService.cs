/*
 * Loads contests and sends contest opt-ins for the signed-in user through a Refit client. The
 * constructor builds that client over an authenticated HttpClient pointed at config.WWWUrlBase.
 * Each call waits for a non-null user from the session manager and calls the API with that user's
 * Id. It routes ApiException through HandleAndTrackException and supplies an empty result if the
 * sequence ends without a value.
 */
using System;
using Akavache;
using AlviRel.Agent;
using ZenreVik.Core.Api;
using ZenreVik.Core.Models;
using Refit;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reactive.Linq;
using Quaranor.Core;
using Quaranor.Core.Analytics;
using Quaranor.Core.Http;
using Quaranor.Core.Identity;
using Quaranor.Core.Services;

namespace ZenreVik.Core.Services
{
    public class HttpContestService : BaseService, IContestService
    {
        private readonly IContestApi _api;
        private readonly ITracker _tracker;

        public HttpContestService(
            ISessionManager sessionManager = null,
            IHttpClientFactory httpClientFactory = null,
            Config config = null,
            ITracker tracker = null) : base(sessionManager)
        {
            // Null arguments are resolved from InjectorHelper, while sessionManager goes to
            // BaseService as given.
            httpClientFactory = httpClientFactory ?? InjectorHelper.Get<IHttpClientFactory>();
            config = config ?? InjectorHelper.Get<Config>();
            _tracker = tracker ?? InjectorHelper.Get<ITracker>();

            var httpClient = httpClientFactory.GetAuthenticatedHttpClient();
            httpClient.BaseAddress = new Uri(config.WWWUrlBase);
            _api = RestService.For<IContestApi>(httpClient);
        }

        public IObservable<IList<Contest>> GetContests()
        {
            // With no signed-in user, the Where filters out every value. The caller then gets the
            // empty list from DefaultIfEmpty once the user sequence completes.
            return SessionManager
                .GetUser()
                .Where(user => user != null)
                .SelectMany(user => _api.GetContests(user.Id))
                .Catch<IList<Contest>, ApiException>(HandleAndTrackException<IList<Contest>>)
                .DefaultIfEmpty(new List<Contest>());
        }

        public IObservable<ContestOptInResult> OptIn(int contestId)
        {
            return SessionManager
                .GetUser()
                .Where(user => user != null)
                .SelectMany(user => _api.OptIn(contestId, user.Id))
                .Catch<ContestOptInResult, ApiException>(HandleAndTrackException<ContestOptInResult>)
                .DefaultIfEmpty(new ContestOptInResult());
        }


        /// <summary>
        /// Adds a breadcrumb for 401 and 403 responses, visible in crash and session reports. It
        /// then defers to the base HandleException for what the caller receives.
        /// </summary>
        private IObservable<T> HandleAndTrackException<T>(ApiException e)
        {
            if (ServiceErrorHandler.IsUnauthorized(e))
                _tracker.TrackBreadcrumb("CONTEST API 401", BreadcrumbVisibility.CrashesAndSessions);
            else if (ServiceErrorHandler.IsForbidden(e))
                _tracker.TrackBreadcrumb("CONTEST API 403", BreadcrumbVisibility.CrashesAndSessions);

            return HandleException<T>(e);
        }
    }
}
