/*
 * Preference-screen fragment base that logs each lifecycle step through the host BaseActivity's
 * timer and records whether it was created fresh. On the way into a state it logs after the base
 * call; on the way out it logs before it. The generic class adds a ReactiveUI view model.
 */
using Android.OS;
using ReactiveUI.AndroidX;
using Quaranor.Core.Droid.Activities;
using Android.Runtime;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive;
using Quaranor.Core.Droid.Utils;

namespace Quaranor.Core.Droid.Fragments
{
    public class BasePreferenceFragment : ReactivePreferenceFragment
    {
        protected bool IsFreshStart { get; private set; }

        /// <summary>
        /// Null when the host is not a BaseActivity or the fragment is detached.
        /// </summary>
        public BaseActivity BaseActivity => Activity as BaseActivity;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            LogTime(nameof(OnCreate));

            IsFreshStart = savedInstanceState == null;
        }

        /// <summary>
        /// Left empty, so no preferences are added unless a subclass overrides this.
        /// </summary>
        public override void OnCreatePreferences(Bundle savedInstanceState, string rootKey)
        {
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            LogTime(nameof(OnActivityCreated));
        }

        public override void OnStart()
        {
            base.OnStart();
            LogTime(nameof(OnStart));
        }

        public override void OnResume()
        {
            base.OnResume();
            LogTime(nameof(OnResume));
        }

        public override void OnPause()
        {
            LogTime(nameof(OnPause));

            base.OnPause();
        }

        public override void OnStop()
        {
            LogTime(nameof(OnStop));

            base.OnStop();
        }

        public override void OnDestroy()
        {
            LogTime(nameof(OnDestroy));

            base.OnDestroy();
        }

        /// <summary>
        /// When BaseActivity is null, logging is skipped silently.
        /// </summary>
        public void LogTime(string message) => BaseActivity?.LogTime(this, message);
    }

    public class BasePreferenceFragment<TViewModel> : BasePreferenceFragment, IViewFor<TViewModel> where TViewModel : class
    {
        protected BasePreferenceFragment()
        {
        }

        [Reactive] public TViewModel ViewModel { get; set; }

        /// <summary>
        /// Setting through the non-generic interface throws InvalidCastException for an object of
        /// another type.
        /// </summary>
        object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (TViewModel) value; }
    }
}
