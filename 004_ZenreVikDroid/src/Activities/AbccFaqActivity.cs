/*
 * Shows a fixed four-entry FAQ screen. OnCreate fills each question and answer view from localized
 * resources, then installs the toolbar as the action bar with an up arrow and a title. Pressing
 * that arrow finishes the activity; every other menu item goes to the base class.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Binding;
using Quaranor.Core.Droid;
using ZenreVik.Core.Properties;

namespace ZenreVik.Droid.Activities
{
    [Activity(Theme = "@style/AppTheme.NoActionBar", ParentActivity = typeof(MainActivity))]
    [MetaData("android.support.PARENT_ACTIVITY", Value = "ZenreVik.Droid.Activities.MainActivity")]
    public class AbccFaqActivity : ZenreVikBaseActivity
    {
        /// <summary>
        /// Callers start the screen through this intent. It carries no extras because all of its
        /// content comes from resources.
        /// </summary>
        public static Intent CreateIntent(Context context)
        {
            return new Intent(context, typeof(AbccFaqActivity));
        }

        public override int GetLayoutResource()
            => Resource.Layout.activity_abcc_faq;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var binding = new activity_abcc_faq(this);

            binding.faq_1_question.Text = AppResources.AbccFaq1Question;
            binding.faq_2_question.Text = AppResources.AbccFaq2Question;
            binding.faq_3_question.Text = AppResources.AbccFaq3Question;
            binding.faq_4_question.Text = AppResources.AbccFaq4Question;

            binding.faq_1_answer.Text = AppResources.AbccFaq1Answer;
            binding.faq_2_answer.Text = AppResources.AbccFaq2Answer;
            binding.faq_3_answer.Text = AppResources.AbccFaq3Answer;
            binding.faq_4_answer.Text = AppResources.AbccFaq4Answer;

            // The toolbar must be set as the support action bar before SupportActionBar can be
            // configured. The null check skips the up arrow and title when no action bar is
            // available.
            SetSupportActionBar(binding.toolbar);
            if (SupportActionBar != null)
            {
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.Title = AppResources.CertificatesFaqTitle;
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Finish returns to whatever activity sits below this one rather than recreating the
            // declared parent. Other items fall through to the base handler.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
