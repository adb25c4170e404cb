using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Splat;

namespace Quaranor.Core.Droid
{
    /// <summary>
    /// Application base: keeps the running instance, times the screens' lifecycle steps on one
    /// clock, and receives the activity lifecycle callbacks (which do nothing unless overridden).
    /// </summary>
    public class BaseApplication : Application, Application.IActivityLifecycleCallbacks, IEnableLogger
    {
        protected BaseApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
            Current = this;
        }

        public static BaseApplication Current { get; private set; }

        /// <summary>
        /// Milliseconds on the monotonic clock, so a difference of two readings is a duration.
        /// </summary>
        public static long Now() => Android.OS.SystemClock.ElapsedRealtime();

        /// <summary>
        /// Logs how long after start (a Now reading) the instance reached the step, e.g.
        /// "MainActivity OnResume: 120 ms".
        /// </summary>
        public void LogTime(IFullLogger log, object instance, long start, string message) => log.Debug($"{instance.GetType().Name} {message}: {Now() - start} ms");

        public virtual void OnActivityCreated(Activity activity, Bundle savedInstanceState) { }
        public virtual void OnActivityStarted(Activity activity) { }
        public virtual void OnActivityResumed(Activity activity) { }
        public virtual void OnActivityPaused(Activity activity) { }
        public virtual void OnActivityStopped(Activity activity) { }
        public virtual void OnActivitySaveInstanceState(Activity activity, Bundle outState) { }
        public virtual void OnActivityDestroyed(Activity activity) { }
    }
}
