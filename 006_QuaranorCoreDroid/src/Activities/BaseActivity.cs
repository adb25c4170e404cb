/*
 * Base for the app's activities. In OnCreate it initialises Xamarin.Essentials and gets its own
 * message subscriber, whose deliveries run on this activity's UI thread. It then sets the layout
 * the subclass names, finds the optional loading bar, adds an optional branding background, adopts
 * a toolbar if there is one and starts an app-upgrade check. The subscriber is registered only
 * between OnResume and OnPause; it, the upgrade subscription and the branding view are released in
 * OnDestroy. The generic class adds a ReactiveUI view model.
 */
using System;
using System.Reactive.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Java.Lang;
using ReactiveUI;
using ReactiveUI.AndroidX;
using Splat;
using Quaranor.Core.App;
using Quaranor.Core.Droid.Widget;
using Xamarin.Essentials;
using Plugin.Permissions;
using Task = System.Threading.Tasks.Task;
using Quaranor.Localization;
using Android.Preferences;
using Android.Util;
using System.Reactive;
using System.Reactive.Disposables;
using TinyMessenger;
using Quaranor.Core.Identity;
using Quaranor.Core.Droid.Utils;
using ReactiveUI.Fody.Helpers;
using System.Reactive.Subjects;

namespace Quaranor.Core.Droid.Activities
{
    /// <summary>
    /// Subclasses must supply GetLayoutResource and AppUpgradeIntentCreator.
    /// </summary>
    public abstract class BaseActivity : ReactiveAppCompatActivity
    {
        /// <summary>
        /// None adds no view. Full adds the branding layout behind the content at full opacity.
        /// Faded adds it at alpha 0.2.
        /// </summary>
        public enum Branding
        {
            None,
            Full,
            Faded
        }

        /// <summary>
        /// Looked up by the id loading_bar_view after the layout is set. It is null when the layout
        /// lacks that view, and then ShowOrHideLoadingView throws.
        /// </summary>
        private View _loadingView;
        /// <summary>
        /// True while a fade-out runs. It makes repeated hides no-ops and tells a show to cancel
        /// the fade.
        /// </summary>
        private bool _isLoadingViewAnimating;
        /// <summary>
        /// Null when ShouldCheckForUpdates is false, which the null-conditional dispose in
        /// OnDestroy allows for.
        /// </summary>
        private IDisposable _upgradeCheck;

        /// <summary>
        /// Runs once, before the type is first used, so every activity starts with portrait as the
        /// default orientation and with AppCompat vector drawables enabled from resources.
        /// </summary>
        static BaseActivity()
        {
            DEFAULT_ORIENTATION = ScreenOrientation.Portrait;
            AppCompatDelegate.CompatVectorFromResourcesEnabled = true;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Must run before any Xamarin.Essentials call that needs the current activity.
            Platform.Init(this, savedInstanceState);

            // The resolved instance is discarded; the call is made only for the effect of
            // resolving it before the layout is inflated.
            InjectorHelper.Get<ILocalizer>();
            LogTime("OnCreate");
            // The proxy must be set before OnResume registers the subscriber, so that each
            // delivery goes to this activity's UI thread.
            Messenger = InjectorHelper.Get<MessageSubscriber>();
            Messenger.Proxy = new ActivityMessageProxy(this);

            // Every FindViewById below depends on this layout being set first.
            SetContentView(GetLayoutResource());

            _loadingView = FindViewById(Resource.Id.loading_bar_view);

            // GetBrandingType is virtual and runs inside base OnCreate. An override must not
            // depend on state that the subclass sets later in its own OnCreate.
            AttachBrandingView();

            Toolbar toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            if (toolbar != null)
            {
                SetSupportActionBar(toolbar);
            }

            // A null bundle means the activity was created from scratch, not restored after a
            // configuration change or process death.
            IsFreshStart = savedInstanceState == null;

            // The check runs on every creation, including recreation after rotation.
            CheckForUpdates();
        }

        protected override void OnStart()
        {
            base.OnStart();

            LogTime("OnStart");
        }

        protected override void OnResume()
        {
            // Registering before base.OnResume, and unregistering before base.OnPause, keeps
            // deliveries inside the resumed window.
            Messenger.Register();
            base.OnResume();

            LogTime("OnResume");
        }

        protected override void OnPause()
        {
            LogTime("OnPause");
            Messenger.UnRegister();

            base.OnPause();
        }

        protected override void OnStop()
        {
            LogTime("OnStop");

            base.OnStop();
        }

