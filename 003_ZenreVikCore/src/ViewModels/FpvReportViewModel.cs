/*
 * Loads an FPV report, turns its summary entries into display strings and its document rows into
 * cell view models shown in Rows. LoadFpvReport and RefreshData fetch the report with a false and
 * a true flag, and their results go through one shared pipeline. That pipeline fills the summary
 * properties, replaces the contents of the row cache in one edit, and raises an alert when nothing
 * is available. Failures from either command go to the app's exception handler and then to an
 * error interaction. Activation starts a load only while the row cache is empty.
 */
using ZenreVik.Core.Repositories;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Quaranor.Core;
using Quaranor.Core.Models.Reports;
using Quaranor.Core.ViewModels;
using Xamarin.Essentials.Interfaces;

namespace ZenreVik.Core.ViewModels
{
    public class FpvReportViewModel : ViewModelBase
    {
        private const string SummaryKeyTotalAvailable = "totalAvailable";
        private const string SummaryKeyTotalNewThisMonth = "totalNewThisMonth";
        private const string SummaryKeyPeriod = "period";
        private const string SummaryKeyCspAmount = "totalAmountAvailable";

        /// <summary>
        /// Source of truth for Rows; only the pipeline and the load-start clear write to it.
        /// </summary>
        private readonly SourceCache<FpvReportCellViewModel, int> _rowsCache;
        private readonly ReadOnlyObservableCollection<FpvReportCellViewModel> _rows;

        public ReadOnlyObservableCollection<FpvReportCellViewModel> Rows => _rows;

        [Reactive]
        public string TotalAvailable { get; private set; }

        [Reactive]
        public string TotalNewThisMonth { get; private set; }

        [Reactive]
        public string PeriodString { get; private set; }

        [Reactive]
        public string CspAmountString { get; private set; }

        [Reactive]
        public DateTimeOffset? LastUpdated { get; private set; }

        [ObservableAsProperty]
        public string ShopUrl { get; }

        [ObservableAsProperty]
        public bool IsBusy { get; }

        public ReactiveCommand<Unit, ReportData> LoadFpvReport { get; }
        /// <summary>Reloads the report past the cache; ShowSwipeRefresh is true meanwhile.</summary>
        public ReactiveCommand<Unit, ReportData> RefreshData { get; }
        public IObservable<bool> ShowSwipeRefresh => RefreshData.IsExecuting;
        public ReactiveCommand<Unit, Unit> ShopSelected { get; }

        public Interaction<string, Unit> ShowAlertMessage { get; }
        public Interaction<string, Unit> ShowErrorMessage { get; }

