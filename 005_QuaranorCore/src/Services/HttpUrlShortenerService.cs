/*
 * Shortens an arbitrary URL through the legacy short-URL endpoint, falling back to the original
 * URL when the request fails with an ApiException.
 */
using System;
using System.Net.Http;
using System.Reactive;
using System.Reactive.Linq;
using Refit;
using Quaranor.Core.Api;
using Quaranor.Core.Http;
using Quaranor.Core.Identity;

namespace Quaranor.Core.Services
{
    public class HttpUrlShortenerService : BaseService, IUrlShortenerService
    {
        private readonly IShortUrlApi _api;

        public HttpUrlShortenerService(ISessionManager sessionManager = null, IHttpClientFactory httpClientFactory = null, Config config = null)
            : base(sessionManager)
        {
            if (httpClientFactory == null)
            {
                httpClientFactory = InjectorHelper.Get<IHttpClientFactory>();
            }
            if (config == null)
            {
                config = InjectorHelper.Get<Config>();
            }

            var client = httpClientFactory.GetAuthenticatedHttpClient();
            client.BaseAddress = new Uri(config.ESBUrlBase);

            _api = RestService.For<IShortUrlApi>(client, new RefitSettings { ContentSerializer = new NewtonsoftJsonContentSerializer() });
        }

        public IObservable<string> GetShortenedUrl(string urlToShorten)
        {
            // Emits ShortenedUrl when present, otherwise the Url from the response message. On
            // ApiException the error is logged, the session may be invalidated, and urlToShorten
            // itself is emitted, e.g. a failed call for a product link returns that same link.
            return _api.CreateLegacyShortUrl(urlToShorten)
                .Select(shortUrl => shortUrl.Message.ShortenedUrl ?? shortUrl.Message.Url)
                .Catch((ApiException e) => HandleException(e, urlToShorten));
        }
    }
}
