/*
 * Authenticates by password or by token and returns a Session. An optional User predicate can be
 * passed to either call.
 */
using System;
using System.Reactive.Linq;
using Quaranor.Core.Models;

namespace Quaranor.Core.Services
{
    public interface ISessionService
    {
        IObservable<Session> Authenticate( string username, string password, Func<User,bool> userFilter = null );

        IObservable<Session> AuthenticateWithToken( string username, string token, Func<User, bool> userFilter = null );
    }
}
