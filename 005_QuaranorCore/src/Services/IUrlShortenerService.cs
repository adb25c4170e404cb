/*
 * Turns a URL into a shortened one, delivered as an observable.
 */
using System;
using System.Net.Http;

namespace Quaranor.Core.Services
{
    public interface IUrlShortenerService
    {
        IObservable<string> GetShortenedUrl( string urlToShorten );
    }
}
