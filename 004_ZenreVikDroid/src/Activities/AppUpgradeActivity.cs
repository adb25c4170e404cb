/*
 * Shows a screen telling the user that an app upgrade is either required or recommended, chosen by
 * a boolean extra in the launching intent. CreateIntent writes that extra and OnCreate reads it
 * back under the same key, then fills the title and message from shared localized resources. In
 * the recommended case the OK button finishes the activity. In the required case that button is
 * hidden. The click handler attached in OnCreate is detached again in OnDestroy.
 */
using System;
using System.Reactive.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Binding;
using ZenreVik.Core.Properties;
using ReactiveUI;
using Quaranor.Core;
using Quaranor.Core.Droid.Activities;
using Quaranor.Core.Models;
using Quaranor.Localization.Properties;
using Quaranor.Core.Droid;
using Exception=System.Exception;

namespace ZenreVik.Droid.Activities {
    [Android.App.Activity(Theme = "@style/AppTheme.NoActionBar")]
    public class AppUpgradeActivity : BaseActivity {
        private const string ExtraForceUpgrade = "forceUpgrade";

        private bool _forceUpgrade;

        private Binding.activity_app_upgrade Binding { get; set; }

        /// <summary>
        /// Both hooks are switched off for this screen: false for the update check and null for the
        /// upgrade intent creator.
        /// </summary>
        protected override bool ShouldCheckForUpdates => false;
        protected override Func<Context, bool, Intent>? AppUpgradeIntentCreator => null;

        public static Intent CreateIntent(Context context, bool forceUpgrade) {
            var intent = new Intent(context, typeof(AppUpgradeActivity));
            intent.PutExtra(ExtraForceUpgrade, forceUpgrade);
            return intent;
        }

        private void OnCloseButtonClicked(object sender, EventArgs e) {
            Finish();
        }

        protected override void OnCreate(Bundle? savedInstanceState) {
            base.OnCreate(savedInstanceState);

            Binding = new activity_app_upgrade(this);

            // A missing extra reads as false, so an intent built without CreateIntent shows the
            // recommend-upgrade text.
            _forceUpgrade = Intent.GetBooleanExtra(ExtraForceUpgrade, false);

            Binding.close.Text = SharedResources.Ok;
            Binding.close.Click += OnCloseButtonClicked;

            if (_forceUpgrade) {
                Binding.title.Text = SharedResources.AppUpgradeRequireUpgradeTitle;
                Binding.message.Text = SharedResources.AppUpgradeRequireUpgradeMessage;
                // Hiding the only button leaves the forced-upgrade layout without a close action
                // of its own.
                Binding.close.Visibility = ViewStates.Gone;
            } else {
                Binding.title.Text = SharedResources.AppUpgradeRecommendUpgradeTitle;
                Binding.message.Text = SharedResources.AppUpgradeRecommendUpgradeMessage;
            }
        }

        protected override void OnDestroy() {
            // Undoes the += from OnCreate so the button no longer holds a delegate to this
            // destroyed activity.
            Binding.close.Click -= OnCloseButtonClicked;
            base.OnDestroy();
        }

        public override int GetLayoutResource() {
            return Resource.Layout.activity_app_upgrade;
        }
    }
}
