/*
 * Loads commission weeks and each week's volume report rows from a report repository, and exposes
 * them as sorted, bindable collections. Activation loads the weeks if none are cached. Filling the
 * week cache selects the newest week, and any non-null SelectedWeek invokes LoadVolumeReport.
 * Results from a load or a refresh replace the row cache and stamp LastUpdated. Failures go to the
 * app's exception handler and then to ShowErrorMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVik.Core.Models;
using ZenreVik.Core.Repositories;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive;
using System.Reactive.Linq;
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using Quaranor.Core;
using Splat;
using Quaranor.Core.Models.Reports;
using Quaranor.Core.ViewModels;

namespace ZenreVik.Core.ViewModels
{
	public class VolumeReportViewModel : ViewModelBase
	{
		/// <summary>
		/// Keyed by Week, so duplicate dates from the repository collapse into one entry.
		/// </summary>
		private readonly SourceCache<CommissionWeekItemViewModel, DateTime> _commissionWeekCache;
		private readonly ReadOnlyObservableCollection<CommissionWeekItemViewModel> _commissionWeeks;

		/// <summary>
		/// Keyed by MarketLabel, so rows sharing a label overwrite each other and only the last one
		/// stays.
		/// </summary>
		private readonly SourceCache<VolumeReportCellViewModel, string> _reportItemsCache;
		private readonly ReadOnlyObservableCollection<VolumeReportCellViewModel> _reportItems;

		public ReadOnlyObservableCollection<CommissionWeekItemViewModel> CommissionWeeks => _commissionWeeks;
		public ReadOnlyObservableCollection<VolumeReportCellViewModel> ReportItems => _reportItems;
		public IObservableCache<CommissionWeekItemViewModel, DateTime> AllCommissionWeeks => _commissionWeekCache;

		[Reactive] public CommissionWeekItemViewModel SelectedWeek { get; set; }
		[Reactive] public VolumeReportCellViewModel SelectedVolumeReportCellViewModel { get; set; }
		/// <summary>
		/// Chooses ascending or descending order on BusinessCenterIndex for ReportItems.
		/// </summary>
		[Reactive] public bool SortAscending { get; set; }
		[Reactive] public DateTimeOffset? LastUpdated { get; private set; }

		private readonly IComparer<VolumeReportCellViewModel> _volumeReportCellViewModelIComparer;
		readonly ObservableAsPropertyHelper<IComparer<VolumeReportCellViewModel>> _selectedSortOrderComparer;
		/// <summary>
		/// Null-conditional because the helper is null until the constructor assigns it.
		/// </summary>
		private IComparer<VolumeReportCellViewModel> SelectedSortOrderComparer => _selectedSortOrderComparer?.Value;

		readonly ObservableAsPropertyHelper<bool> _isBusy;
		public bool IsBusy => _isBusy?.Value ?? false;

		public ReactiveCommand<Unit, IList<DateTime>> LoadCommissionWeeks { get; }
		public ReactiveCommand<DateTime, ReportData> LoadVolumeReport { get; }
		/// <summary>Reloads the selected week's report past the cache; Refresh is true meanwhile.</summary>
		public ReactiveCommand<Unit, ReportData> RefreshData { get; }
		public IObservable<bool> Refresh => RefreshData.IsExecuting;
		public Interaction<string, Unit> ShowErrorMessage { get; }

		private readonly bool _enableEngagedQV;

		/// <summary>
		/// Any dependency left null is resolved from the service locators.
		/// </summary>
		public VolumeReportViewModel(IReportRepository reportRepository = null, IRalvoviaApp ralvoviaApp = null, ViewModelActivator activator = null) : base(activator)
		{
			_commissionWeekCache = new SourceCache<CommissionWeekItemViewModel, DateTime>(x => x.Week);
			_reportItemsCache = new SourceCache<VolumeReportCellViewModel, string>(x => x.MarketLabel);

			SortAscending = true;
			ShowErrorMessage = new Interaction<string, Unit>();
			ralvoviaApp = ralvoviaApp ?? Quaranor.Core.InjectorHelper.Get<IRalvoviaApp>();
			SelectedWeek = null;

			var repo = reportRepository ?? Locator.Current.GetService<IReportRepository>();

			// Create command from repo call
			LoadCommissionWeeks = ReactiveCommand.CreateFromObservable<Unit, IList<DateTime>>(_ => repo.GetCommissionWeeks(false), outputScheduler: RxApp.MainThreadScheduler);
			LoadVolumeReport = ReactiveCommand.CreateFromObservable<DateTime, ReportData>(week => repo.GetVolumeReport(week, false), outputScheduler: RxApp.MainThreadScheduler);
			// With no week selected, the refresh completes empty without error. It passes true
			// where the plain loads pass false.
			RefreshData = ReactiveCommand.CreateFromObservable<Unit, ReportData>(_ => SelectedWeek == null ? Observable.Empty<ReportData>() : repo.GetVolumeReport(SelectedWeek.Week, true), outputScheduler: RxApp.MainThreadScheduler);

			// Handle results or errors of command
			LoadCommissionWeeks
				.Select(weeks => weeks.Select(week => new CommissionWeekItemViewModel(week)))
				.Do(weeks =>
				{
					// Clearing and adding inside one Edit publishes a single change set, so a
					// bound list never shows a half-replaced set of weeks.
					_commissionWeekCache.Edit(list =>
					{
						list.Clear();
						list.AddOrUpdate(weeks);
					});
				})
				.Subscribe(d => SelectedWeek = _commissionWeekCache.Items.OrderByDescending(x => x.Week).FirstOrDefault());

			LoadCommissionWeeks.ThrownExceptions
				.SelectMany(e => ralvoviaApp.HandleException(e))
				.SelectMany(d => ShowErrorMessage.Handle(Properties.AppResources.ErrorMessageLoadingVolumeReportFailed))
				.Subscribe();

			// A load and a refresh share one result path, so both update LastUpdated and replace
			// the rows.
			LoadVolumeReport.Merge(RefreshData)
				.Do(_ => LastUpdated = DateTimeOffset.Now)
				.Select(report => report.Document.Select(row => new VolumeReportCellViewModel(report, row)))
				.Subscribe(items =>
				{
					_reportItemsCache.Edit(list =>
					{
						list.Clear();
						list.AddOrUpdate(items);
					});
				});
			
			// A failure is passed to the app handler first, and the error message is shown only
			// for what that handler emits.
			LoadVolumeReport.ThrownExceptions.Merge(RefreshData.ThrownExceptions)
				.SelectMany(e => ralvoviaApp.HandleException(e))
				.SelectMany(d => ShowErrorMessage.Handle(Properties.AppResources.ErrorMessageLoadingVolumeReportFailed))
				.Subscribe();

			// Clear the list whenever a report starts loading
			LoadVolumeReport.IsExecuting
				.Where(isExecuting => isExecuting)
				.Subscribe(d =>
				{
					// Clear the list
					_reportItemsCache.Edit(list =>
					{
						list.Clear();
					});
				});
			
			_selectedSortOrderComparer = this
				.WhenAnyValue(x => x.SortAscending)
				.Select(isAscending =>
				{
					return isAscending ? SortExpressionComparer<VolumeReportCellViewModel>.Ascending(x => x.BusinessCenterIndex) : SortExpressionComparer<VolumeReportCellViewModel>.Descending(x => x.BusinessCenterIndex);
				})
				.ToProperty(this, x => x.SelectedSortOrderComparer);

			// Load the report whenever a week is selected
			this.WhenAnyValue(x => x.SelectedWeek)
				.Where(x => x != null)
				.Select(x => x.Week)
				.InvokeCommand(LoadVolumeReport);

			// LoadCommissionWeeks
			this.WhenActivated(disposables =>
			{
				// Takes only the first weeks result after activation and loads its first entry,
				// but only while no week has been selected yet.
				this.WhenAnyObservable(x => x.LoadCommissionWeeks).FirstOrDefaultAsync()
					.Select(list => list?.Count > 0 ? list[0] : (DateTime?)null)
					.Where(week => week.HasValue && SelectedWeek == null)
					.InvokeCommand(LoadVolumeReport);

				// Re-activating with weeks already cached skips the repository call.
				if (!_commissionWeekCache.Items.Any())
				{
					// Load the commission weeks if none have been loaded yet
					Observable
						.Return(Unit.Default)
						.InvokeCommand(LoadCommissionWeeks)
						.DisposeWith(disposables);
				}
			});
			
			// Newest week first, marshalled to the main thread before binding.
			_commissionWeekCache.Connect()
				.Sort(SortExpressionComparer<CommissionWeekItemViewModel>.Descending(x => x.Week))
				.ObserveOn(RxApp.MainThreadScheduler)
				.Bind(out _commissionWeeks)
				.Subscribe();
			
			// Busy while either the weeks or the report is loading
			_isBusy = this.WhenAnyObservable(x => x.LoadCommissionWeeks.IsExecuting, x => x.LoadVolumeReport.IsExecuting,
					(weeksIsLoading, reportIsLoading) => weeksIsLoading || reportIsLoading)
				.ToProperty(this, x => x.IsBusy);

			// One shared connection feeds both the selection tracking and the sorted binding
			// below.
			var listOfItems = _reportItemsCache.Connect();

			// when an item is selected, we want to tell the other items we've selected an item
			listOfItems.WhenPropertyChanged(item => item.IsSelected)
				.Where(item => item.Value)
				.Subscribe(item =>
				{
					// old selection
					if (SelectedVolumeReportCellViewModel != null)
					{
						// unselect our current selection
						SelectedVolumeReportCellViewModel.IsSelected = false;
					}
					// update old selected with new selection
					SelectedVolumeReportCellViewModel = item.Sender;
				});

			// Bind our reports data to the reportItems collection, which we'll bind to our datagrid later
			listOfItems
				.Sort(this.WhenAnyValue(x => x.SelectedSortOrderComparer))
				.ObserveOn(RxApp.MainThreadScheduler)
				.Bind(out _reportItems)
				.Subscribe();
		}
	}
}
