/*
 * Refit POST that authenticates a user, with the username in the path and the password sent
 * URL-form-encoded.
 */
using System;
using System.Net.Http;
using Refit;
using Quaranor.Core.Api.Session;

namespace Quaranor.Core.Api
{
    public interface ISessionApi
    {
        [Post( "/core/mvc/auth/{username}" )]
        IObservable<SessionResponse> Authenticate( [AliasAs( "username" )] string username, [Body( BodySerializationMethod.UrlEncoded )] SessionPassword password );
    }
}
