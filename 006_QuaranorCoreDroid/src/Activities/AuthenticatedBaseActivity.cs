/*
 * Base for activities that need a signed-in session. During creation it asks the injected session
 * manager whether a session exists; if none does, it invalidates the session and replaces the task
 * with the subclass's login screen. The check is a subscription made in OnCreate and disposed in
 * OnDestroy.
 */
using Android.Content;
using Android.OS;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Quaranor.Core.Identity;

namespace Quaranor.Core.Droid.Activities
{
    public abstract class AuthenticatedBaseActivity : BaseActivity
    {
        protected abstract Intent LoginIntent { get; }

        protected ISessionManager SessionManager { get; private set; }

        private IDisposable _assertAuthenticatedSubscription;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SessionManager = InjectorHelper.Get<ISessionManager>();

            _assertAuthenticatedSubscription = AssertAuthenticated().Subscribe();
        }

        protected override void OnDestroy()
        {
            _assertAuthenticatedSubscription?.Dispose();
            _assertAuthenticatedSubscription = null;

            base.OnDestroy();
        }

        private IObservable<Unit> AssertAuthenticated()
        {
            return SessionManager.DoesSessionExist() ? Observable.Return(Unit.Default) : InvalidateSession();
        }

        /// <summary>
        /// The redirect runs once for each value the invalidation observable emits. If the
        /// observable completes without a value, the activity stays open.
        /// </summary>
        private IObservable<Unit> InvalidateSession() =>
            SessionManager
                .InvalidateSession()
                .Do(_ =>
                    {
                        var intent = LoginIntent;
                        // ClearTask with NewTask makes the login screen the only activity in a new
                        // task, so Back cannot return here.
                        intent.AddFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
                        StartActivity(intent);
                        Finish();
                    });
    }
}
