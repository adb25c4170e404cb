/*
 * Manages the signed-in session. It saves and invalidates the session, and exposes its user, auth
 * token and per-user secure cache. It also publishes observables when session creation or
 * invalidation begins and ends. WhenSessionCreationEnds carries the new Session, while the other
 * three signals carry only Unit.
 */
using System;
using System.Reactive;
using Akavache;
using Quaranor.Core.Models;

namespace Quaranor.Core.Identity
{
    public interface ISessionManager
    {
        IObservable<Unit> WhenSessionCreationBegins { get; }

        IObservable<Session> WhenSessionCreationEnds { get; }

        IObservable<Unit> WhenSessionInvalidationBegins { get; }

        IObservable<Unit> WhenSessionInvalidationEnds { get; }

        string UserId { get; }

        long FeedbackBannerViewTime { get; }

        IObservable<Unit> SaveSession( Session session );

        IObservable<bool> IsUserExpired();

        IObservable<Unit> InvalidateSession();

        IObservable<string> GetAuthToken();

        IObservable<User> GetUser();

        IObservable<Unit> SaveUser( User user );

        IObservable<ISecureBlobCache> GetUserCache();

        bool DoesSessionExist();

        IObservable<Unit> WaitForSession();

        void SetFeedbackBannerTime( long timestamp );
    }
}
