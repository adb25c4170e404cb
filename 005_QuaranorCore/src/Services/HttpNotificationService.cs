/*
 * Reads notifications and marks them as read through an authenticated Refit client rooted at
 * ESBUrlBase. Both calls share BaseService's error path: an ApiException is logged, may invalidate
 * the session, and is rethrown to the subscriber.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Refit;
using Quaranor.Core.Api;
using Quaranor.Core.Api.Notifications;
using Quaranor.Core.Http;
using Quaranor.Core.Identity;
using Quaranor.Core.Models.Notifications;

namespace Quaranor.Core.Services
{
    public class HttpNotificationService : BaseService, INotificationService
    {
        private readonly INotificationApi _api;

        public HttpNotificationService(ISessionManager sessionManager = null, IHttpClientFactory httpClientFactory = null, Config config = null)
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
            // CollectionFormat.Multi sends a collection query parameter as repeated keys, e.g.
            // ids=[1,2] becomes ids=1&ids=2; the camelCase resolver makes Json.NET map PascalCase
            // properties to camelCase names in both directions.
            var settings = new RefitSettings
            {
                CollectionFormat = CollectionFormat.Multi,
                ContentSerializer = new NewtonsoftJsonContentSerializer(
                    new JsonSerializerSettings
                    {
                        ContractResolver = new DefaultContractResolver
                        {
                            NamingStrategy = new CamelCaseNamingStrategy()
                        }
                    })
            };
            _api = RestService.For<INotificationApi>(client, settings);
        }

        public IObservable<IList<Notification>> GetNotifications(NotificationQuery query)
        {
            // The query object is handed to Refit unchanged; failures take the rethrowing path.
            return _api.GetNotifications(query)
                .Catch<IList<Notification>, ApiException>(HandleException<IList<Notification>>);
        }

        public IObservable<IList<Notification>> MarkNotificationsAsRead(NotificationUpdateInput input)
        {
            // make sure app and locale have default values
            var app = string.IsNullOrEmpty(input.App) ? "quaranor-app" : input.App;
            // An empty string counts as missing just like null. Worked case: App null and Locale
            // "fr_FR" send "quaranor-app" and "fr_FR"; Body is forwarded as given and the input
            // object itself is not modified.
            var locale = string.IsNullOrEmpty(input.Locale) ? "en_US" : input.Locale;

            return _api.MarkNotificationsAsRead(app, locale, input.Body)
                .Catch<IList<Notification>, ApiException>(HandleException<IList<Notification>>);
        }
    }
}
