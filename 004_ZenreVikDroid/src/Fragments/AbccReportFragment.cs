/*
 * Shows a report list in a fragment. The constructor creates the view model and sends its error
 * interaction to a snackbar. OnCreateView inflates the layout and fills the column headers.
 * OnActivityCreated sets the toolbar title and attaches an adapter over the view model's
 * ReportItems. Binding is only set in OnCreateView, so that call must come before
 * OnActivityCreated uses the list. An info item in the options menu opens the FAQ activity.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using ZenreVik.Core.ViewModels;
using ZenreVik.Droid.Activities;
using ZenreVik.Droid.Adapters;
using ReactiveUI;
using Quaranor.Core.Droid.Fragments;
using System.Reactive;
using ICoordinatable = Quaranor.Core.Droid.ICoordinatable;
using Interactions = Quaranor.Core.Droid.Interactions;
using Binding;
using ZenreVik.Core.Properties;

namespace ZenreVik.Droid.Fragments
{
    public class AbccReportFragment : BaseSupportFragment<AbccReportViewModel>
    {
        fragment_abcc_report Binding { get; set; }

        /// <summary>
        /// Read again on each use; the as cast gives null when the hosting activity does not
        /// implement ICoordinatable.
        /// </summary>
        ICoordinatable Coordinatable => Activity as ICoordinatable;

        public AbccReportFragment()
        {
            ViewModel = new AbccReportViewModel(null);
            ViewModel.ShowErrorMessage.RegisterHandler(interaction =>
            {
                // Coordinatable is resolved when an error arrives, not here, because no activity
                // is attached while the constructor runs.
                Interactions.HandleMessageWithSnackbar(interaction, Coordinatable);
            });
            // An empty WhenActivated block still ties the fragment into ReactiveUI activation,
            // which is what activates an activatable view model.
            this.WhenActivated(d => {});
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Without this the framework never calls OnCreateOptionsMenu, and the info item would
            // not be shown.
            HasOptionsMenu = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = Inflate(inflater, Resource.Layout.fragment_abcc_report, container, false);
            Binding = new fragment_abcc_report(view);
            Binding.header_date_earned.Text = AppResources.DateEarnedHeader;
            Binding.header_date_used.Text = AppResources.DateUsedHeader;
            Binding.header_market.Text = AppResources.MarketHeader;
            Binding.header_placement.Text = AppResources.PlacementHeader;
            return view;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            BaseActivity.SupportActionBar.Title = AppResources.CertificatesTitle;
            Binding.list.SetLayoutManager(new LinearLayoutManager(Activity));
            Binding.list.SetAdapter(new AbccReportAdapter(ViewModel.ReportItems));
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.info, menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.report_info:
                    StartActivity(AbccFaqActivity.CreateIntent(Activity));
                    return true;
            }
            // Any other item goes to the base handler.
            return base.OnOptionsItemSelected(item);
        }
    }
}
