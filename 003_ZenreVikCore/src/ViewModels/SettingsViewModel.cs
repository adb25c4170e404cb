/*
 * Backs a settings screen. It exposes the session's user ID, the app version and build, and the
 * user's market, and it offers commands for logout, legal info, licenses and feedback by email or
 * phone. Commands that need the platform do not open anything themselves. They raise Interactions
 * that the view must handle, and each command completes with that handler's result. UserId,
 * AppVersion and AppBuild are read once in the constructor, while UserMarket follows the session's
 * user stream.
 */
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive;
using System.Reactive.Linq;
using Quaranor.Core;
using Quaranor.Core.App;
using Quaranor.Core.Identity;
using Quaranor.Core.Models;
using Quaranor.Core.ViewModels;
using Quaranor.Core.Utils;
using Quaranor.Localization;
using Quaranor.Localization.Properties;
using ZenreVik.Core.Properties;

namespace ZenreVik.Core.ViewModels
{
    public class SettingsViewModel : ViewModelBase
    {
        public string RalvoviaFeedbackPhoneNumber { get; } = "400-555-0100";
        public string RalvoviaFeedbackEmail { get; } = "feedback@support.example";

        [Reactive] public string UserId { get; private set; }
        [Reactive] public string AppVersion { get; private set; }
        [Reactive] public string AppBuild { get; private set; }
        [ObservableAsProperty] public string UserMarket { get; }

        public ReactiveCommand<Unit, Unit> Logout { get; }
        public ReactiveCommand<Unit, Unit> ShowLegalInfo { get; }
        public ReactiveCommand<Unit, Unit> ShowLicenses { get; }
        public ReactiveCommand<Unit, Unit> SubmitFeedbackEmail { get; }
        public ReactiveCommand<Unit, Unit> SubmitFeedbackCall { get; }

        /// <summary>
        /// Each Interaction needs a handler registered by the view. Calling Handle with no handler
        /// registered throws, and the error surfaces through the calling command's
        /// ThrownExceptions.
        /// </summary>
        public Interaction<EmailMessage, Unit> OpenEmailApp { get; } = new Interaction<EmailMessage, Unit>();
        public Interaction<string, Unit> OpenPhoneApp { get; } = new Interaction<string, Unit>();
        public Interaction<string, Unit> OpenLink { get; } = new Interaction<string, Unit>();
        public Interaction<Unit, Unit> OpenLicenses { get; } = new Interaction<Unit, Unit>();

        public SettingsViewModel(
            ISessionManager sessionManager = null,
            IApp app = null,
            IDevice device = null,
            ICultureConverter cultureConverter = null,
            ViewModelActivator activator = null) : base(activator)
        {
            sessionManager = sessionManager ?? InjectorHelper.Get<ISessionManager>();
            cultureConverter = cultureConverter ?? InjectorHelper.Get<ICultureConverter>();

            // This is read once here, and later changes to the session's user ID are not reflected
            // because nothing else assigns it.
            UserId = sessionManager.UserId;

            app = app ?? InjectorHelper.Get<IApp>();
            AppVersion = app.Version;
            AppBuild = app.Build;

            device = device ?? InjectorHelper.Get<IDevice>();

            // Null users are filtered out, so UserMarket keeps its previous value, which starts as
            // null, until a non-null user arrives.
            sessionManager.GetUser()
                .Where(user => user != null)
                .Select(user => user.Country)
                .ToPropertyEx(this, x => x.UserMarket);

            Logout = ReactiveCommand.CreateFromObservable(() => sessionManager.InvalidateSession());
            ShowLegalInfo = ReactiveCommand.CreateFromObservable<Unit, Unit>(_ => OpenLink.Handle("https://legal.example/static/images/cn/Business/Compliance/政策与程序.pdf"));
            ShowLicenses = ReactiveCommand.CreateFromObservable<Unit, Unit>(_ => OpenLicenses.Handle(Unit.Default));

            SubmitFeedbackEmail = ReactiveCommand.CreateFromObservable<Unit, Unit>(_ =>
            {
                // UserMarket may still be null at this point if the user observable has not
                // produced a user yet. UserId, version and culture name are read when the command
                // runs, not at construction.
                var emailMessage = EmailMessageUtil.CreateFeedbackEmail(
                    app,
                    RalvoviaFeedbackEmail,
                    AppResources.FeedbackEmailSubject,
                    SharedResources.FeedbackEmailBody,
                    device,
                    UserId,
                    UserMarket,
                    cultureConverter.GetCurrentCultureInfo().Name);

                return OpenEmailApp.Handle(emailMessage);
            });

            // The number is passed as the Interaction input, and placing the call is left to the
            // view's handler.
            SubmitFeedbackCall = ReactiveCommand.CreateFromObservable<Unit, Unit>(_ => OpenPhoneApp.Handle(RalvoviaFeedbackPhoneNumber));
        }
    }
}
