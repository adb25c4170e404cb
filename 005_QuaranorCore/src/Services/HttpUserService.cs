/*
 * Loads the signed-in user's profile from the authentication host and refreshes the stored copy
 * when it has expired. GetUser uses BaseService's rethrowing error path; RefreshUser builds on it,
 * asks SessionManager for the expiry flag and token, and saves a fetched user back through
 * SessionManager.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using Newtonsoft.Json;
using Refit;
using Quaranor.Core.Api;
using Quaranor.Core.Http;
using Quaranor.Core.Identity;
using Quaranor.Core.JsonConverters;
using Quaranor.Core.Models;

namespace Quaranor.Core.Services
{
    public class HttpUserService : BaseService, IUserService
    {
        private readonly IUserApi _api;

        public HttpUserService(ISessionManager sessionManager = null, IHttpClientFactory httpClientFactory = null, Config config = null)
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
            client.BaseAddress = new Uri(config.AuthenticationUrlBase);

            // custom deserializer converter because server side user object is stringified json
            var serializerSettings = new JsonSerializerSettings
            {
                Converters = new List<JsonConverter>
                {
                    new UserJsonConverter()
                }
            };

            var settings = new RefitSettings { ContentSerializer = new NewtonsoftJsonContentSerializer(serializerSettings) };
            _api = RestService.For<IUserApi>(client, settings);
        }

        /// <summary>
        /// Errors are rethrown after logging, unlike RefreshUser, which absorbs them.
        /// </summary>
        public IObservable<User> GetUser()
        {
            return _api.GetUser()
                .Catch((ApiException e) => HandleException<User>(e));
        }

        /**
         * Refreshes user data if it has expired.
         */
        public IObservable<Unit> RefreshUser()
        {
            // Zip pairs the first value of each observable, so both must emit before anything
            // happens; the tuple names below unpack that pair.
            var userExpired = SessionManager.IsUserExpired();
            var authToken = SessionManager.GetAuthToken();
            return userExpired
                .Zip(authToken, (isUserExpired, token) => (isUserExpired, authToken: token))
                .SelectMany(isUserExpiredAndAuthToken =>
                {
                    var isUserExpired = isUserExpiredAndAuthToken.isUserExpired;
                    var authToken2 = isUserExpiredAndAuthToken.authToken;
                    // Not expired, or no token to call with: finish with a single Unit and make no
                    // request. Otherwise GetUser runs; an ApiException, already logged there,
                    // becomes a null user so the refresh still completes with Unit, and only a
                    // non-null user is saved.
                    if (!isUserExpired || string.IsNullOrEmpty(authToken2))
                    {
                        return Observable.Return(Unit.Default);
                    }

                    // don't handle exceptions, just treat this as if it succeeded
                    return GetUser()
                        .Catch((ApiException ex) => Observable.Return<User>(null))
                        .SelectMany(user => user != null ? SessionManager.SaveUser(user) : Observable.Return(Unit.Default));
                });
        }
    }
}
