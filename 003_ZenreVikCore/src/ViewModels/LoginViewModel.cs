/*
 * Signs a user in either with username and password or with username and token, and reports
 * failures through the ShowErrorMessage interaction. The Login command is enabled only while the
 * mode's required fields are non-blank and no login has succeeded. LoginImpl calls the session
 * service with a predicate on the returned user, and sets HasLoggedIn from the result. On success
 * it stores the chosen mode in preferences and saves the session. Each known failure status maps
 * to its own message, and exceptions go to the app handler followed by a generic authentication
 * error. IsBusy combines a running login with a completed one.
 */
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Web;
using Quaranor.Core;
using Quaranor.Core.Identity;
using Quaranor.Core.Models;
using Quaranor.Core.Services;
using Quaranor.Core.ViewModels;
using Quaranor.Localization.Properties;
using Xamarin.Essentials.Interfaces;

namespace ZenreVik.Core.ViewModels
{
    public class LoginViewModel : ViewModelBase
    {
        /// <summary>
        /// The three stored services are used later by LoginImpl; the app and config are needed
        /// only in the constructor, so they are not kept.
        /// </summary>
        private readonly ISessionManager _sessionManager;
        private readonly ISessionService _sessionService;
        private readonly IPreferences _preferences;

        /// <summary>
        /// Mirrors Login.IsExecuting and feeds IsBusy.
        /// </summary>
        [ObservableAsProperty]
        private bool IsLoggingIn { get; }

        [Reactive]
        private bool HasLoggedIn { get; set; }

        [ObservableAsProperty]
        public bool IsBusy { get; }

        [Reactive]
        public string Username { get; set; }

        [Reactive]
        public string Password { get; set; }

        [Reactive]
        public bool IsLoginWithToken { get; set; }

        [Reactive]
        public string Token { get; set; }

        public Interaction<string, Unit> ShowErrorMessage { get; }

        public ReactiveCommand<Unit, bool> Login { get; }

        public ReactiveCommand<Unit, Unit> ForgotPassword { get; }

        public LoginViewModel(
            ISessionManager sessionManager = null,
            ISessionService sessionService = null,
            IPreferences preferences = null,
            IRalvoviaApp ralvoviaApp = null,
            Config config = null,
            IScheduler interactionScheduler = null,
            ViewModelActivator activator = null) : base(activator)
        {
            _sessionManager = sessionManager ?? InjectorHelper.Get<ISessionManager>();
            _sessionService = sessionService ?? InjectorHelper.Get<ISessionService>();
            _preferences = preferences ?? InjectorHelper.Get<IPreferences>();
            ralvoviaApp = ralvoviaApp ?? InjectorHelper.Get<IRalvoviaApp>();
            config = config ?? InjectorHelper.Get<Config>();

            // The interaction scheduler can be injected; otherwise handlers run on the main
            // thread.
            ShowErrorMessage = new Interaction<string, Unit>(interactionScheduler ?? RxApp.MainThreadScheduler);

            // CanLogin is recomputed whenever any of the five values changes.
            var canLogin = this.WhenAnyValue(
                x => x.Username,
                x => x.Password,
                x => x.HasLoggedIn,
                x => x.IsLoginWithToken,
                x => x.Token,
                CanLogin);

            Login = ReactiveCommand.CreateFromObservable<Unit, bool>(
                _ => LoginImpl(),
                canLogin,
                RxApp.MainThreadScheduler);

            // Exceptions from authentication or from saving the session end here, so the user sees
            // the generic message after the app handler runs.
            Login
                .ThrownExceptions
                .SelectMany(e => ralvoviaApp.HandleException(e))
                .SelectMany(_ => HandleShowErrorMessage(SharedResources.ErrorMessageCouldNotAuthenticate))
                .Subscribe();

            // IsBusy also stays true once HasLoggedIn is set, so the screen remains busy after a
            // successful login whose session was saved.
            Login
                .IsExecuting
                .ToPropertyEx(this, x => x.IsLoggingIn);

            // Uses the static Xamarin.Essentials browser with the configured URL; its failures go
            // only to the app handler, and no message is shown.
            ForgotPassword = ReactiveCommand
                .CreateFromTask(() => Xamarin.Essentials.Browser.OpenAsync(config.ForgotPasswordUrl));

            ForgotPassword
                .ThrownExceptions
                .SelectMany(e => ralvoviaApp.HandleException(e))
                .Subscribe();

            this.WhenAnyValue(
                    x => x.IsLoggingIn,
                    x => x.HasLoggedIn,
                    (loggingIn, loggedIn) => loggingIn || loggedIn)
                .ToPropertyEx(this, x => x.IsBusy);
        }

