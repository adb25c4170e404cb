/*
 * Decides the value of IsFpvVisible. On each activation it runs two commands, one loading the
 * current user and one loading the FPV report, and either result can set the flag to true. Nothing
 * here sets it back to false, so it stays true for the view model's lifetime. Failures from both
 * commands go to the app's exception handler.
 */
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Quaranor.Core;
using Quaranor.Core.App;
using Quaranor.Core.Identity;
using Quaranor.Core.Models;
using Quaranor.Core.Models.Reports;
using Quaranor.Core.ViewModels;
using ZenreVik.Core.Repositories;

namespace ZenreVik.Core.ViewModels
{
    public class MainViewModel : ViewModelBase
    {
        [Reactive] public bool IsFpvVisible { get; private set; }

        ReactiveCommand<Unit, User> LoadUser { get; }
        ReactiveCommand<Unit, ReportData> LoadFpvReport { get; }

        public MainViewModel(
            ISessionManager sessionManager = null,
            IReportRepository reportRepository = null,
            IRalvoviaApp app = null,
            ViewModelActivator viewModelActivator = null) : base(viewModelActivator)
        {
            // Any dependency not passed in is resolved from the injector, so callers may supply
            // some, all or none of them.
            sessionManager = sessionManager ?? InjectorHelper.Get<ISessionManager>();
            reportRepository = reportRepository ?? InjectorHelper.Get<IReportRepository>();
            app = app ?? InjectorHelper.Get<IRalvoviaApp>();

            LoadUser = ReactiveCommand.CreateFromObservable<Unit, User>(_ => sessionManager.GetUser());
            LoadUser.Where(user => user != null).Subscribe(user =>
            {
                // A user whose IsCpc is false leaves the flag unchanged, so the report command can
                // still set it.
                if (user.IsCpc)
                {
                    IsFpvVisible = true;
                }
            });

            // Subscribing to ThrownExceptions sends command failures to the app handler instead of
            // ReactiveUI's default exception handler.
            LoadUser.ThrownExceptions.SelectMany(app.HandleException).Subscribe();

            LoadFpvReport = ReactiveCommand.CreateFromObservable<Unit, ReportData>(_ => reportRepository.GetFpvReport(false));
            LoadFpvReport.Subscribe(report =>
            {
                // The null-conditional makes a null report compare as false, so a missing report
                // leaves visibility unchanged.
                if (report?.RecordCount > 0)
                {
                    IsFpvVisible = true;
                }
            });

            LoadFpvReport.ThrownExceptions.SelectMany(app.HandleException).Subscribe();

            this.WhenActivated((CompositeDisposable disposables) =>
            {
                // Both commands fire on every activation and run independently; either result
                // alone is enough to set IsFpvVisible.
                Observable.Return(Unit.Default).InvokeCommand(this, x => x.LoadUser);
                Observable.Return(Unit.Default).InvokeCommand(this, x => x.LoadFpvReport);
            });
        }
    }
}
