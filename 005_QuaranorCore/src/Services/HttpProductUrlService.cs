/*
 * Builds share links for a product, a product list or a product category. Each method reads the
 * current user, computes a long fallback URL from Config, asks the ESB for a short URL, records it
 * through SaveShortUrl, and emits the shortened URL; if any of those requests raises an
 * ApiException, the long URL is emitted instead.
 */
using System;
using System.Net.Http;
using System.Reactive;
using System.Reactive.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Refit;
using Quaranor.Core.Api;
using Quaranor.Core.Http;
using Quaranor.Core.Identity;
using Quaranor.Core.Models;

namespace Quaranor.Core.Services
{
    public class HttpProductUrlService : BaseService, IProductUrlService
    {
        private const string Shop = "shop";
        private readonly IShortUrlApi _api;
        private readonly Config _config;

        /// <summary>
        /// Static, so every instance reuses one settings object with camelCase property names.
        /// </summary>
        private static readonly JsonSerializerSettings s_camelCaseSettings = new JsonSerializerSettings
        {
            ContractResolver = new DefaultContractResolver
            {
                NamingStrategy = new CamelCaseNamingStrategy()
            }
        };

        public HttpProductUrlService(ISessionManager sessionManager = null, IHttpClientFactory httpClientFactory = null, Config config = null)
            : base(sessionManager)
        {
            if (httpClientFactory == null)
            {
                httpClientFactory = InjectorHelper.Get<IHttpClientFactory>();
            }
            _config = config ?? InjectorHelper.Get<Config>();

            var client = httpClientFactory.GetAuthenticatedHttpClient();
            client.BaseAddress = new Uri(_config.ESBUrlBase);

            var settings = new RefitSettings { ContentSerializer = new NewtonsoftJsonContentSerializer(s_camelCaseSettings) };
            _api = RestService.For<IShortUrlApi>(client, settings);
        }

        public IObservable<string> GetSingleProductShareUrl(string productQuaranorId)
        {
            // Null users are dropped; if nothing is left, DefaultIfEmpty makes the result a single
            // null instead of an empty sequence.
            return SessionManager.GetUser()
                .Where(user => user != null)
                .SelectMany(user =>
                {
                    // Computed before the request so the fallback is ready if either the request
                    // or the save fails.
                    var defaultLongUrl = _config.GetProductShareUrl(user, productQuaranorId);
                    // The Catch sits after SaveShortenedUrl, so a failure in either call yields
                    // defaultLongUrl; an unauthorized error also invalidates the session first.
                    return _api.GetShortUrlForProduct(productQuaranorId, user.Id, "mobile-cc-products", Shop)
                        .SelectMany(SaveShortenedUrl)
                        .Catch((ApiException e) => HandleException(e, defaultLongUrl));
                })
                .DefaultIfEmpty(null);
        }

        public IObservable<string> GetProductListShareUrl(long shareListId)
        {
            return SessionManager.GetUser()
                .Where(user => user != null)
                .SelectMany(user =>
                {
                    var defaultLongUrl = _config.GetProductListUrl(user, shareListId);
                    // Unlike the product and category requests, this one does not send the user
                    // id.
                    return _api.GetShortUrlForProductShareList(shareListId, "mobile-cc-products", Shop)
                        .SelectMany(SaveShortenedUrl)
                        .Catch((ApiException e) => HandleException(e, defaultLongUrl));
                })
                .DefaultIfEmpty(null);
        }

        public IObservable<string> GetProductCategoryShareUrl(long categoryId)
        {
            return SessionManager.GetUser()
                .Where(user => user != null)
                .SelectMany(user =>
                {
                    var defaultLongUrl = _config.GetProductCategoryUrl(user, categoryId);
                    return _api.GetShortUrlForProductCategory(categoryId, user.Id, "mobile-cc-products", Shop)
                        .SelectMany(SaveShortenedUrl)
                        .Catch((ApiException e) => HandleException(e, defaultLongUrl));
                })
                .DefaultIfEmpty(null);
        }

        /// <summary>
        /// Waits for the save call, ignores its response, and emits ShortenedUrl, or Url when
        /// ShortenedUrl is null; e.g. a Message with no ShortenedUrl emits its plain Url.
        /// </summary>
        private IObservable<string> SaveShortenedUrl(ShortUrl shortUrl)
        {
            return _api.SaveShortUrl(shortUrl.Message)
                .Select(_ => shortUrl.Message.ShortenedUrl ?? shortUrl.Message.Url);
        }
    }
}
