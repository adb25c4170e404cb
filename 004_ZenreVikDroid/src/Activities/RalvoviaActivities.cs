/*
 * Defines the activity base classes and the launcher entry point. The non-generic base gives its
 * authenticated parent a login intent, an upgrade intent factory and a branding type. The generic
 * base adds a reactive ViewModel and swaps the theme when a switch-user preference is set.
 * InitActivity runs at launch and initializes platform services and optional instrumentation. On
 * each resume it sends the user to the main screen or to login, depending on whether a session
 * exists.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Quaranor.Core.Identity;
using Quaranor.Core.Droid.Activities;
using Xamarin.Essentials;
using Quaranor.Core;
using Xamarin.Essentials.Interfaces;

namespace ZenreVik.Droid.Activities
{
    public abstract class ZenreVikBaseActivity<TViewModel> : ZenreVikBaseActivity, IViewFor<TViewModel>
        where TViewModel : class
    {
        protected ZenreVikBaseActivity() { }

        [Reactive]
        public TViewModel ViewModel { get; set; }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            // A value of another type throws InvalidCastException here, while null is stored as
            // is.
            set => ViewModel = (TViewModel)value;
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            var preferences = InjectorHelper.Get<IPreferences>();
           // The theme has to be applied before base.OnCreate so that views created during it use
           // the alternate style.
           if(preferences.Get(ZenreVik.Core.Constants.PreferenceKeyIsUsingSwitchUser, false))
            {
                SetTheme(Resource.Style.AppTheme_NoActionBar_ConferencePurple);
            }
            
            base.OnCreate(savedInstanceState);
        }
    }

    public abstract class ZenreVikBaseActivity : AuthenticatedBaseActivity
    {
        protected override Intent LoginIntent
        {
            // The login screen receives the main-screen intent to continue to after a successful
            // sign-in.
            get { return LoginActivity.CreateIntent(this, MainActivity.CreateIntent(this)); }
        }

        protected override Func<Context, bool, Intent> AppUpgradeIntentCreator
        {
            get { return AppUpgradeActivity.CreateIntent; }
        }

        public override Branding GetBrandingType() => Branding.None;
    }

    /// <summary>
    /// NoHistory drops this activity from the back stack once it starts another one, so pressing
    /// back from main or login does not return here.
    /// </summary>
    [Activity(
        MainLauncher = true,
        NoHistory = true,
        Theme = "@style/SplashTheme")]
    public class InitActivity : Activity
    {
        private const string AlviRelKey = "YOUR_ALVIREL_APP_KEY";

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Platform.Init(this, savedInstanceState);

            // Instrumentation is started only when the key is non-empty.
            if (!string.IsNullOrEmpty(AlviRelKey))
            {
                var agentConfig = AlviRel.Agent.AgentConfiguration.Create(AlviRelKey);
                AlviRel.Agent.Instrumentation.InitWithConfiguration(agentConfig);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            var mainIntent = MainActivity.CreateIntent(this);
            // Routing runs in OnResume, so it happens each time the activity comes to the front,
            // not only when it is created.
            if (InjectorHelper.Get<ISessionManager>().DoesSessionExist())
            {
                StartActivity(mainIntent);
            }
            else
            {
                StartActivity(LoginActivity.CreateIntent(this, mainIntent));
            }
        }
    }
}
