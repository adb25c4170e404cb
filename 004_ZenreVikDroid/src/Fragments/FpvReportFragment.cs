/*
 * Shows a report for an FpvReportViewModel: a period label, an amount and a list of rows, with
 * pull-to-refresh and a last-updated time. Alert messages from the view model open a dialog
 * through the parent fragment manager, and error messages go to a snackbar on the host activity.
 * Activation bindings refresh the texts and the spinner from the view model, and they rely on
 * Binding having been set in OnCreateView. The title is set in OnResume, so it is reapplied
 * whenever the fragment comes back to the foreground.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using ZenreVik.Core;
using ZenreVik.Core.Properties;
using ZenreVik.Core.ViewModels;
using ZenreVik.Droid.Adapters;
using ReactiveUI;
using Quaranor.Core.Droid;
using Quaranor.Core.Droid.Fragments;
using Binding;
using ZenreVik.Core.Models;

namespace ZenreVik.Droid.Fragments
{
    public class FpvReportFragment: BaseSupportFragment<FpvReportViewModel>
    {
        Binding.fragment_fpv_report Binding { get; set; }

        ICoordinatable Coordinatable => Activity as ICoordinatable;

        public FpvReportFragment()
        {
            ViewModel = new FpvReportViewModel();
            ViewModel.ShowAlertMessage.RegisterHandler(interaction =>
            {
                // ParentFragmentManager is read when the alert is raised, so the dialog is shown
                // by whichever manager holds the fragment then.
                Interactions.HandleMessageWithAlertDialog(interaction, ParentFragmentManager);
            });
            ViewModel.ShowErrorMessage.RegisterHandler(interaction =>
            {
                Interactions.HandleMessageWithSnackbar(interaction, Coordinatable);
            });

            this.WhenActivated(disposables =>
            {
                // The swipe gesture's Refresh event executes the RefreshData command.
                this.BindCommand(ViewModel, x => x.RefreshData, v => v.Binding.swipe_refresh_layout, nameof(Binding.swipe_refresh_layout.Refresh))
                    .DisposeWith(disposables);

                this.OneDateTimeOffsetStringBind(ViewModel, x => x.LastUpdated, v => v.Binding.data_last_refreshed)
                    .DisposeWith(disposables);

                // Both texts are one-way bindings, so they follow the view model's preformatted
                // strings and are never written back.
                this.OneWayBind(ViewModel, vm => vm.PeriodString, v => v.Binding.csp_period_text.Text)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.CspAmountString, v => v.Binding.csp_amount_value.Text)
                    .DisposeWith(disposables);

                // The spinner's Refreshing state comes only from ShowSwipeRefresh, not from the
                // gesture itself.
                ViewModel.ShowSwipeRefresh.BindTo(Binding.swipe_refresh_layout, v => v.Refreshing)
                    .DisposeWith(disposables);
            });
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = Inflate(inflater, Resource.Layout.fragment_fpv_report, container, false);
            Binding = new Binding.fragment_fpv_report(view);

            return view;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            Binding.free_voucher_label.Text = AppResources.FreeProductVouchers;
            // Colors are resolved against the activity, so the activity must be attached at this
            // point. Both shades are handed to the row adapter.
            int gray50 = ContextCompat.GetColor(Activity, Resource.Color.gray_50);
            int gray70 = ContextCompat.GetColor(Activity, Resource.Color.gray_70);

            // The adapter wraps the view model's Rows collection, so later changes to Rows reach
            // the list.
            Binding.recycler_view.SetAdapter(new FpvListAdapter(ViewModel.Rows, gray50, gray70));
        }

        public override void OnResume()
        {
            base.OnResume();

            // Set on every resume rather than once, so the title is restored after another screen
            // has changed it.
            BaseActivity.SupportActionBar.Title = AppResources.FpvReport;
        }
    }
}