        protected override void OnDestroy()
        {
            LogTime("OnDestroy");

            Messenger.Dispose();
            // A status that arrives after this no longer starts the upgrade screen from here.
            _upgradeCheck?.Dispose();

            // The branding view is found by branding_image. The null-conditional covers activities
            // whose branding type is None.
            BrandingView brandingView = FindViewById<BrandingView>(Resource.Id.branding_image);
            brandingView?.Dispose();

            base.OnDestroy();
        }

        public override void OnBackPressed()
        {
            // PopBackStackImmediate returns true when it popped a fragment transaction. Only an
            // empty fragment back stack falls through to the default back behaviour.
            if (!SupportFragmentManager.PopBackStackImmediate())
            {
                base.OnBackPressed();
            }
        }

        /// <summary>
        /// Results go to both Xamarin.Essentials and Plugin.Permissions, so that pending requests
        /// made through either one complete.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            Plugin.Permissions.PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        #region keyboard

        public bool IsKeyboardVisible
        {
            get { return false; }
            set
            {
                // Setting false hides the keyboard; setting true does nothing.
                if (!value)
                {
                    HideKeyboard();
                }
            }
        }

        public void ShowKeyboardImplicit(View view)
        {
            InputMethodManager imm = (InputMethodManager) GetSystemService(InputMethodService);
            imm.ShowSoftInput(view, ShowFlags.Implicit);
        }

        public void HideKeyboard()
        {
            // Hiding needs a window token. With nothing focused, no view supplies one and the call
            // is a no-op.
            View view = CurrentFocus;
            if (view != null)
            {
                InputMethodManager immh = (InputMethodManager) GetSystemService(InputMethodService);
                immh.HideSoftInputFromWindow(view.WindowToken, 0);
            }
        }

        #endregion keyboard

        #region intents

        public bool HasIntentHandler(Intent intent)
        {
            // MatchDefaultOnly limits the query to activities that accept CATEGORY_DEFAULT, which
            // are the ones StartActivity can resolve. A true result means starting the intent will
            // not throw ActivityNotFoundException.
            var activities = PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
            return activities != null && activities.Count > 0;
        }

        #endregion intents

        #region branding

        public virtual Branding GetBrandingType()
        {
            return Branding.None;
        }

        protected void AttachBrandingView()
        {
            Branding brandingType = GetBrandingType();
            if (brandingType != Branding.None)
            {
                // The view is inflated with no parent, so its layout params come from AddView
                // below.
                View brandingView = LayoutInflater.Inflate(Resource.Layout.branding, null);
                if (brandingType == Branding.Faded)
                {
                    brandingView.Alpha = 0.2f;
                }

                // Index 0 of the window's root view places the branding first in drawing order, so
                // it sits behind the content and fills the window.
                ViewGroup content = (ViewGroup) FindViewById<ViewGroup>(Android.Resource.Id.Content).RootView;
                ViewGroup.LayoutParams layoutParams = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent,
                    ViewGroup.LayoutParams.MatchParent);
                content.AddView(brandingView, 0, layoutParams);
            }
        }

        #endregion branding

        #region orientation

        /// <summary>
        /// Public and mutable. Changing it affects every later call to GetDesiredOrientation that
        /// has not been overridden.
        /// </summary>
        public static ScreenOrientation DEFAULT_ORIENTATION;

        public virtual ScreenOrientation GetDesiredOrientation() { return DEFAULT_ORIENTATION;}

        #endregion orientation

        #region performance logging

        /// <summary>
        /// Captured when the activity object is built. It is passed as the reference time for every
        /// LogTime call from this activity and its fragments.
        /// </summary>
        public long ActivityStart = BaseApplication.Now();

        public void LogTime(string message)
        {
            BaseApplication.Current.LogTime(this.Log(), this, ActivityStart, message);
        }

        /// <summary>
        /// Fragments pass themselves as the instance but share this activity's start time.
        /// </summary>
        public void LogTime(object instance, string message)
        {
            BaseApplication.Current.LogTime(this.Log(), instance, ActivityStart, message);
        }

