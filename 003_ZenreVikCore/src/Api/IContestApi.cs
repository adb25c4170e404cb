/*
 * Refit-declared HTTP GET calls for contests: fetching a user's active contests and opting a user
 * into one contest, both returned as observables.
 */
using System;
using System.Collections.Generic;
using ZenreVik.Core.Models;
using Refit;

namespace ZenreVik.Core.Api
{
    /// <summary>
    /// App contests
    /// </summary>
    public interface IContestApi
    {
        [Get("/app/contests/mobile/getActive/{userId}")]
        IObservable<IList<Contest>> GetContests([AliasAs("userId")] string userId);

        [Get("/app/contests/mobile/optIn/{contestId}/customer/{userId}")]
        IObservable<ContestOptInResult> OptIn([AliasAs("contestId")] int contestId, [AliasAs("userId")] string userId);
    }
}
