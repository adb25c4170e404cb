/*
 * Shows the settings screen. It turns on the action bar's up arrow, sets a localized title, adds a
 * SettingsFragment to the content container on a fresh start, and sends the home button up to
 * MainActivity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using ZenreVik.Droid.Fragments;
using Quaranor.Localization.Properties;
using Quaranor.Core.Droid;

namespace ZenreVik.Droid.Activities {
   [Activity(ParentActivity = typeof(MainActivity), Theme = "@style/AppTheme.NoActionBar")]
   [MetaData("android.support.PARENT_ACTIVITY", Value = "ZenreVik.Droid.Activities.MainActivity")]
   public class SettingsActivity : ZenreVikBaseActivity {

      public static Intent CreateIntent(Context context) {
         return new Intent(context, typeof(SettingsActivity));
      }

      public override int GetLayoutResource() {
         return Resource.Layout.activity_settings;
      }

      protected override void OnCreate(Bundle? savedInstanceState) {
         base.OnCreate(savedInstanceState);

         // The action bar may be absent, in which case the title and up arrow are simply skipped.
         if (SupportActionBar != null) {
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.Title = SharedResources.Settings;
         }

         // Add, unlike Replace, keeps any fragment already in the container. Adding only when
         // IsFreshStart holds keeps later OnCreate calls from stacking a second SettingsFragment
         // there.
         if (IsFreshStart) {
            var settingsFragment = new SettingsFragment();
            SupportFragmentManager.BeginTransaction()
               .Add(Resource.Id.content_host, settingsFragment, "SettingsFragment")
               .Commit();
         }
      }

      public override bool OnOptionsItemSelected(IMenuItem item) {
         // The up arrow navigates to MainActivity, the declared parent, instead of only finishing
         // this screen.
         if (item.ItemId == Android.Resource.Id.Home) {
            NavigateUpTo(new Intent(this, typeof(MainActivity)));
            return true;
         }
         return base.OnOptionsItemSelected(item);
      }
   }
}
