/*
 * Supplies HttpClient instances, either plain or authenticated.
 */
using System.Net.Http;

namespace Quaranor.Core.Http
{
    public interface IHttpClientFactory
    {
        HttpClient GetHttpClient();

        HttpClient GetAuthenticatedHttpClient();
    }
}
