/*
 * Shows the volume-report detail for one business center in a given week. The launching intent
 * carries the week as a round-trip date string and the center's index. On activation, the view
 * model's LoadVolumeReport command runs for that date while ReportItems is watched for an item
 * with the matching index. The first match is given to a MarketDetailFragment, either the one
 * found by tag or a newly added one. IsBusy drives the loading view, and both back and the home
 * button navigate up to MainActivity.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.CoordinatorLayout.Widget;
using AndroidX.Fragment.App;
using Binding;
using ZenreVik.Core.Analytics;
using ZenreVik.Droid.Fragments;
using ZenreVik.Core.ViewModels;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.AndroidX;
using Quaranor.Core;
using Quaranor.Core.Droid;

namespace ZenreVik.Droid.Activities
{
    [Activity(ParentActivity = typeof(MainActivity), Theme = "@style/AppTheme.NoActionBar")]
    [MetaData("android.support.PARENT_ACTIVITY", Value = "ZenreVik.Droid.Activities.MainActivity")]
    public class MarketDetailActivity : ZenreVikBaseActivity<VolumeReportViewModel>, ICoordinatable
    {
        /// <summary>
        /// These keys are shared by CreateIntent and OnCreate, so both sides must use the same
        /// names.
        /// </summary>
        private const string ExtraWeeksBack = "weeksBack";
        private const string ExtraBusinessCenterIndex = "businessCenterIndex";

        private activity_market_detail Binding { get; set; }
        public CoordinatorLayout? CoordinatorLayout { get; set; }

        /// <summary>
        /// weeksBack travels as a round-trip string, parsed back with its kind in OnCreate, so the
        /// week is not shifted by the time zone.
        /// </summary>
        public static Intent CreateIntent(Context context, DateTime weeksBack, long businessCenterIndex)
        {
            var intent = new Intent(context, typeof(MarketDetailActivity));
            intent.PutExtra(ExtraWeeksBack, weeksBack.ToString("o"));
            intent.PutExtra(ExtraBusinessCenterIndex, businessCenterIndex);
            return intent;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Binding = new activity_market_detail(this);
            CoordinatorLayout = Binding.coordinator;
            ViewModel = new VolumeReportViewModel();
            // Errors raised by the view model's interaction are shown as a snackbar on this
            // activity.
            ViewModel.ShowErrorMessage.RegisterHandler(i => i.HandleMessageWithSnackbar(this));

            SupportActionBar?.SetDisplayHomeAsUpEnabled(true);

            this.WhenActivated((disposables) =>
            {
                // A missing extra reads as 0 and is then matched like any other index.
                var businessCenterIndex = Intent.GetLongExtra(ExtraBusinessCenterIndex, 0);

                // Every change to ReportItems rescans it for the wanted index, and FirstAsync
                // completes after the first non-null match. For example, if the intent asks for
                // index 3 and the list first fills with items 1 and 2, nothing is emitted until a
                // change brings item 3. Later reloads do not reassign the fragment's view model.
                ViewModel.ReportItems.ToObservableChangeSet()
                    .Select(_ => ViewModel.ReportItems.FirstOrDefault(x => x.BusinessCenterIndex == businessCenterIndex))
                    .Where(x => x != null)
                    .FirstAsync()
                    .Subscribe(vm =>
                    {
                        // Reusing a fragment found by tag, as when the fragment manager already
                        // holds one after recreation, keeps a second copy out of the container.
                        if (SupportFragmentManager.FindFragmentByTag("MarketDetailFragment") is MarketDetailFragment fragment)
                        {
                            fragment.ViewModel = vm;
                        }
                        else
                        {
                            fragment = new MarketDetailFragment { ViewModel = vm };
                            SupportFragmentManager.BeginTransaction()
                                .Add(Resource.Id.market_detail_container, fragment, "MarketDetailFragment")
                                .Commit();
                        }
                    }).DisposeWith(disposables);

                // Executes each command instance that the view model exposes through this
                // property, reparsing the week from the intent extra every time.
                this.WhenAnyValue(x => x.ViewModel.LoadVolumeReport)
                    .SelectMany(x => x.Execute(DateTime.Parse(Intent.GetStringExtra(ExtraWeeksBack), null, System.Globalization.DateTimeStyles.RoundtripKind)))
                    .Subscribe()
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.IsBusy, view => view.IsLoadingViewVisible)
                    .DisposeWith(disposables);
            });
        }

        /// <summary>
        /// Back does not just finish this activity; it navigates up to MainActivity the same way
        /// the home button does.
        /// </summary>
        public override void OnBackPressed()
        {
            NavigateUpTo(new Intent(this, typeof(MainActivity)));
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var id = item.ItemId;
            if (id == Android.Resource.Id.Home) {
                NavigateUpTo(new Intent(this, typeof(MainActivity)));
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        public override int GetLayoutResource()
        {
            return Resource.Layout.activity_market_detail;
        }
    }
}