        public virtual void ShowOrHideLoadingView(bool isVisible)
        {
            if (_loadingView == null)
            {
                throw new NullReferenceException("You must include horizontal_progress_bar.xml in your layout.");
            }

            // Showing while a fade is midway, for example at alpha 0.6, cancels the fade and snaps
            // the view back to alpha 1. Because a finished fade leaves alpha at 0, a later show
            // also enters this branch.
            if (isVisible && (_loadingView.Alpha != 1f || _isLoadingViewAnimating))
            {
                // Keep in mind `Alpha` property is used in the ViewPropertyAnimator below
                _loadingView.ClearAnimation();
                // ClearAnimation leaves a property animation running, so the fade is cancelled
                // here and its end action never hides the view.
                _loadingView.Animate().Cancel();
                _isLoadingViewAnimating = false;
                _loadingView.Visibility = ViewStates.Visible;
                _loadingView.Alpha = 1f;
            }
            else if (!isVisible && (_loadingView.Alpha > 0f) && !_isLoadingViewAnimating)
            {
                // Keep in mind `Alpha` property is used in the ViewPropertyAnimator below
                _loadingView.ClearAnimation();
                // A hide is taken only when the view is partly visible and no fade is running.
                // Repeated hides during the 300 ms fade are ignored.
                _isLoadingViewAnimating = true;

                ViewPropertyAnimator animation = _loadingView.Animate();
                animation.Alpha(0);
                animation.SetDuration(300);
                // After the fade, Gone removes the bar from layout. Clearing the flag lets the
                // next hide start a new fade.
                animation.WithEndAction(new Runnable(() => {
                    _loadingView.Visibility = ViewStates.Gone;
                    _isLoadingViewAnimating = false;
                }));

                animation.Start();
            }
        }

        public virtual bool IsLoadingViewVisible
        {
            get { return false; }
            // Setting the property routes to ShowOrHideLoadingView, so a layout without the bar
            // throws here too.
            set { ShowOrHideLoadingView(value); }
        }

        #endregion performance logging

        #region app upgrade

        /// <summary>
        /// Override to return false, and CheckForUpdates subscribes to nothing.
        /// </summary>
        protected virtual bool ShouldCheckForUpdates
        {
            get { return true; }
        }

        /// <summary>
        /// Builds the upgrade screen intent from this activity and whether the upgrade is required.
        /// </summary>
        protected abstract Func<Context, bool, Intent> AppUpgradeIntentCreator { get; }

        private void CheckForUpdates()
        {
            if (!ShouldCheckForUpdates)
            {
                return;
            }

            // UpToDate is dropped; UpgradeRequired maps to true and UpgradeRecommended to false
            // before switching to the UI thread.
            _upgradeCheck = InjectorHelper.Get<IAppUpgradeManager>()
                .GetAppUpgradeStatus()
                .Where(status => status != AppUpgradeStatus.UpToDate)
                .Select(status => (status == AppUpgradeStatus.UpgradeRequired))
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(forceUpgrade =>
                    {
                        // Runs on the main thread because of ObserveOn, so starting an activity
                        // here is allowed.
                        Intent intent = AppUpgradeIntentCreator(this, forceUpgrade);

                        if (forceUpgrade)
                        {
                            // SetFlags replaces any flags the creator set. A required upgrade
                            // becomes the only activity in a new task, so the user cannot go back
                            // past it. A recommended upgrade opens on top and can be left with
                            // Back.
                            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.ClearTask | ActivityFlags.NewTask);
                        }

                        StartActivity(intent);
                        // The upgrade screen slides up, and 0 means this activity gets no exit
                        // animation.
                        OverridePendingTransition(Resource.Animation.slide_up, 0);
                    },
                    error => this.Log().Debug("Error with App Upgrade: {0}", new object[] { error }));
        }

        #endregion app upgrade

        protected MessageSubscriber Messenger { get; private set; }

        protected bool IsFreshStart { get; private set; }

        public abstract int GetLayoutResource();

        /// <summary>
        /// The value is a packed ARGB int, converted to a Color when set.
        /// </summary>
        public int StatusBarColor
        {
            get
            {
                    return Window.StatusBarColor;
            }
            set
            {
                    Window.SetStatusBarColor(new Color(value));
            }
        }
    }

    public abstract class BaseActivity<TViewModel> : BaseActivity, IViewFor<TViewModel> where TViewModel : class
    {
        protected BaseActivity()
        {
        }

        /// <summary>
        /// The Reactive attribute makes assignments raise property-change notifications, so
        /// ReactiveUI bindings see a newly set view model.
        /// </summary>
        [Reactive] public TViewModel ViewModel { get; set; }

        /// <summary>
        /// Setting through the non-generic interface casts the value. An object of another type
        /// throws InvalidCastException; null passes.
        /// </summary>
        object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (TViewModel) value; }
    }
}
