/*
 * Fetches the app's version record from the web host. The constructor fills any missing dependency
 * from InjectorHelper, builds a Refit client rooted at WWWUrlBase, and fixes the domain and
 * platform keys once, so every GetVersion call sends the same pair.
 */
using System;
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
    public class HttpAppVersionService : BaseService, IAppVersionService
    {
        private readonly IAppVersionApi _api;
        private readonly string _appVersionDomainKey;
        private readonly string _appVersionPlatform;

        public HttpAppVersionService(ISessionManager sessionManager = null, IHttpClientFactory httpClientFactory = null, IDevice device = null, Config config = null)
            : base(sessionManager)
        {
            if (httpClientFactory == null)
            {
                httpClientFactory = InjectorHelper.Get<IHttpClientFactory>();
            }
            if (device == null)
            {
                device = InjectorHelper.Get<IDevice>();
            }
            if (config == null)
            {
                config = InjectorHelper.Get<Config>();
            }

            // Uses GetHttpClient rather than GetAuthenticatedHttpClient; every other service here
            // asks for the authenticated client.
            var client = httpClientFactory.GetHttpClient();
            client.BaseAddress = new Uri(config.WWWUrlBase);
            _api = RestService.For<IAppVersionApi>(client, new RefitSettings { ContentSerializer = new NewtonsoftJsonContentSerializer() });

            const string ralvoviaKey = "ralvovia_hui";
            const string customerConnectKey = "customer_connect";
            // Any domain other than Ralvovia uses customer_connect, and any platform other than
            // Droid is sent as "ios".
            _appVersionDomainKey = config.Domain == ConfigDomain.Ralvovia ? ralvoviaKey : customerConnectKey;
            _appVersionPlatform = device.Platform == DevicePlatform.Android ? "droid" : "ios";
        }

        public IObservable<AppVersion> GetVersion()
        {
            // An ApiException is logged, may invalidate the session on an unauthorized response,
            // and is then rethrown; other errors pass through untouched.
            return _api.GetVersion(_appVersionDomainKey, _appVersionPlatform)
                .Catch<AppVersion, ApiException>(HandleException<AppVersion>);
        }
    }
}
