/*
 * Supplies contests, skipping any cached copy when bypassCache is true.
 */
using System;
using System.Collections.Generic;
using ZenreVik.Core.Models;

namespace ZenreVik.Core.Repositories
{
    public interface IContestRepository
    {
        IObservable<IList<Contest>> GetContests(bool bypassCache = false);
    }
}
