/*
 * Base for support fragments. It logs lifecycle steps through the host BaseActivity and keeps a
 * message subscriber registered only between OnResume and OnPause. On destruction it disposes the
 * subscriptions collected in OnDestroyDisposable. Inflate builds the view, records the optional
 * loading bar that ShowOrHideLoadingView fades, and can wrap the layout in a SlidingFrameLayout.
 * Keyboard and options-menu calls go to the host activity.
 */
using System.Reactive.Disposables;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Quaranor.Core.CoreExtensions;
using Quaranor.Core.Droid.Activities;
using Quaranor.Core.Droid.Utils;
using Quaranor.Core.Identity;
using Java.Lang;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;
using Android.Views.InputMethods;
using Quaranor.Core.Droid.Widget;
using Xamarin.Essentials;
using ReactiveUI.AndroidX;

namespace Quaranor.Core.Droid.Fragments
{
    public class BaseSupportFragment<TViewModel> : BaseSupportFragment, IViewFor<TViewModel> where TViewModel : class
    {
        protected BaseSupportFragment()
        {
        }

        /// <summary>
        /// The Reactive attribute raises property-change notifications on assignment, so bindings
        /// see a new view model.
        /// </summary>
        [Reactive] public TViewModel ViewModel { get; set; }

        object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (TViewModel) value; }
    }

    public class BaseSupportFragment : ReactiveFragment
    {
        /// <summary>
        /// Replaced on every Inflate call, so it refers to the loading bar of the most recently
        /// inflated layout. It is null if Inflate was not used or the layout lacks the bar.
        /// </summary>
        View _loadingView;
        /// <summary>
        /// True while a fade-out runs. It blocks repeated hides and tells a show to cancel the
        /// fade.
        /// </summary>
        bool _isLoadingViewAnimating;

        protected MessageSubscriber Messenger { get; private set; }

        protected bool IsFreshStart { get; private set; }

        public BaseActivity BaseActivity => Activity as BaseActivity;

        /// <summary>
        /// Disposed once in OnDestroy. As with any disposed CompositeDisposable, anything added
        /// afterwards is disposed immediately.
        /// </summary>
        protected CompositeDisposable OnDestroyDisposable { get; } = new CompositeDisposable();

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            LogTime(nameof(OnCreate));

            IsFreshStart = savedInstanceState == null;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            LogTime(nameof(OnActivityCreated));

            // The subscriber is created here because its proxy needs Activity. OnResume's Register
            // depends on it already existing.
            Messenger = InjectorHelper.Get<MessageSubscriber>();
            Messenger.Proxy = new ActivityMessageProxy(Activity);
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

            Messenger.Register();
        }

        public override void OnPause()
        {
            LogTime(nameof(OnPause));

            Messenger.UnRegister();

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

            // Subscriptions are disposed before the messenger, and both before base.OnDestroy.
            OnDestroyDisposable?.Dispose();
            Messenger?.Dispose();

            base.OnDestroy();
        }

        /// <summary>
        /// Does nothing when the fragment is detached. Otherwise it causes OnPrepareOptionsMenu,
        /// and so SetupMenu, to run again.
        /// </summary>
        protected virtual void InvalidateOptionsMenu() => Activity?.InvalidateOptionsMenu();

        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);

            // Runs on every menu preparation, after the base has prepared the menu.
            SetupMenu(menu);
        }

        protected virtual void SetupMenu(IMenu menu)
        {
        }

        protected View Inflate(LayoutInflater inflater, int layoutResId, ViewGroup container, bool wrap = false)
        {
            // The container only supplies layout params. The view is not attached, because the
            // fragment manager attaches whatever OnCreateView returns.
            View inflated = inflater.Inflate(layoutResId, container, false);
            _loadingView = inflated.FindViewById(Resource.Id.loading_bar_view);

            if (wrap)
            {
                // With wrap, the caller gets the full-size wrapper whose only child is the
                // inflated layout, not the layout itself.
                var wrapper = new SlidingFrameLayout(Activity) {LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)};
                wrapper.AddView(inflated);
                return wrapper;
            }
            else
            {
                return inflated;
            }
        }

        protected void ShowKeyboardImplicit(View view) => BaseActivity?.ShowKeyboardImplicit(view);

        protected void HideKeyboard() => BaseActivity?.HideKeyboard();

        public virtual void ShowOrHideLoadingView(bool isVisible)
        {
            if (_loadingView == null)
            {
                // Unlike the activity version, a missing bar is logged and ignored instead of
                // throwing.
                LogHost.Log(this).Error("You must include horizontal_progress_bar.xml in your layout.");
                return;
            }

            if (isVisible && (_loadingView.Alpha != 1f || _isLoadingViewAnimating))
            {
                _loadingView.ClearAnimation();
                // ClearAnimation leaves a property animation running, so it is cancelled here.
                _loadingView.Animate().Cancel();
                _isLoadingViewAnimating = false;
                _loadingView.Visibility = ViewStates.Visible;
                _loadingView.Alpha = 1f;
            }
            else if (!isVisible && _loadingView.Alpha > 0 && !_isLoadingViewAnimating)
            {
                _loadingView.ClearAnimation();
                // A hide starts only when the bar is partly visible and no fade is running. Calls
                // during the 300 ms fade do nothing.
                _isLoadingViewAnimating = true;

                var animator = _loadingView.Animate();
                animator.Alpha(0f);
                animator.SetDuration(300);
                animator.WithEndAction(new Runnable(() =>
                {
                    // A finished fade leaves alpha at 0, so the next show enters the first branch
                    // and restores full opacity.
                    _loadingView.Visibility = ViewStates.Gone;
                    // Reset on completion, or by a show that cancels the fade.
                    _isLoadingViewAnimating = false;
                }));

                animator.Start();
            }
        }

        /// <summary>
        /// Skipped silently when the host is not a BaseActivity.
        /// </summary>
        protected void LogTime(string message) => BaseActivity?.LogTime(this, message);
    }
}
