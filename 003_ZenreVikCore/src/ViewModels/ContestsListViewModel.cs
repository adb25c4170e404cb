/*
 * Loads contests through LoadContests into a cache keyed by contest id, and turns each contest
 * into a ContestCellViewModel. One shared stream of those cells feeds the title-sorted list that
 * the view binds to, and it also handles each cell's open and opt-in commands. Opening a contest
 * opens its URL in the browser. Opting in calls the contest service, records the result on the
 * contest, shows a message, and reloads past the cache only on success. Errors go through
 * HandleException, which passes them to the app and then shows a message.
 */
using ZenreVik.Core.Models;
using ZenreVik.Core.Repositories;
using DynamicData;
using DynamicData.Binding;
using Akavache;
using Newtonsoft.Json;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using ZenreVik.Core.Properties;
using Quaranor.Core;
using Quaranor.Core.ViewModels;
using Xamarin.Essentials.Interfaces;
using Quaranor.Localization.Properties;
using ZenreVik.Core.Services;

namespace ZenreVik.Core.ViewModels
{
    public class ContestsListViewModel : ViewModelBase
    {
        private readonly IRalvoviaApp _ralvoviaApp;

        /// <summary>
        /// Keyed by ContestId, so a later contest with the same id replaces the earlier one instead
        /// of adding a second cell.
        /// </summary>
        private readonly SourceCache<Contest, int> _contestCache = new SourceCache<Contest, int>(x => x.ContestId);
        private readonly ReadOnlyObservableCollection<ContestCellViewModel> _contests;
        public ReadOnlyObservableCollection<ContestCellViewModel> Contests => _contests;