        /// <summary>
        /// Whitespace counts as empty. Example: username "a", password "  ", password mode gives
        /// false. In token mode the password is ignored, so username "a" with token "t" gives true.
        /// </summary>
        private static bool CanLogin(
            string username, 
            string password, 
            bool loggedIn, 
            bool isLoginWithToken,
            string token)

        {
            if (isLoginWithToken)
            {
                return !string.IsNullOrWhiteSpace(username) && !string.IsNullOrWhiteSpace(token) && !loggedIn;
            }
            else
            {
                return !string.IsNullOrWhiteSpace(username) && !string.IsNullOrWhiteSpace(password) && !loggedIn;
            }
        }

        /// <summary>
        /// The mode is read once per execution, so toggling IsLoginWithToken mid-login does not
        /// switch branches.
        /// </summary>
        private IObservable<bool> LoginImpl() =>
            Observable.Return(IsLoginWithToken)
                .SelectMany(isLoginWithToken =>
                {
                    if (isLoginWithToken)
                    {
                        // The predicate passed for token login requires both country "CN" and a
                        // user Id that exactly matches the typed Username.
                        return _sessionService.AuthenticateWithToken(Username, Token, (User user) => user.Country == "CN" && Username.Equals(user.Id));
                    }
                    else
                    {
                        // The password path's predicate checks only the country.
                        return _sessionService.Authenticate(Username, Password, (User user) => user.Country == "CN");
                    }
                })
                .Do(session => HasLoggedIn = session.IsAuthenticated)
                .SelectMany(session =>
                {
                    // HasLoggedIn is set just before this step, which disables Login for the rest
                    // of this view model's life unless saving the session fails.
                    if (session.IsAuthenticated)
                    {
                        // Written before the save, so the preference stays set even if saving the
                        // session then fails.
                        _preferences.Set(Constants.PreferenceKeyIsUsingSwitchUser, IsLoginWithToken);

                        // The command yields true only after the session has been saved. A save
                        // failure clears HasLoggedIn, so the user can retry, and reaches
                        // ThrownExceptions.
                        return _sessionManager.SaveSession(session)
                            .Do(_ => { }, _ => HasLoggedIn = false)
                            .Select(_ => session.IsAuthenticated);
                    }
                    else
                    {
                        // A status not listed here falls through to the final return and yields
                        // false without any message.
                        switch (session.Status)
                        {
                            case Session.Statuses.CouldNotAuthenticateAtThisTime:
                                // The result is session.IsAuthenticated, false on this path,
                                // emitted once the error interaction has been handled.
                                return HandleShowErrorMessage(SharedResources.ErrorMessageCouldNotAuthenticate, session);
                            case Session.Statuses.InvalidUserNameOrPassword:
                                return HandleShowErrorMessage(SharedResources.ErrorMessageInvalidUsernameOrPassword, session);
                            case Session.Statuses.UserNotAllowed:
                                return HandleShowErrorMessage(SharedResources.ErrorMessageUserNotAllowed, session);
                        }
                    }

                    return Observable.Return(false);
                });

        private IObservable<Unit> HandleShowErrorMessage(string message) =>
            ShowErrorMessage.Handle(message);

        /// <summary>
        /// Lets a failure message end the login stream with the session's authentication flag as
        /// the command's result.
        /// </summary>
        private IObservable<bool> HandleShowErrorMessage(string message, Session session) =>
            HandleShowErrorMessage(message).Select(_ => session.IsAuthenticated);
    }
}
