/*
 * Shows the contest list for a ContestsListViewModel and keeps the list, the empty message, the
 * refresh spinner and the loading bar in step with it. The constructor creates the view model and
 * routes its error and opt-in messages to a snackbar on the host activity. The constructor also
 * queues bindings that run on each activation. Those bindings dereference Binding, which
 * OnCreateView sets from the inflated layout. OnActivityCreated then sets the title and the empty
 * text, and attaches an adapter that shares the view model's Contests collection.
 */
using System;
using Android.OS;
using Android.Views;
using ZenreVik.Core;
using ZenreVik.Core.Properties;
using ZenreVik.Core.ViewModels;
using ZenreVik.Droid.Adapters;
using ReactiveUI;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using Quaranor.Core.Droid;
using Quaranor.Core.Droid.Fragments;
using Binding;
using Akavache;

namespace ZenreVik.Droid.Fragments
{
    public class ContestsListFragment: BaseSupportFragment<ContestsListViewModel>
    {
        Binding.fragment_contests_list Binding { get; set; }

        /// <summary>
        /// Evaluated each time a handler runs, not at construction, so it returns the activity
        /// attached at that moment, or null when that activity does not implement ICoordinatable.
        /// </summary>
        ICoordinatable Coordinatable => Activity as ICoordinatable;

        public ContestsListFragment()
        {
            ViewModel = new ContestsListViewModel();
            // Both handlers are registered once per fragment instance in the constructor, outside
            // WhenActivated, so they stay registered across activations.
            ViewModel.ShowErrorMessage.RegisterHandler(interaction =>
            {
                Interactions.HandleMessageWithSnackbar(interaction, Coordinatable);
            });
            ViewModel.ShowOptInMessage.RegisterHandler(interaction =>
            {
                Interactions.HandleMessageWithSnackbar(interaction, Coordinatable);
            });
            this.WhenActivated(disposables =>
            {
                // Pull-to-refresh fires RefreshData.
                this.BindCommand(ViewModel, x => x.RefreshData, v => v.Binding.swipe_refresh_layout, nameof(Binding.swipe_refresh_layout.Refresh))
                    .DisposeWith(disposables);

                this.OneDateTimeOffsetStringBind(ViewModel, x => x.LastUpdated, v => v.Binding.data_last_refreshed)
                    .DisposeWith(disposables);

                // WhenAnyValue emits the current IsBusy value on subscribe and then every change,
                // so the bar starts in the right state.
                ViewModel.WhenAnyValue(x => x.IsBusy).Subscribe(IsLoadingViewVisible)
                        .DisposeWith(disposables);

                this.BindList(ViewModel, x => x.Contests, Binding.recycler_view)
                    .DisposeWith(disposables);

                // The view model's ShowSwipeRefresh stream sets the spinner's Refreshing flag
                // directly.
                ViewModel.ShowSwipeRefresh.BindTo(Binding.swipe_refresh_layout, v => v.Refreshing)
                    .DisposeWith(disposables);

                // Publish shares one WhenAnyValue subscription between the two visibility bindings
                // below, so both always see the same emptiness value. For example, a Count of 0
                // hides the recycler and shows the empty view, and a Count of 3 does the reverse.
                var noContests = ViewModel.WhenAnyValue(x => x.Contests.Count, count => count <= 0).Publish();
                noContests.Select(isEmpty => (isEmpty) ? ViewStates.Gone : ViewStates.Visible)
                    .BindTo(Binding.recycler_view, x => x.Visibility)
                    .DisposeWith(disposables);
                noContests.Select(isEmpty => (isEmpty) ? ViewStates.Visible : ViewStates.Gone)
                    .BindTo(Binding.empty_view, x => x.Visibility)
                    .DisposeWith(disposables);
                // Connect comes after both Select chains have subscribed, so neither misses the
                // first value. Disposing the connection stops the shared source.
                noContests.Connect()
                    .DisposeWith(disposables);
            });
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = Inflate(inflater, Resource.Layout.fragment_contests_list, container, false);
            Binding = new Binding.fragment_contests_list(view);

            return view;
        }
        
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            BaseActivity.SupportActionBar.Title = AppResources.Contests;
            Binding.empty_view.Text = AppResources.EmptyContestListMessage;
            // The adapter gets the same Contests instance the view model updates, rather than a
            // snapshot of it.
            Binding.recycler_view.SetAdapter(new ContestsListAdapter(ViewModel.Contests));
        }

        /// <summary>
        /// When busy, the bar shows at once at full opacity. When not busy, it fades from its
        /// current alpha to 0 over 300 ms and only then becomes Gone.
        /// </summary>
        void IsLoadingViewVisible(bool isViewModelBusy)
        {
            if (isViewModelBusy)
            {
                // A fade still running is cancelled, so it does not hide the bar.
                Binding.loading_bar_view.Animate().Cancel();
                Binding.loading_bar_view.Visibility = ViewStates.Visible;
                Binding.loading_bar_view.Alpha = 1.0f;
                return;
            }

            // Marks the end of a load, logged each time IsBusy turns false.
            LogTime("LoadingComplete");
            var animator = Binding.loading_bar_view.Animate();
            animator.Alpha(0.0f);
            animator.SetDuration(300);
            // Setting Gone in the end action keeps the bar laid out while it fades. A cancelled
            // fade skips this, so a new busy state is not overridden.
            animator.WithEndAction(new Java.Lang.Runnable(() => { Binding.loading_bar_view.Visibility = ViewStates.Gone; }));
            animator.Start();
        }
    }
}
