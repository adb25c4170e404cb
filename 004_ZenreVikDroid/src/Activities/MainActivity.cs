/*
 * Hosts the app's main screen by swapping one of four lazily created fragments into a single
 * content container. A boolean resource chooses between two layouts. In two-pane mode, four action
 * views in the layout drive navigation; otherwise a bottom navigation bar does. Both layouts get
 * localized labels and start with the FPV entry hidden. While the activity is active, the view
 * model's IsFpvVisible turning true reveals that entry, and the navigation events are attached and
 * detached through the activation's disposables. Bottom-navigation selections and the settings
 * menu item report to the injected tracker before acting.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.CoordinatorLayout.Widget;
using AndroidX.Fragment.App;
using Binding;
using ZenreVik.Core.Analytics;
using ZenreVik.Droid.Fragments;
using ZenreVik.Core.ViewModels;
using Google.Android.Material.BottomNavigation;
using MikePhil.Charting.Util;
using ReactiveUI;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ZenreVik.Core.Properties;
using Quaranor.Core;
using Quaranor.Core.Droid;
using Quaranor.Localization.Properties;
using Quaranor.Core.Droid.JavaExtensions;
using ReactiveUI.AndroidX;

namespace ZenreVik.Droid.Activities {
	[Activity(Theme = "@style/AppTheme.NoActionBar")]
	public class MainActivity : ZenreVikBaseActivity<MainViewModel>, ICoordinatable {
		private readonly IRalvoviaTracker _tracker = InjectorHelper.Get<IRalvoviaTracker>();

		/// <summary>
		/// Each fragment is created on first access and then reused, so switching back to a tab
		/// puts the same instance into the container again.
		/// </summary>
		private MarketListFragment _marketList;
		private MarketListFragment MarketList =>
		    _marketList ?? (_marketList = new MarketListFragment());

		private ContestsListFragment _contestsList;
		private ContestsListFragment ContestsList =>
			_contestsList ?? (_contestsList = new ContestsListFragment());

		private FpvReportFragment _fpvReport;
		private FpvReportFragment FpvReport =>
			_fpvReport ?? (_fpvReport = new FpvReportFragment());

		private AbccReportFragment _abccReport;
		private AbccReportFragment AbccReport =>
			_abccReport ?? (_abccReport = new AbccReportFragment());

		public static Intent CreateIntent(Context context) {
			return new Intent(context, typeof(MainActivity));
		}

		protected override void OnCreate(Bundle? savedInstanceState) {
			base.OnCreate(savedInstanceState);
			Binding = new activity_main(this);
			CoordinatorLayout = Binding.coordinator;

			MikePhil.Charting.Util.Utils.Init(this);
			ViewModel = new MainViewModel();

			// If Resources is null, this evaluates to false and the activity falls back to bottom
			// navigation.
			TwoPane = Resources != null && Resources.GetBoolean(Resource.Boolean.two_pane_mode);

			SetSupportActionBar(Binding.toolbar);
			if (TwoPane) {
				SetTwoPaneNavItems();
			} else {
				SetBottomNavItems();
			}

			// The market list is placed only when IsFreshStart holds; otherwise the container is
			// left with whatever it already holds.
			if (IsFreshStart) {
				SwitchFragment(MarketList);
			}

			// Everything registered here is disposed on deactivation, so repeated activations do
			// not pile up duplicate subscriptions or event handlers.
			this.WhenActivated(disposables => {
				// Only true values pass the Where, so this subscription can reveal the FPV entry
				// but never hides it again.
				this.WhenAnyValue(x => x.ViewModel.IsFpvVisible)
					.Where(isFpvVisible => isFpvVisible)
					.Subscribe(_ => {
						MakeFpvVisible();
					}).DisposeWith(disposables);

				if (TwoPane) {
					// Two-pane clicks switch fragments directly, without the tracker calls that
					// the bottom-navigation handler makes.
					Binding.action_volume_report.Events().Click
						.Subscribe(VolumeReportActionOnClick).DisposeWith(disposables);
					Binding.action_contests_list.Events().Click
						.Subscribe(ContestsListActionOnClick).DisposeWith(disposables);
					Binding.action_fpv_report.Events().Click
						.Subscribe(FpvReportActionOnClick).DisposeWith(disposables);
					Binding.action_abcc_report.Events().Click
						.Subscribe(AbccReportActionOnClick).DisposeWith(disposables);
				} else {
					// The plain .NET event is wrapped in Disposable.Create so it is removed
					// together with the Rx subscriptions above.
					Binding.bottom_navigation.NavigationItemSelected += BottomNavigationOnNavigationItemSelected;
					disposables.Add(Disposable.Create(() => {
						Binding.bottom_navigation.NavigationItemSelected -= BottomNavigationOnNavigationItemSelected;
					}));
				}
			});
		}

		public override bool OnCreateOptionsMenu(IMenu? menu) {
			MenuInflater.Inflate(Resource.Menu.menu_main_options, menu);
			return true;
		}

		public override bool OnPrepareOptionsMenu(IMenu? menu) {
			if (menu != null) {
				var settingsMenu = menu.FindItem(Resource.Id.menu_settings);
				// The settings title is reapplied from the localized string each time the menu is
				// prepared.
				settingsMenu.SetTitle(SharedResources.Settings.ToJavaString());
			}
			return true;
		}

		public override bool OnOptionsItemSelected(IMenuItem item) {
			var id = item.ItemId;
			if (id == Resource.Id.menu_settings) {
				_tracker.TrackNavigatedSettings();
				StartActivity(SettingsActivity.CreateIntent(this));
				return true;
			}
			return base.OnOptionsItemSelected(item);
		}

		private Binding.activity_main Binding { get; set; }
		public CoordinatorLayout? CoordinatorLayout { get; set; }
		public bool TwoPane { get; private set; }

		public override int GetLayoutResource() {
			return Resource.Layout.activity_main;
		}

		private void ContestsListActionOnClick(EventArgs eventArgs) {
			SwitchFragment(ContestsList);
		}

		private void SetTwoPaneNavItems() {
			Binding.action_volume_report.Text = AppResources.VolumeReport;
			Binding.action_contests_list.Text = AppResources.Contests;
			Binding.action_fpv_report.Text = AppResources.FpvReport;
			Binding.action_abcc_report.Text = AppResources.Certificates;
			// The FPV action stays hidden until MakeFpvVisible runs.
			Binding.action_fpv_report.Visibility = ViewStates.Gone;
		}

		private void SetBottomNavItems() {
			var fpvReportItem = Binding.bottom_navigation?.Menu.FindItem(Resource.Id.action_fpv_report);
			fpvReportItem?.SetTitle(AppResources.FpvReport);

			var volumeReportItem = Binding.bottom_navigation?.Menu.FindItem(Resource.Id.action_volume_report);
			volumeReportItem?.SetTitle(AppResources.VolumeReport);

			var contestsListItem = Binding.bottom_navigation?.Menu.FindItem(Resource.Id.action_contests_list);
			contestsListItem?.SetTitle(AppResources.Contests);

			var abccItem = Binding.bottom_navigation?.Menu.FindItem(Resource.Id.action_abcc_report);
			abccItem?.SetTitle(AppResources.Certificates);

			// As in two-pane mode, the FPV item's view starts hidden and is shown only by
			// MakeFpvVisible.
			Binding.bottom_navigation.FindViewById(Resource.Id.action_fpv_report).Visibility = ViewStates.Gone;
		}

		private void MakeFpvVisible() {
			if (TwoPane) {
				Binding.action_fpv_report.Visibility = ViewStates.Visible;
			} else {
				Binding.bottom_navigation.FindViewById(Resource.Id.action_fpv_report).Visibility = ViewStates.Visible;
			}
		}

		private void FpvReportActionOnClick(EventArgs eventArgs) {
			SwitchFragment(FpvReport);
		}

		private void AbccReportActionOnClick(EventArgs eventArgs) {
			SwitchFragment(AbccReport);
		}

		private void VolumeReportActionOnClick(EventArgs eventArgs) {
			SwitchFragment(MarketList);
		}

		/// <summary>
		/// An id that matches none of the four items falls through with no tracking and no fragment
		/// switch.
		/// </summary>
		private void BottomNavigationOnNavigationItemSelected(object sender, BottomNavigationView.NavigationItemSelectedEventArgs args) {
			var id = args.Item.ItemId;

			if (id == Resource.Id.action_volume_report) {
				_tracker.TrackNavigatedVolumeReport();
				SwitchFragment(MarketList);
			} else if (id == Resource.Id.action_contests_list) {
				_tracker.TrackNavigatedContests();
				SwitchFragment(ContestsList);
			} else if (id == Resource.Id.action_fpv_report) {
				_tracker.TrackNavigatedFpvReport();
				SwitchFragment(FpvReport);
			} else if (id == Resource.Id.action_abcc_report) {
				_tracker.TrackNavigatedAbccReport();
				SwitchFragment(AbccReport);
			}
		}

		/// <summary>
		/// Replace removes the fragment currently in content_host and adds this one, tagged with
		/// its full type name. No back-stack entry is added, so the back button does not undo a tab
		/// switch.
		/// </summary>
		private void SwitchFragment(AndroidX.Fragment.App.Fragment fragment) {
			SupportFragmentManager.BeginTransaction()
				.Replace(Resource.Id.content_host, fragment, fragment.GetType()
					.ToString())
				.Commit();
		}
	}
}
