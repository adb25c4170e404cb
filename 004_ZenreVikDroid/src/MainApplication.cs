/*
 * Android application object that sets up the process on creation: it hooks global exception
 * handlers, starts the Akavache SQLite cache, registers lifecycle callbacks, then runs the
 * dependency injection registrations. Services come from InjectorHelper and are resolved only
 * after injection has run. Once set up, it listens for the end of a session invalidation and sends
 * the user back to login. Unhandled exceptions from the app domain and from unobserved tasks are
 * wrapped, logged and sent to the tracker.
 */
using System;
using System.Globalization;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Akavache.Sqlite3;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using ZenreVik.Core;
using ZenreVik.Droid.Activities;
using Java.Util;
using ReactiveUI;
using Splat;
using SQLitePCL;
using Quaranor.Core;
using Quaranor.Core.Analytics;
using Quaranor.Core.Droid;
using Quaranor.Core.Identity;

namespace ZenreVik.Droid
{
    [Application(Theme = "@style/AppTheme", Label = "@string/mobile.app.name.ralvovia.reporting", Icon = "@mipmap/ic_launcher")]
    public class MainApplication : BaseApplication
    {
        ISessionManager _sessionManager;
        /// <summary>
        /// Resolved on first access and then cached, so it must not be read before the Inject calls
        /// in OnCreate have run.
        /// </summary>
        ISessionManager SessionManager
        {
            get { return _sessionManager ?? (_sessionManager = InjectorHelper.Get<ISessionManager>()); }
        }

        ITracker _tracker;
        ITracker Tracker
        {
            get { return _tracker ?? (_tracker = InjectorHelper.Get<ITracker>()); }
        }

        public MainApplication(IntPtr handle, JniHandleOwnership transer) : base(handle, transer)
        {
        }

        Handler _handler;

        public override void OnCreate()
        {
            base.OnCreate();

            _handler = new Handler();

            AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;
            TaskScheduler.UnobservedTaskException += TaskSchedulerOnUnobservedTaskException;

            // Batteries_V2.Init is passed so the SQLite native provider is set up as part of the
            // cache startup.
            Akavache.Sqlite3.Registrations.Start("ZenreVik", Batteries_V2.Init);

            RegisterActivityLifecycleCallbacks(this);

            // These registrations must run before any InjectorHelper.Get call, including the lazy
            // properties and the IRalvoviaApp lookup below.
            Quaranor.Core.Injector.Inject("ZenreVik", "ZenreVikLegacy");
            Quaranor.Core.Droid.Injector.Inject(this);
            ZenreVik.Core.Injector.Inject();
            ZenreVik.Droid.Injector.Inject();

            InjectorHelper.Get<IRalvoviaApp>().Initialize.Subscribe(_ =>
            {
                this.Log().Debug("IRalvoviaApp finished initializing");
            });

            InitThaiCalendarCrashFix();
            ObserveChanges();
        }

        public override void OnTerminate()
        {
            base.OnTerminate();
            UnregisterActivityLifecycleCallbacks(this);
        }

        void ObserveChanges()
        {
            // Each time invalidation ends, login is started with history cleared, carrying a
            // MainActivity intent to continue to.
            this.WhenAnyObservable(x => x.SessionManager.WhenSessionInvalidationEnds)
                .Subscribe(_ =>
                {
                    var intent = MainActivity.CreateIntent(this);
                    StartActivity(LoginActivity.CreateIntentClearingHistory(this, intent));
                });
        }

        static void InitThaiCalendarCrashFix()
        {
            var defaultLocale = Locale.Default.ToString();
            // The calendar is built only for the exact locale string th_TH, and the instance is
            // thrown away.
            if (defaultLocale == "th_TH")
            {
                var test = new ThaiBuddhistCalendar();
            }
        }

        void TaskSchedulerOnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs unobservedTaskExceptionEventArgs)
        {
            var exception = new Exception(nameof(TaskSchedulerOnUnobservedTaskException), unobservedTaskExceptionEventArgs.Exception);
            LogUnhandledException(exception);
        }

        void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs unhandledExceptionEventArgs)
        {
            // If ExceptionObject is not an Exception, the cast gives null and the wrapper has no
            // inner exception.
            var exception = new Exception(nameof(CurrentDomainOnUnhandledException), unhandledExceptionEventArgs.ExceptionObject as Exception);
            LogUnhandledException(exception);
        }

        void LogUnhandledException(Exception exception)
        {
            this.Log().Debug(exception);
            // Every wrapped exception is reported at INFO severity, whichever handler caught it.
            Tracker.TrackException(exception, AlviRel.Agent.ErrorSeverityLevel.INFO);
        }
    }
}
