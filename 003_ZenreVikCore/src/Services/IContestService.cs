/*
 * Fetches contests and opts into one contest by id; neither call takes a user id.
 */
using System;
using System.Collections.Generic;
using ZenreVik.Core.Models;

namespace ZenreVik.Core.Services
{
    public interface IContestService
    {
        IObservable<IList<Contest>> GetContests();

        IObservable<ContestOptInResult> OptIn(int contestId);
    }
}