        public ContestsListViewModel(
            IContestRepository contestRepository = null,
            IContestService contestService = null,
            IRalvoviaApp ralvoviaApp = null,
            IBrowser browser = null,
            Config config = null,
            ViewModelActivator activator = null,
            IScheduler scheduler = null) : base(activator)
        {
            _ralvoviaApp = ralvoviaApp ?? InjectorHelper.Get<IRalvoviaApp>();
            contestRepository = contestRepository ?? InjectorHelper.Get<IContestRepository>();
            contestService = contestService ?? InjectorHelper.Get<IContestService>();
            browser = browser ?? InjectorHelper.Get<IBrowser>();
            config = config ?? InjectorHelper.Get<Config>();
            scheduler = scheduler ?? RxApp.MainThreadScheduler;
            ShowErrorMessage = new Interaction<string, Unit>(scheduler);
            ShowOptInMessage = new Interaction<string, Unit>(scheduler);

            // Publish lets the three subscriptions below share one Transform, so each contest gets
            // a single cell view model; nothing flows until shared.Connect is called.
            var shared = _contestCache.Connect()
                .Transform(contest => new ContestCellViewModel(contest, config))
                .Publish();

            shared
                .Sort(SortExpressionComparer<ContestCellViewModel>.Ascending(x => x.Title))
                .ObserveOn(RxApp.MainThreadScheduler)
                .Bind(out _contests)
                .Subscribe();

            shared
                .MergeManyItems(x => x.GoToContestInfo)
                // FromAsync turns a browser that throws at once into an error caught per tap, so a
                // failed open leaves the next tap working.
                .SelectMany(x => Observable.FromAsync(() => browser.OpenAsync(x.Item.ContestUrl))
                    .Catch<Unit, Exception>(e => HandleException(e, SharedResources.Error)))
                .Subscribe();

            // Each cell's OptIn runs the service call, then one message interaction, then maybe a
            // reload, all inside one SelectMany, so the Catch below ends only that tap's chain.
            shared
                .MergeManyItems(x => x.OptIn)
                .SelectMany(x => contestService.OptIn(x.Item.Id)
                    .Do(result =>
                    {
                        x.Item.IsOptedIn = result.OptInSuccess;
                    })
                .SelectMany(result =>
                {
                    if (!result.OptInSuccess)
                    {
                        // A failed opt-in shows the server's message and becomes false, which
                        // skips the reload below.
                        return ShowErrorMessage.Handle(result.ResponseMessage)
                            .Select(_ => false);
                    }

                    return ShowOptInMessage.Handle(AppResources.OptInMessage)
                        .Select (_ => true);
                })
                .SelectMany(success =>
                {
                    if (!success) return Observable.Return(Unit.Default);

                    // Passing true reloads past the cache, so the list picks up the server's state
                    // after a successful opt-in.
                    return LoadContests.Execute(true)
                        .Select(_ => Unit.Default);
                })
                // Caught per tap, so a failed opt-in leaves the next tap working.
                .Catch<Unit, Exception>(e => HandleException(e, AppResources.ErrorMessageOptingIntoContestFailed)))
                .Subscribe();

            // Connected only after all three subscriptions exist, so none of them misses the first
            // change sets.
            shared.Connect();

            // A null argument counts as false, which lets the repository use its cache.
            LoadContests = ReactiveCommand.CreateFromObservable((bool? bypassCache) => contestRepository.GetContests(bypassCache ?? false), outputScheduler: RxApp.MainThreadScheduler);
            
            LoadContests
                .Do(contests =>
                {
                    // Clearing and adding inside one Edit gives subscribers a single change set.
                    // Contests missing from the new result are dropped rather than kept as stale
                    // cells.
                    _contestCache.Edit(list =>
                    {
                        list.Clear();
                        list.AddOrUpdate(contests);
                    });
                })
                .Do(_ => LastUpdated = DateTimeOffset.Now)
                .Select(_ => Unit.Default)
                .Subscribe();

            // LoadContests reports its own failures, so the refresh just ends on one.
            RefreshData = ReactiveCommand.CreateFromObservable(() => LoadContests.Execute(true)
                .Catch(Observable.Empty<IList<Contest>>()));

            // Any exception from a LoadContests run, including one started by RefreshData or an
            // opt-in, shows the loading-failed message.
            LoadContests
                .ThrownExceptions
                .SelectMany(e => HandleException(e, AppResources.ErrorMessageLoadingContestsFailed))
                .Subscribe();

            this.WhenAnyObservable(x => x.LoadContests.IsExecuting)
                .ToPropertyEx(this, x => x.IsBusy);

            // Tracks the count of the latest result only, so IsEmpty stays false until a load has
            // finished.
            this.WhenAnyObservable(x => x.LoadContests)
                .Select(x => x.Count == 0)
                .ToPropertyEx(this, x => x.IsEmpty);

            // Loads with the cache allowed only when the cache holds no contests, so reactivating
            // a filled view does not fetch again.
            this.WhenActivated(disposables =>
            {
                if(_contestCache.Items.Any() == false)
                    Observable.Return(false)
                        .InvokeCommand(LoadContests)
                        .DisposeWith(disposables);
            });
        }

        [ObservableAsProperty] public bool IsBusy { get; } = false;

        /// <summary>
        /// The message is shown only after the app's handler emits, and the returned observable
        /// emits once the view handles the interaction.
        /// </summary>
        internal IObservable<Unit> HandleException(Exception e, string errorMessage)
        {
            return _ralvoviaApp.HandleException(e)
                .SelectMany(_ => ShowErrorMessage.Handle(errorMessage));
        }

        [ObservableAsProperty] public bool IsEmpty { get; } = false;

        public ReactiveCommand<bool?, IList<Contest>> LoadContests { get; }
        /// <summary>Reloads the contests past the cache; ShowSwipeRefresh is true meanwhile.</summary>
        public ReactiveCommand<Unit, IList<Contest>> RefreshData { get; }
        public IObservable<bool> ShowSwipeRefresh => RefreshData.IsExecuting;
        [Reactive] public DateTimeOffset? LastUpdated { get; private set; }
        public Interaction<string, Unit> ShowErrorMessage { get; }
        public Interaction<string, Unit> ShowOptInMessage { get; }
    }
}
