using System;
using System.Collections.Generic;
using Quaranor.Core.Models;

namespace Quaranor.Core.Repositories
{
    /// <summary>
    /// Manages fetching team/downline data
    /// </summary>
    public interface ISearchDownlineRepository
    {
        /// <summary>
        /// Each query returns an observable list and can skip the cache. This one returns downline
        /// search results for a starts-with query; the next two list business centers across the
        /// downline and for the associate.
        /// </summary>
        IObservable<IList<StartWithSearchReportResult>> SearchDownline( string startsWithQuery, bool bypassCache = false );

        IObservable<IList<string>> GetAllDownlineBusinessCenters( string startsWithQuery, bool bypassCache = false );

        IObservable<IList<string>> GetAssociateBusinessCenters( bool bypassCache = false );
    }
}
