/*
 * Serves the contest list through the per-user cache. GetContests asks the session for the user's
 * cache, and Akavache's GetAndFetchLatest can return the cached list and then, when
 * ShouldFetchContests allows, a freshly fetched one. Fetched lists go through
 * FilterOutEmptyContests before they are stored, so the cache holds only contests that have a
 * description.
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


namespace ZenreVik.Core.Repositories
{
    public class ContestRepository : IContestRepository
    {

        private readonly ISessionManager _sessionManager;
        private readonly IContestService _contestService;

        public ContestRepository(
            ISessionManager sessionManager = null,
            IContestService contestService = null)
        {
            // Null arguments are resolved from InjectorHelper, so tests can pass their own
            // instances.
            _sessionManager = sessionManager ?? InjectorHelper.Get<ISessionManager>();
            _contestService = contestService ?? InjectorHelper.Get<IContestService>();
        }

        public IObservable<IList<Contest>> GetContests(bool bypassCache = false)
        {
            return _sessionManager
                .GetUserCache()
                .SelectMany(cache => cache
                    .GetAndFetchLatest(
                        "ZenreVik.Core.Contests",
                        () => FetchContests(_contestService),
                        cachedTime => ShouldFetchContests(cachedTime, bypassCache))); 
        }

        private static IObservable<IList<Contest>> FetchContests(IContestService contestService)
        {
            return contestService.GetContests().Select(FilterOutEmptyContests);
        }

        private static IList<Contest> FilterOutEmptyContests(IList<Contest> contests)
        {
            // Drops each contest whose ContestStats is null or whose Description is null or empty.
            // An empty input gives an empty list.
            return contests
                .Where(contest => !string.IsNullOrEmpty(contest.ContestStats?.Description))
                .ToList();
        }

        private static bool ShouldFetchContests(DateTimeOffset cachedCreatedAt, bool bypassCache)
        {
            if (bypassCache)
            {
                return true;
            }

            // An entry more than an hour old is refetched. For example, an entry cached at 10:00
            // UTC, checked at 11:30, gives an expiration of 10:30, and 10:00 < 10:30 returns true.
            var now = DateTime.Now.ToUniversalTime();
            var expiration = now.Subtract(TimeSpan.FromHours(1));
            return cachedCreatedAt < expiration;
        }
    }
}
