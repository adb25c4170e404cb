/*
 * Predicates telling whether a Refit ApiException carries status 403 Forbidden or 401
 * Unauthorized.
 */
using Refit;
using System.Net;

namespace Quaranor.Core.Services
{
    public static class ServiceErrorHandler
    {
        public static bool IsForbidden(ApiException e)
        {
            return e.StatusCode == HttpStatusCode.Forbidden;
        }

        public static bool IsUnauthorized(ApiException e)
        {
            return e.StatusCode == HttpStatusCode.Unauthorized;
        }
    }
}
