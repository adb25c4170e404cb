/*
 * Loads the ABCC report on each activation and exposes it as rows sorted by market label.
 * Repository items go into a cache keyed by BusinessCenterIndex. The cache feeds a pipeline that
 * wraps each item in a row view model, disposes rows on removal, then sorts and binds them on the
 * main thread. IsBusy is set for the length of each load. A failed load shows an error through
 * ShowErrorMessage, then clears the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Security.Principal;
using DynamicData;
using DynamicData.Binding;
using Newtonsoft.Json;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Refit;
using Splat;
using Quaranor.Core;
using Quaranor.Core.Extensions.IObservableExtensions;
using Quaranor.Core.Extensions.ReactiveExtensions;
using Quaranor.Core.Extensions.DateTimeExtensions;
using Quaranor.Core.ViewModels;
using static Quaranor.Core.InjectorHelper;
using ZenreVik.Core.Services;
using ZenreVik.Core.Models;
using ZenreVik.Core.Properties;
using ZenreVik.Core.Repositories;

namespace ZenreVik.Core.ViewModels
{
    public class AbccReportViewModel : ViewModelBase
    {
        private readonly IReportRepository _reportRepository;
        private readonly SourceCache<AbccReportItem, int> _reportItemsCache = new SourceCache<AbccReportItem, int>(x => x.BusinessCenterIndex);
        private readonly ReadOnlyObservableCollection<AbccReportCellViewModel> _reportItems;

        public ReadOnlyObservableCollection<AbccReportCellViewModel> ReportItems => _reportItems;

        [Reactive]
        public bool IsBusy { get; private set; }

        public Interaction<string, Unit> ShowErrorMessage { get; } = new Interaction<string, Unit>(RxApp.MainThreadScheduler);

        public AbccReportViewModel(IReportRepository reportRepository = null, ViewModelActivator activator = null) : base(activator)
        {
            _reportRepository = reportRepository ?? Get<IReportRepository>();

            _reportItemsCache
                .Connect()
                .Transform(reportItem => new AbccReportCellViewModel(reportItem))
                .DisposeMany()
                .Sort(SortExpressionComparer<AbccReportCellViewModel>.Ascending(x => x.MarketLabel))
                .ObserveOn(RxApp.MainThreadScheduler)
                .Bind(out _reportItems)
                .Subscribe();
            
            // Each activation starts a new load. Disposing d on deactivation drops a load that is
            // still running.
            this.WhenActivated(d =>
            {
                Observable.Return(Unit.Default)
                    .Do(_ => IsBusy = true)
                    .SelectMany(_ => _reportRepository.GetAbccReport().LoggedAnalyticsCatch(this, (Exception e) => ShowErrorMessage
                        .HandleSafely(AppResources.ErrorMessageLoadingReportFailed, this)
                        .Select(___ => new List<AbccReportItem>())))
                    .Do(reportItems => _reportItemsCache.EditDiff(reportItems, EqualityComparer<AbccReportItem>.Default))
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(_ => IsBusy = false)
                    .DisposeWith(d);
            });
        }
    }
}
