/*
 * Base for the HTTP services: it logs each Refit ApiException and, when the error is an
 * unauthorized response, invalidates the current session before either rethrowing the error or
 * substituting a fallback value.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using Refit;
using Splat;
using Quaranor.Core.Identity;

namespace Quaranor.Core.Services
{
    public abstract class BaseService : IEnableLogger
    {
        protected ISessionManager SessionManager { get; }

        protected BaseService(ISessionManager sessionManager = null)
        {
            SessionManager = sessionManager ?? InjectorHelper.Get<ISessionManager>();
        }

        /// <summary>
        /// Rethrows e after logging and any session invalidation, so callers still see the original
        /// failure.
        /// </summary>
        protected IObservable<T> HandleException<T>(ApiException e)
        {
            return MaybeInvalidateSession(e)
                .SelectMany(_ => Observable.Throw<T>(e));
        }

        /// <summary>
        /// Replaces the failure with returnVal, emitted once for each value the invalidation step
        /// yields.
        /// </summary>
        protected IObservable<T> HandleException<T>(ApiException e, T returnVal)
        {
            return MaybeInvalidateSession(e)
                .Select(_ => returnVal);
        }

        private IObservable<Unit> MaybeInvalidateSession(ApiException e)
        {
            this.Log().Error(e);
            return ServiceErrorHandler.IsUnauthorized(e)
                ? SessionManager.InvalidateSession()
                : Observable.Return(Unit.Default);
        }
    }
}
