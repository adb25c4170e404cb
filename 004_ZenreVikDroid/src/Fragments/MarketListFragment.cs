/*
 * Shows the volume report for a VolumeReportViewModel. The screen has a commission week spinner, a
 * sort menu and a per-row detail view. The constructor creates the view model, sends its errors to
 * a snackbar, and queues activation bindings that wire refresh, row expansion, row selection, week
 * selection and the loading bar. OnActivityCreated builds the row adapter, which is told whether
 * the host is in two-pane mode, and the spinner adapter. The spinner adapter must exist before
 * week selections can be mapped. A selected row opens a MarketDetailFragment inside this fragment
 * in two-pane mode, and otherwise starts MarketDetailActivity. The two sort menu items swap
 * visibility through the SortAscending flag.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using ZenreVik.Core;
using ZenreVik.Core.Properties;
using ZenreVik.Core.ViewModels;
using ZenreVik.Droid.Activities;
using ZenreVik.Droid.Adapters;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using Quaranor.Core.Droid;
using Quaranor.Core.Droid.Fragments;
using Binding;
using Android.Content.Res;
using Android.Util;

namespace ZenreVik.Droid.Fragments
{
    public class MarketListFragment : BaseSupportFragment<VolumeReportViewModel>
    {
        /// <summary>
        /// Kept so CommissionWeekItemViewModelFrom can turn a spinner position into an item. It is
        /// assigned in OnActivityCreated.
        /// </summary>
        ZenreVik.Droid.Adapters.CommissionWeekAdapter _commissionWeekAdapter;

        /// <summary>
        /// Null unless the host is a MainActivity. TwoPane is read from it in OnActivityCreated and
        /// OnRowSelected, so both require that host.
        /// </summary>
        MainActivity ParentActivity => Activity as MainActivity;

        ICoordinatable Coordinatable => Activity as ICoordinatable;

        Binding.fragment_market_list Binding { get; set; }

        public MarketListFragment()
        {
            ViewModel = new VolumeReportViewModel();
            ViewModel.ShowErrorMessage.RegisterHandler(interaction =>
            {
                Interactions.HandleMessageWithSnackbar(interaction, Coordinatable);
            });

            this.WhenActivated(disposables =>
            {
                this.OneDateTimeOffsetStringBind(ViewModel, x => x.LastUpdated, v => v.Binding.data_last_refreshed)
                    .DisposeWith(disposables);

                // Refresh drives the spinner indicator here.
                ViewModel.Refresh.BindTo(Binding.swipe_refresh_layout, x => x.Refreshing)
                    .DisposeWith(disposables);
                // The swipe gesture's Refresh event executes RefreshData. The spinner itself is
                // driven by the Refresh stream above.
                this.BindCommand(ViewModel, x => x.RefreshData, v => v.Binding.swipe_refresh_layout, nameof(Binding.swipe_refresh_layout.Refresh))
                    .DisposeWith(disposables);

                // A row shows its other layout only once rebound, so a row that expands or
                // collapses rebinds the list.
                ViewModel.ReportItems.ToObservableChangeSet()
                    .WhenPropertyChanged(x => x.IsExpanded, false)
                    .Subscribe(_ => Binding.recycler_view.GetAdapter().NotifyDataSetChanged())
                    .DisposeWith(disposables);

                // A selected row (its chart tapped, or its row in two-pane) opens its detail.
                ViewModel.WhenAnyValue(x => x.SelectedVolumeReportCellViewModel)
                    .Where(x => x != null)
                    .Subscribe(OnRowSelected)
                    .DisposeWith(disposables);

                // Week changes are moved to the main thread scheduler before Bind applies them,
                // and the subscription lasts until deactivation.
                ViewModel.AllCommissionWeeks.Connect()
                        .ObserveOn(RxApp.MainThreadScheduler)
                        .Bind(out var commissionWeeks)
                        .Subscribe()
                        .DisposeWith(disposables);

                // Subscribing attaches the ItemSelected handler, and disposal detaches it. Each
                // selection maps its position to a week item and assigns it to SelectedWeek. For
                // example, position 2 assigns _commissionWeekAdapter[2].
                Observable.FromEventPattern<AdapterView.ItemSelectedEventArgs>(
                                h => Binding.commission_week_spinner.ItemSelected += h,
                                h => Binding.commission_week_spinner.ItemSelected -= h)
                            .Select(args => CommissionWeekItemViewModelFrom(args.EventArgs))
                            .BindTo(ViewModel, x => x.SelectedWeek)
                            .DisposeWith(disposables);

                // This follows the same pattern as the loading bar on other screens. Busy shows
                // the bar at full opacity at once; not busy fades it over 300 ms and then sets it
                // to Gone.
                ViewModel.WhenAnyValue(vm => vm.IsBusy)
                            .Subscribe(isVisible =>
                            {
                                if (isVisible)
                                {
                                    // A fade still running is cancelled, so it does not hide the bar.
                                    Binding.loading_bar_view.Animate().Cancel();
                                    Binding.loading_bar_view.Visibility = ViewStates.Visible;
                                    Binding.loading_bar_view.Alpha = 1.0f;
                                }
                                else
                                {
                                    LogTime("LoadingComplete");
                                    var animator = Binding.loading_bar_view.Animate();
                                    animator.Alpha(0.0f);
                                    animator.SetDuration(300);
                                    animator.WithEndAction(new Java.Lang.Runnable(() => { Binding.loading_bar_view.Visibility = ViewStates.Gone; }));
                                    animator.Start();
                                }
                            }).DisposeWith(disposables);
            });
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Without this flag, OnCreateOptionsMenu and OnOptionsItemSelected would not be called
            // for this fragment.
            HasOptionsMenu = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = Inflate(inflater, Resource.Layout.fragment_market_list, container, false);
            Binding = new Binding.fragment_market_list(view);

            return view;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            var gray50 = ContextCompat.GetColor(Activity, Resource.Color.gray_50);
            var gray100 = ContextCompat.GetColor(Activity, Resource.Color.gray_100);
            var white = ContextCompat.GetColor(Activity, Android.Resource.Color.White);

            Binding.recycler_view.AddItemDecoration(new DividerItemDecoration(Activity, (int)Android.Widget.Orientation.Vertical));
            // The row adapter shares ReportItems and receives the TwoPane flag, three resolved
            // colors and the host activity.
            Binding.recycler_view.SetAdapter(new MarketListAdapter(ViewModel.ReportItems, ParentActivity.TwoPane, gray50, gray100, white));

            // The first two delegates inflate the closed and dropdown views from dark layouts. The
            // last two set each view's text to the item's Label.
            _commissionWeekAdapter = new CommissionWeekAdapter(ViewModel.CommissionWeeks,
                        (vm, parent) => (TextView)LayoutInflater.From(parent.Context).Inflate(Resource.Layout.spinner_item_dark, null),
                        (vm, parent) => (TextView)LayoutInflater.From(parent.Context).Inflate(Resource.Layout.spinner_dropdown_item_dark, null),
                        (vm, itemView) => ((TextView)itemView).Text = vm.Label,
                        (vm, itemView) => ((TextView)itemView).Text = vm.Label);

            Binding.commission_week_spinner.Adapter = _commissionWeekAdapter;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Reapplied on every resume, because a detail screen may have changed the title.
            BaseActivity.SupportActionBar.Title = AppResources.VolumeReport;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.menu_sort, menu);
        }

        /// <summary>
        /// Exactly one sort item is visible at a time. When SortAscending is false, only the
        /// ascending action shows; when it is true, only the descending action shows.
        /// </summary>
        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            var sortAscendingItem = menu.FindItem(Resource.Id.action_change_sort_order);
            sortAscendingItem.SetVisible(!ViewModel.SortAscending);
            sortAscendingItem.SetTitle(AppResources.SortAscending);

            var sortDescendingItem = menu.FindItem(Resource.Id.action_change_sort_order1);
            sortDescendingItem.SetVisible(ViewModel.SortAscending);
            sortDescendingItem.SetTitle(AppResources.SortDescending);
        }

        /// <summary>
        /// Each action sets the flag and invalidates the menu, so OnPrepareOptionsMenu runs again
        /// and swaps which item is visible. Returning true consumes the tap; other items go to the
        /// base class.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.action_change_sort_order:
                    ViewModel.SortAscending = true;
                    InvalidateOptionsMenu();
                    return true;
                case Resource.Id.action_change_sort_order1:
                    ViewModel.SortAscending = false;
                    InvalidateOptionsMenu();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        void OnRowSelected(VolumeReportCellViewModel selectedItem)
        {
            // In two-pane mode the detail fragment gets the selected cell's own view model
            // instance. Replace keeps at most one detail in the container.
            if (ParentActivity.TwoPane)
            {
                var marketDetailFragment = new MarketDetailFragment
                {
                    ViewModel = selectedItem
                };

                ChildFragmentManager.BeginTransaction()
                    .Replace(Resource.Id.chart_fragment_container, marketDetailFragment)
                    .Commit();
            }
            else
            {
                // In single-pane mode only the week number and business center index travel in the
                // intent. SelectedWeek must therefore be set by this point.
                StartActivity(MarketDetailActivity.CreateIntent(Activity, ViewModel.SelectedWeek.Week, selectedItem.BusinessCenterIndex));
            }
        }

        CommissionWeekItemViewModel CommissionWeekItemViewModelFrom(AdapterView.ItemSelectedEventArgs args)
        {
            // With an empty adapter, null is returned and then bound to SelectedWeek. Otherwise
            // the spinner position indexes the adapter directly.
            if (_commissionWeekAdapter.Count <= 0) return null;
            return _commissionWeekAdapter[args.Position];
        }
    }
}
