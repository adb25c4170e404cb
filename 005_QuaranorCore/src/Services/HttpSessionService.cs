/*
 * Signs users in against the authentication host and builds Session objects. Two Refit interfaces
 * share one authenticated HttpClient: the session API with default Json.NET settings, and the user
 * API with UserJsonConverter. Any ApiException from either step becomes a status Session rather
 * than an error, so subscribers only see failures of other exception types.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using Refit;
using Newtonsoft.Json;
using Quaranor.Core.Api;
using Quaranor.Core.Api.Session;
using Quaranor.Core.Http;
using Quaranor.Core.JsonConverters;
using Quaranor.Core.Models;
using Splat;

namespace Quaranor.Core.Services
{
    public class HttpSessionService : ISessionService, IEnableLogger
    {
        private readonly ISessionApi _sessionApi;
        private readonly IUserApi _userApi;

        public HttpSessionService(IHttpClientFactory httpClientFactory = null, Config config = null)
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

            // Session calls use Json.NET with default settings; only the user calls need
            // UserJsonConverter.
            _sessionApi = RestService.For<ISessionApi>(client, new RefitSettings { ContentSerializer = new NewtonsoftJsonContentSerializer() });
            // custom deserializer converter because server side user object is stringified json
            var serializerSettings = new JsonSerializerSettings
            {
                Converters = new List<JsonConverter>
                {
                    new UserJsonConverter()
                }
            };
            var settings = new RefitSettings { ContentSerializer = new NewtonsoftJsonContentSerializer(serializerSettings) };
            _userApi = RestService.For<IUserApi>(client, settings);
        }

        public IObservable<Session> Authenticate(string username, string password, Func<User, bool> userFilter = null)
        {
            // The password is wrapped in SessionPassword for the request; an empty or null token
            // skips the user fetch and yields CouldNotAuthenticateAtThisTime.
            return _sessionApi.Authenticate(username, new SessionPassword(password))
                .SelectMany(auth =>
                {
                    if (string.IsNullOrEmpty(auth.Token))
                        return Observable.Return(Session.CouldNotAuthenticateAtThisTime);

                    // The new Session keeps username, password, token, fetched user and userFilter
                    // together.
                    return _userApi.GetUser(auth.Token)
                        .Select(user => new Session(username, password, auth.Token, user, userFilter));
                })
                .Catch((ApiException e) => HandleApiException(e));
        }

        public IObservable<Session> AuthenticateWithToken(string username, string token, Func<User, bool> userFilter = null)
        {
            // No password is known here, so the Session gets null for it; the token is used
            // directly to load the user.
            return _userApi.GetUser(token)
                .Select(user => new Session(username, null, token, user, userFilter))
                .Catch((ApiException e) => HandleApiException(e));
        }

        /// <summary>
        /// This class does not extend BaseService, so no session is invalidated here: unauthorized
        /// or forbidden responses become InvalidUserNameOrPassword, any other ApiException becomes
        /// CouldNotAuthenticateAtThisTime.
        /// </summary>
        private static IObservable<Session> HandleApiException(ApiException e)
        {
            var status = ServiceErrorHandler.IsUnauthorized(e) || ServiceErrorHandler.IsForbidden(e)
                ? Session.InvalidUserNameOrPassword
                : Session.CouldNotAuthenticateAtThisTime;
            return Observable.Return(status);
        }
    }
}
