/*
 * Builds HttpClient instances whose handler is an ApiHttpClientHandler sharing this factory's
 * session manager and config. One method gives an unauthenticated client and the other gives a
 * client that adds the session's auth token.
 */
using System.Net.Http;
using Quaranor.Core.Identity;

namespace Quaranor.Core.Http
{
    public class HttpClientFactory : IHttpClientFactory
    {
        private readonly ISessionManager _sessionManager;
        private readonly Config _config;

        public HttpClientFactory(
            ISessionManager sessionManager = null,
            Config config = null)
        {
            _sessionManager = sessionManager ?? InjectorHelper.Get<ISessionManager>();
            _config = config ?? InjectorHelper.Get<Config>();
        }

        public HttpClient GetHttpClient()
        {
            // Each call creates a new client with its own handler instance.
            return new HttpClient(new ApiHttpClientHandler(_sessionManager, _config, false));
        }

        public HttpClient GetAuthenticatedHttpClient()
        {
            return new HttpClient(new ApiHttpClientHandler(_sessionManager, _config, true));
        }
    }
}
