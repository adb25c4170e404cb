/*
 * Holds the API version, session token, and creation and expiry times returned by authentication.
 */
using System;

namespace Quaranor.Core.Api.Session
{
    public struct SessionResponse
    {
        public string ApiVersion;
        public DateTimeOffset CreatedDate;
        public DateTimeOffset ExpireDate;
        public string Token;
    }
}
