/*
 * Builds the app's startup sequence and exception handler. The constructor resolves a session
 * manager, a user service and a tracker, using Get for any that are not passed. It wires
 * Initialize to load the current user, hand that user to the tracker, then refresh the user.
 * HandleException logs each error, sends it to the tracker and returns one Unit so callers can
 * carry on.
 */
using System;
using Splat;
using System.Reactive.Linq;
using System.Reactive;
using Quaranor.Core.Identity;
using Quaranor.Core.Services;
using static Quaranor.Core.InjectorHelper;
using Quaranor.Core.Analytics;
using Quaranor.Core.Extensions.IObservableExtensions;
using Quaranor.Core.Extensions.ReactiveExtensions;
using Quaranor.Localization;

namespace ZenreVik.Core
{
    public class RalvoviaApp : IRalvoviaApp, IEnableLogger
    {
        public const string AlviRelKey = "YOUR_ALVIREL_APP_KEY";

        public IObservable<Unit> Initialize { get; }

        private readonly ITracker _tracker;

        public RalvoviaApp(ISessionManager sessionManager = null, IUserService userService = null, ITracker tracker = null)
        {
            _tracker = tracker ?? Get<ITracker>();

            Initialize = Init
            (
                sessionManager ?? Get<ISessionManager>(),
                userService ?? Get<IUserService>(),
                _tracker
            );
        }

        public IObservable<Unit> HandleException(Exception exception)
        {
            this.Log().Error(exception);
            _tracker.TrackException(exception);
            return Observable.Return(Unit.Default);
        }

        private static IObservable<Unit> Init(ISessionManager sessionManager, IUserService userService, ITracker tracker)
        {
            // PublishLast shares one run of this chain among subscribers and yields only its final
            // value. That value comes from RefreshUser, not from GetUser.
            return sessionManager
                .GetUser()
                .Do(tracker.SetUserProperties)
                .SelectMany(_ => userService.RefreshUser())
                .PublishLast()
                .PermaRef();
        }
    }
}
