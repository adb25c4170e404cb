/*
 * Gets a list of URL strings, optionally bypassing the cache.
 */
using System;
using System.Collections.Generic;

namespace Quaranor.Core.Repositories
{
    public interface IPwpUrlRepository
    {
        IObservable<IList<string>> GetUrls( bool bypassCache = false );
    }
}
