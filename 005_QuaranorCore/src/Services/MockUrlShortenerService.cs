/*
 * Returns the given URL unchanged as a single value and completes, shortening nothing.
 */
using System;
using System.Reactive.Linq;

namespace Quaranor.Core.Services
{
    public class MockUrlShortenerService : IUrlShortenerService
    {
        public IObservable<string> GetShortenedUrl(string urlToShorten)
        {
            return Observable.Return(urlToShorten);
        }
    }
}
