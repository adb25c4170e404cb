/*
 * Refit GET for the current customer; a given secureToken goes in the SecureToken header.
 */
using System;
using System.Net.Http;
using Refit;
using Quaranor.Core.Models;

namespace Quaranor.Core.Api
{
    public interface IUserApi
    {
        [Get( "/core/mvc/customer" )]
        IObservable<User> GetUser( [Header( "SecureToken" )] string secureToken = null );
    }
}
