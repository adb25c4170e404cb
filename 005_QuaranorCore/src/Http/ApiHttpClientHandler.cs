/*
 * A delegating HTTP handler that puts API headers on each outgoing request, using the
 * authenticated header set when the handler was built as authenticated and a token is available,
 * then adds correlation headers and reports the exchange to a request tracker. The tracker is
 * created before sending and completed with either the response details or the thrown exception.
 */
using System.Net.Http;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using AlviRel.Agent;
using Quaranor.Core.Identity;

namespace Quaranor.Core.Http
{
    /// <summary>
    /// Adds API headers, plus auth headers when authenticated, and AlviRel correlation headers.
    /// It then reports each request's outcome to AlviRel.
    /// </summary>
    public class ApiHttpClientHandler : DelegatingHandler
    {
        private readonly ISessionManager _sessionManager;
        private readonly Config _config;
        private readonly bool _authenticated;

        public ApiHttpClientHandler(
            ISessionManager sessionManager,
            Config config,
            bool authenticated,
            HttpMessageHandler innerHandler = null)
        : base(innerHandler ?? new HttpClientHandler())
        {
            // A null session manager or config falls back to the injector. A null inner handler
            // becomes a new HttpClientHandler, so this handler can end the pipeline on its own.
            _sessionManager = sessionManager ?? InjectorHelper.Get<ISessionManager>();
            _config = config ?? InjectorHelper.Get<Config>();
            _authenticated = authenticated;
        }

        protected override async Task<HttpResponseMessage> SendAsync(
            HttpRequestMessage request,
            CancellationToken cancellationToken)
        {
            // Only authenticated handlers ask for a token. Awaiting the observable yields the
            // session manager's value, which is null when no token is stored.
            var authToken = _authenticated ? await _sessionManager.GetAuthToken() : null;

            // Without a token, or unauthenticated, the plain API headers are still added, so the
            // request goes out unauthenticated rather than failing.
            foreach (var header in string.IsNullOrEmpty(authToken)
                ? _config.CreateApiHeaders()
                : _config.CreateAuthenticatedApiHeaders(authToken))
            {
                request.Headers.Add(header.Key, header.Value);
            }

            // Alvirel header injection
            var http = HTTPRequestTracker.Create(request.RequestUri);

            // One correlation header can carry several values, and each value is added under the
            // same key.
            foreach (var header in ServerCorrelationHeaders.Generate)
            {
                foreach (var value in header.Value)
                {
                    request.Headers.Add(header.Key, value);
                }
            }

            // Send request
            HttpResponseMessage response = null;

            try
            {
                // A failed send is still reported, with its exception attached, and then the
                // original exception is rethrown to the caller.
                response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
            }
            catch (System.Exception ex)
            {
                http.Exception = ex;
                http.ReportDone();
                throw;
            }

            if (response != null)
            {
                // The status code, reason phrase and response headers are recorded before the
                // tracker is marked done.
                http.ResponseCode = (int)response.StatusCode;
                http.StatusLine = response.ReasonPhrase;
                http.ResponseHeaderFields = response.Headers;
                http.ReportDone();

                return response;
            }

            return null;
        }
    }
}