        public FpvReportViewModel(
            IReportRepository reportRepository = null,
            IRalvoviaApp ralvoviaApp = null,
            Config config = null,
            IBrowser browser = null,
            ViewModelActivator activator = null) : base(activator)
        {
            // Rows are keyed by their hash code, so two rows with equal hash codes share one key,
            // and AddOrUpdate keeps only the last of them.
            _rowsCache = new SourceCache<FpvReportCellViewModel, int>(x => x.GetHashCode());
            TotalAvailable = "";

            ShowAlertMessage = new Interaction<string, Unit>();
            ShowErrorMessage = new Interaction<string, Unit>();

            // Any dependency not passed in is taken from InjectorHelper, so tests can supply their
            // own.
            var app = ralvoviaApp ?? InjectorHelper.Get<IRalvoviaApp>();
            var repo = reportRepository ?? InjectorHelper.Get<IReportRepository>();
            config = config ?? InjectorHelper.Get<Config>();
            browser = browser ?? InjectorHelper.Get<IBrowser>();

            config.GetHuiShopUrl().ToPropertyEx(this, x => x.ShopUrl);

            // Opens whatever ShopUrl holds when the command runs, which is the latest value the
            // config observable has produced.
            ShopSelected = ReactiveCommand
                .CreateFromTask(() => browser.OpenAsync(this.ShopUrl));

            var rowsConnection = _rowsCache.Connect()
                        .ObserveOn(RxApp.MainThreadScheduler);

            // The 25 is DynamicData's reset threshold: a change set larger than that reaches the
            // bound collection as one reset instead of item-by-item notifications.
            rowsConnection.Bind(out _rows, 25)
                .Subscribe();

            LoadFpvReport = ReactiveCommand.CreateFromObservable<Unit, ReportData>(
                _ => repo.GetFpvReport(false),
                outputScheduler: RxApp.MainThreadScheduler);
            RefreshData = ReactiveCommand.CreateFromObservable<Unit, ReportData>(
                _ => repo.GetFpvReport(true),
                outputScheduler: RxApp.MainThreadScheduler);

            LoadFpvReport.Merge(RefreshData)
                .Do(report =>
                {
                    // A missing or empty entry becomes "0", so the alert check further down treats
                    // both as nothing available.
                    if (report.Summary.TryGetValue(SummaryKeyTotalAvailable, out var value))
                    {
                        var available = Convert.ToString(value);
                        available = string.IsNullOrEmpty(available) ? "0" : available;
                        this.TotalAvailable = available;
                    } else
                    {
                        this.TotalAvailable = "0";
                    }
                })
                .Do(report =>
                {
                    // Unlike the other fields, a missing entry leaves the previous
                    // TotalNewThisMonth in place.
                    if (report.Summary.TryGetValue(SummaryKeyTotalNewThisMonth, out var value))
                    {
                        this.TotalNewThisMonth = Convert.ToString(value);
                    }
                    PeriodString = report.Summary.TryGetValue(SummaryKeyPeriod, out var period) ? Convert.ToString(period) : "";
                    CspAmountString = report.Summary.TryGetValue(SummaryKeyCspAmount, out var amount) ? Convert.ToString(amount) : "";
                    // Records the device time when the report arrived, not a time taken from the
                    // report itself.
                    LastUpdated = DateTimeOffset.Now;
                })
                .Select(report => report.Document.Select(row => new FpvReportCellViewModel(report, row, ShopUrl, browser)))
                .Do(items =>
                {
                    // Clearing and adding inside one Edit yields a single change set, so the view
                    // never sees an empty list between the two steps.
                    _rowsCache.Edit(list =>
                    {
                        list.Clear();
                        list.AddOrUpdate(items);
                    });
                })
                .SelectMany(d =>
                {
                    // Example: TotalAvailable "0" waits for the alert handler before completing,
                    // while "12" continues at once with a Unit.
                    return string.IsNullOrEmpty(TotalAvailable) || TotalAvailable.Equals("0") ? ShowAlertMessage.Handle(Properties.AppResources.NoFPVToDisplay) : Observable.Return(default(Unit));
                })
                .Subscribe();

            LoadFpvReport
                .ThrownExceptions.Merge(RefreshData.ThrownExceptions)
                .SelectMany(e => app.HandleException(e))
                .SelectMany(d => ShowErrorMessage.Handle(Properties.AppResources.ErrorMessageLoadingReportFailed))
                .Subscribe();

            // Only LoadFpvReport empties the rows when it starts; RefreshData keeps the old rows
            // visible until the new ones replace them.
            this.WhenAnyObservable(x => x.LoadFpvReport.IsExecuting)
                .Where(isExecuting => isExecuting)
                .Subscribe(isExecuting => _rowsCache.Clear());

            // IsBusy follows LoadFpvReport alone; refresh progress is shown through
            // ShowSwipeRefresh.
            this.WhenAnyObservable(x => x.LoadFpvReport.IsExecuting).ToPropertyEx(this, x => x.IsBusy);

            this.WhenActivated(disposables =>
            {
                // Returning to an already filled view does not fetch the report again.
                if (!_rowsCache.Items.Any())
                {
                    Observable.Return(Unit.Default)
                        .InvokeCommand(LoadFpvReport)
                        .DisposeWith(disposables);
                }
            });
        }
    }
}
