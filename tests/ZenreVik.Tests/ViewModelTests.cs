/*
 * Runs the app's view models against a local server started fresh in each test by
 * TestApp.StartWithServer. Most tests sign in a known user, build a view model, activate it and
 * wait with TestApp.Until for its asynchronous loading before asserting. Messages and OpenedUrls
 * record what the view models send through interactions and Browser.Opened, so tests can check
 * dialogs and links without any UI. Services come from InjectorHelper, so the session and
 * preferences the view models change are the same ones the assertions read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Akavache.Sqlite3;
using Quaranor.Core;
using Quaranor.Core.Cache;
using Quaranor.Core.Identity;
using Quaranor.Core.Services;
using Quaranor.Localization.Properties;
using Quaranor.StubServer;
using ReactiveUI;
using Xamarin.Essentials;
using ZenreVik.Core;
using ZenreVik.Core.Models;
using ZenreVik.Core.Properties;
using ZenreVik.Core.Repositories;
using ZenreVik.Core.Services;
using ZenreVik.Core.ViewModels;
using Xunit;

namespace ZenreVik.Tests
{
    /// <summary>The app's view models over the real services and the backend stand-in.</summary>
    public class ViewModelTests
    {
        /// <summary>
        /// Registers a handler that records each input and completes the interaction with
        /// Unit.Default. ReactiveUI throws when no handler sets an output, so the view model's call
        /// finishes normally. The list fills as the view model raises the interaction, so tests
        /// read it only after awaiting the command or waiting with Until.
        /// </summary>
        private static List<string> Messages(Interaction<string, Unit> interaction)
        {
            var messages = new List<string>();
            interaction.RegisterHandler(i => { messages.Add(i.Input); i.SetOutput(Unit.Default); });
            return messages;
        }

        /// <summary>
        /// Adds a handler to Browser.Opened so each opened URL is appended to a fresh list. Tests
        /// call this before triggering the command that opens the page.
        /// </summary>
        private static List<string> OpenedUrls()
        {
            var urls = new List<string>();
            Browser.Opened += urls.Add;
            return urls;
        }

        [Fact]
        public async Task LoginWithPassword()
        {
            await using var server = await TestApp.StartWithServer();
            var vm = new LoginViewModel();
            var messages = Messages(vm.ShowErrorMessage);

            // With only the username set, Login cannot run. Once a password is also set, it can,
            // so both fields gate the command.
            vm.Username = "7001234";
            Assert.False(await vm.Login.CanExecute.FirstAsync());
            vm.Password = "wrong";
            Assert.True(await vm.Login.CanExecute.FirstAsync());
            // A rejected sign-in makes Execute return false. The reason is reported through
            // ShowErrorMessage, so the last recorded message is checked.
            Assert.False(await vm.Login.Execute());
            Assert.Equal(SharedResources.ErrorMessageInvalidUsernameOrPassword, messages.Last());

            // These credentials are accepted but the user is refused, and a different message is
            // shown. This separates a failed login from a login for a user who is not allowed.
            vm.Username = "8004567";
            vm.Password = "ann-2025";
            Assert.False(await vm.Login.Execute());
            Assert.Equal(SharedResources.ErrorMessageUserNotAllowed, messages.Last());

            vm.Username = "7001234";
            vm.Password = "wei-2025";
            // Preferences.Get is given a default of true, so reading false proves the password
            // login stored the switch-user flag. After success, Login stays disabled and IsBusy
            // stays true.
            Assert.True(await vm.Login.Execute());
            Assert.Equal("7001234", InjectorHelper.Get<ISessionManager>().UserId);
            Assert.False(Preferences.Get(Constants.PreferenceKeyIsUsingSwitchUser, true));
            Assert.False(await vm.Login.CanExecute.FirstAsync());
            Assert.True(vm.IsBusy);

            // A server that can't sign anyone in at this time.
            var elsewhere = new LoginViewModel(sessionService: new HttpSessionService(config: TestApp.ConfigAt(server.GetHttpAddress() + "/missing/")));
            var elsewhereMessages = Messages(elsewhere.ShowErrorMessage);
            elsewhere.Username = "7001234";
            elsewhere.Password = "wei-2025";
            Assert.False(await elsewhere.Login.Execute());
            Assert.Equal(new[] { SharedResources.ErrorMessageCouldNotAuthenticate }, elsewhereMessages);
        }

        [Fact]
        public async Task LoginWithToken()
        {
            await using var server = await TestApp.StartWithServer();
            // Gets a real token by calling the session service directly, so the token login below
            // has something valid to send.
            var token = (await InjectorHelper.Get<ISessionService>().Authenticate("7002345", "mei-2025")).Token;
            // In token mode an empty password is allowed, but with no token Login still cannot
            // run.
            var vm = new LoginViewModel { IsLoginWithToken = true, Username = "7002345", Password = "" };
            Assert.False(await vm.Login.CanExecute.FirstAsync());

            vm.Token = token;
            Assert.True(await vm.Login.Execute());
            Assert.Equal("7002345", InjectorHelper.Get<ISessionManager>().UserId);
            // The default here is false, so reading true shows that token login writes the
            // switch-user flag the other way from password login.
            Assert.True(Preferences.Get(Constants.PreferenceKeyIsUsingSwitchUser, false));
        }

        [Fact]
        public async Task AppInitialisationRefreshesAnOldUser()
        {
            await using var server = await TestApp.StartWithServer();
            await TestApp.SignIn("7001234", "wei-2025");
            // The cast exposes the SQLite connection so the test can edit the cache table
            // directly.
            var systemCache = (SQLitePersistentBlobCache)InjectorHelper.Get<ICacheFactory>().GetSystemCache();
            // Backdates the cached "user" entry by four days, stored as UTC ticks, to make the
            // stored user old. Initialize is then expected to refresh it, so the session no longer
            // reports the user as expired.
            systemCache.Connection.Execute("UPDATE CacheElement SET CreatedAt = ? WHERE Key = ?", DateTimeOffset.UtcNow.AddDays(-4).UtcTicks, "user");

            await InjectorHelper.Get<IRalvoviaApp>().Initialize;
            Assert.False(await InjectorHelper.Get<ISessionManager>().IsUserExpired());
        }

        [Theory]
        [InlineData("7002345", "mei-2025", true)]  // a CPC user
        [InlineData("7001234", "wei-2025", true)]  // the FPV report has records
        [InlineData("7003456", "jun-2025", false)]
        public async Task MainViewShowsFpvForCpcUsersOrWhenThereAreVouchers(string user, string password, bool visible)
        {
            await using var server = await TestApp.StartWithServer();
            await TestApp.SignIn(user, password);
            var vm = new MainViewModel();
            vm.Activator.Activate();
            // A true value can be waited for. A false one cannot, so the hidden case awaits the
            // report itself and then allows 300 ms for the view model to react before checking.
            if (visible)
                await TestApp.Until(() => vm.IsFpvVisible);
            else
            {
                await InjectorHelper.Get<IReportRepository>().GetFpvReport();
                await Task.Delay(300);
                Assert.False(vm.IsFpvVisible);
            }
        }

        [Fact]
        public async Task VolumeReportLoadsWeeksSortsAndSelects()
        {
            await using var server = await TestApp.StartWithServer();
            await TestApp.SignIn("7001234", "wei-2025");
            var vm = new VolumeReportViewModel();
            vm.Activator.Activate();
            // The newest week loads first and has four rows.
            await TestApp.Until(() => vm.ReportItems.Count == 4);

            // The newest week first, dated the day it ends.
            Assert.Equal(new DateTime(2025, 5, 24, 0, 0, 0, DateTimeKind.Utc), vm.CommissionWeeks[0].Week);
            Assert.Same(vm.CommissionWeeks[0], vm.SelectedWeek);
            // Rows start in ascending BusinessCenterIndex order.
            Assert.Equal(new[] { 0L, 1, 2, 3 }, vm.ReportItems.Select(r => r.BusinessCenterIndex));
            var market3 = vm.ReportItems[3];
            Assert.Equal("Market 3 Total", market3.MarketLabel);
            Assert.Equal("11.00", market3.Volume1);
            // A negative carry-over keeps its sign in the text ("-1.00") but its chart value is 0.
            Assert.Equal("-1.00", market3.CarryOver1);
            Assert.Equal(0f, market3.CarryOver1ChartValue);
            Assert.NotNull(vm.LastUpdated);

            // Clearing SortAscending reorders the same rows to descending index, with no reload.
            vm.SortAscending = false;
            Assert.Equal(new[] { 3L, 2, 1, 0 }, vm.ReportItems.Select(r => r.BusinessCenterIndex));

            // Selecting a second cell clears the first, so only one row is selected at a time.
            // SelectedVolumeReportCellViewModel follows the latest selection.
            vm.ReportItems[0].IsSelected = true;
            vm.ReportItems[1].IsSelected = true;
            Assert.False(vm.ReportItems[0].IsSelected);
            Assert.Same(vm.ReportItems[1], vm.SelectedVolumeReportCellViewModel);

            // Choosing the previous week triggers a reload, and that week has three rows.
            vm.SelectedWeek = vm.CommissionWeeks[1];
            await TestApp.Until(() => vm.ReportItems.Count == 3);

            var refreshed = vm.LastUpdated;
            // The 20 ms pause makes sure the refresh timestamp can be strictly later than the
            // earlier one.
            await Task.Delay(20);
            await vm.RefreshData.Execute();
            Assert.True(vm.LastUpdated > refreshed);
        }

        [Fact]
        public async Task WeeksAreDatedFromTheirKeys()
        {
            await using var server = await TestApp.StartWithServer();
            await TestApp.SignIn("7001234", "wei-2025");
            var weeks = await InjectorHelper.Get<IReportRepository>().GetCommissionWeeks();
            // Key -1 ("Current Week") is left out; each key is 23:59:59 UTC of the week's last day, a week is that day.
            Assert.Equal(5, weeks.Count);
            Assert.All(weeks, week => Assert.Equal(DateTimeKind.Utc, week.Kind));
            Assert.Equal(new DateTime(2025, 4, 26, 0, 0, 0, DateTimeKind.Utc), weeks.Min());
        }

        [Fact]
        public async Task ContestsAreListedSortedAndOptedInto()
        {
            await using var server = await TestApp.StartWithServer();
            await TestApp.SignIn("7001234", "wei-2025");
            // URLs are captured before activation so every page opened during the test is
            // recorded.
            var urls = OpenedUrls();
            var vm = new ContestsListViewModel();
            var errors = Messages(vm.ShowErrorMessage);
            var optIns = Messages(vm.ShowOptInMessage);
            vm.Activator.Activate();
            await TestApp.Until(() => vm.Contests.Count == 2);

            // Contests arrive in title order, with the first already opted in.
            Assert.Equal(new[] { "Progress Travels", "Spring Sprint" }, vm.Contests.Select(c => c.Title));
            Assert.Equal(new[] { true, false }, vm.Contests.Select(c => c.IsOptedIn));
            // Progress is the current total over the goal: 2450.5 / 5000 = 0.4901, compared to
            // three decimal places.
            Assert.Equal((2450.5f / 5000f), vm.Contests[0].PercentageToGoal, 3);

            // Opting into the second contest shows OptInMessage, and the reloaded list then has
            // every contest opted in.
            await vm.Contests[1].OptIn.Execute();
            await TestApp.Until(() => optIns.Count == 1 && vm.Contests.All(c => c.IsOptedIn));
            Assert.Equal(AppResources.OptInMessage, optIns[0]);

            // Already opted in: the server's answer is shown.
            await vm.Contests[1].OptIn.Execute();
            await TestApp.Until(() => errors.Count == 1);

            await vm.Contests[0].GoToContestInfo.Execute();
            await TestApp.Until(() => urls.Count == 1);
            // The info page URL is built from Config.TodayUrlBase plus a per-contest content path.
            Assert.Equal(InjectorHelper.Get<Config>().TodayUrlBase + "hub/#/content/2015progresstravels", urls[0]);

            // No browser once: the error is shown and the next info tap still opens the page.
            Action<string> noBrowser = _ => throw new InvalidOperationException("No browser");
            // Handlers run in the order they were added, so urls.Add records the URL before
            // noBrowser throws. After this tap the count is 2, and the next tap brings it to 3,
            // which is why the test waits for 3.
            Browser.Opened += noBrowser;
            await vm.Contests[1].GoToContestInfo.Execute();
            Browser.Opened -= noBrowser;
            await TestApp.Until(() => errors.Count == 2);
            // A browser failure surfaces as the generic SharedResources.Error text.
            Assert.Equal(SharedResources.Error, errors[1]);
            await vm.Contests[0].GoToContestInfo.Execute();
            await TestApp.Until(() => urls.Count == 3);
        }

        [Fact]
        public async Task AFailedOptInLeavesTheNextTapWorking()
        {
            await using var server = await TestApp.StartWithServer();
            await TestApp.SignIn("7001234", "wei-2025");
            // The contest service points at a missing path, yet the list still loads two contests
            // while opt-in requests go to the unreachable address.
            var unreachable = new HttpContestService(config: TestApp.ConfigAt(server.GetHttpAddress() + "/missing/"));
            var vm = new ContestsListViewModel(contestService: unreachable);
            var errors = Messages(vm.ShowErrorMessage);
            vm.Activator.Activate();
            await TestApp.Until(() => vm.Contests.Count == 2);

            await vm.Contests[1].OptIn.Execute();
            await TestApp.Until(() => errors.Count == 1);
            // A second tap after a failure produces a second error. This shows the OptIn command
            // is not left disabled or faulted, and both errors carry the opt-in failure text.
            await vm.Contests[1].OptIn.Execute();
            await TestApp.Until(() => errors.Count == 2);
            Assert.All(errors, e => Assert.Equal(AppResources.ErrorMessageOptingIntoContestFailed, e));
        }

        [Fact]
        public async Task AUserWithoutContestsSeesAnEmptyList()
        {
            await using var server = await TestApp.StartWithServer();
            await TestApp.SignIn("7003456", "jun-2025");
            var vm = new ContestsListViewModel();
            vm.Activator.Activate();
            // For a user with no contests, loading finishes with IsEmpty set and nothing listed.
            await TestApp.Until(() => vm.IsEmpty);
            Assert.Empty(vm.Contests);
        }

        [Fact]
        public async Task FpvReportShowsTotalsRowsAndTheShop()
        {
            await using var server = await TestApp.StartWithServer();
            await TestApp.SignIn("7002345", "mei-2025");
            var urls = OpenedUrls();
            var vm = new FpvReportViewModel();
            var alerts = Messages(vm.ShowAlertMessage);
            vm.Activator.Activate();
            // This user has two voucher rows.
            await TestApp.Until(() => vm.Rows.Count == 2);

            // Totals are exposed as preformatted strings. The period is the current UTC month,
            // formatted with the invariant culture.
            Assert.Equal("2", vm.TotalAvailable);
            Assert.Equal("85", vm.CspAmountString);
            Assert.Equal(DateTime.UtcNow.ToString("MMMM yyyy", CultureInfo.InvariantCulture), vm.PeriodString);
            Assert.Empty(alerts);
            // Expiring in 10 days is flagged; in 180 days is not.
            Assert.Equal(new[] { true, false }, vm.Rows.OrderBy(r => r.Amount).Reverse().Select(r => r.IsExpirationLessThan30Days));
            Assert.All(vm.Rows, r => Assert.StartsWith(AppResources.ExpiresOn + " ", r.ExpirationString));

            // ShopUrl is filled in asynchronously. ShopSelected opens exactly that URL, which
            // carries the signed-in user's id as sponsorId.
            await TestApp.Until(() => vm.ShopUrl != null);
            await vm.ShopSelected.Execute();
            Assert.Equal(new[] { vm.ShopUrl }, urls);
            Assert.Contains("sponsorId=7002345", vm.ShopUrl);
        }

        [Fact]
        public async Task FpvReportAlertsWhenThereAreNoVouchers()
        {
            await using var server = await TestApp.StartWithServer();
            await TestApp.SignIn("7003456", "jun-2025");
            var vm = new FpvReportViewModel();
            var alerts = Messages(vm.ShowAlertMessage);
            vm.Activator.Activate();
            // With no vouchers, the view model raises a single alert and reports a total of "0".
            await TestApp.Until(() => alerts.Count == 1);
            Assert.Equal(AppResources.NoFPVToDisplay, alerts[0]);
            Assert.Equal("0", vm.TotalAvailable);
        }

        [Fact]
        public async Task CertificatesArePaddedPerMarket()
        {
            await using var server = await TestApp.StartWithServer();
            await TestApp.SignIn("7001234", "wei-2025");
            var vm = new AbccReportViewModel();
            vm.Activator.Activate();
            await TestApp.Until(() => vm.ReportItems.Count == 3);

            // Market labels are two-digit, zero-padded numbers.
            Assert.Equal(new[] { "01", "02", "03" }, vm.ReportItems.Select(r => r.MarketLabel));
            // Every market is padded to two certificate rows. Only a market's first row carries
            // its label, and padding rows hold empty strings.
            Assert.All(vm.ReportItems, r => Assert.Equal(2, r.Certificates.Count));
            var first = vm.ReportItems[0].Certificates;
            Assert.Equal("01", first[0].Market);
            Assert.Equal("", first[1].Market);
            // DateEarned is the server's UTC date converted to local time and shown as a short
            // date.
            Assert.Equal(new DateTimeOffset(2024, 11, 2, 0, 0, 0, TimeSpan.Zero).ToLocalTime().ToString("d"), first[0].DateEarned);
            Assert.Equal("", first[1].DateUsed);
            // Market 02's first certificate has no earned date, so DateEarned is an empty string
            // rather than a formatted date.
            Assert.Equal("", vm.ReportItems[1].Certificates[0].DateEarned);
        }

        [Fact]
        public async Task SettingsShowTheUserAndSendFeedback()
        {
            await using var server = await TestApp.StartWithServer();
            await TestApp.SignIn("7001234", "wei-2025");
            AppInfo.VersionString = "1.2.0";
            // The fixed device and the zh-CN culture converter make the market and contact details
            // deterministic. UserMarket arrives asynchronously, hence the Until.
            var vm = new SettingsViewModel(device: new TestDevice(), cultureConverter: new TestCultureConverter());
            var links = Messages(vm.OpenLink);
            var calls = Messages(vm.OpenPhoneApp);
            var emails = new List<Quaranor.Core.Models.EmailMessage>();
            // OpenEmailApp carries an EmailMessage rather than a string, so it gets its own
            // handler instead of Messages.
            vm.OpenEmailApp.RegisterHandler(i => { emails.Add(i.Input); i.SetOutput(Unit.Default); });
            var licences = 0;
            vm.OpenLicenses.RegisterHandler(i => { licences++; i.SetOutput(Unit.Default); });

            Assert.Equal("7001234", vm.UserId);
            Assert.Equal("1.2.0", vm.AppVersion);
            await TestApp.Until(() => vm.UserMarket == "CN");

            await vm.SubmitFeedbackEmail.Execute();
            // The feedback email goes only to the feedback address, with the user id in the body
            // and the app version in the subject.
            Assert.Equal(vm.RalvoviaFeedbackEmail, emails[0].To.Single());
            Assert.Contains("7001234", emails[0].Body);
            Assert.Contains("1.2.0", emails[0].Subject);
            await vm.SubmitFeedbackCall.Execute();
            Assert.Equal(new[] { "400-555-0100" }, calls);
            await vm.ShowLegalInfo.Execute();
            Assert.EndsWith(".pdf", links.Single());
            await vm.ShowLicenses.Execute();
            Assert.Equal(1, licences);

            var ended = false;
            // Subscribing before Logout lets the flag prove that session invalidation has finished
            // by the time Execute returns.
            InjectorHelper.Get<ISessionManager>().WhenSessionInvalidationEnds.Subscribe(_ => ended = true);
            await vm.Logout.Execute();
            Assert.True(ended);
            Assert.False(InjectorHelper.Get<ISessionManager>().DoesSessionExist());
        }

        [Fact]
        public void ProgressToGoalIsCappedAndZeroWithoutAGoal()
        {
            // Only PercentageToGoal is read, so a Config with null arguments is enough.
            var config = new Config(ConfigDomain.Ralvovia, null, null);
            // Builds a cell from a contest whose statistics hold just the current total and the
            // goal.
            float Progress(double current, double goal) => new ContestCellViewModel(new Contest
            {
                ContestId = 1,
                ContestStats = new ContestStatistics { Description = "c", CurrentCvpTotal = current, NextGoal = goal },
            }, config).PercentageToGoal;

            // 50 / 100 gives 0.5, 150 / 100 is capped at 1, and a goal of 0 yields 0 instead of
            // dividing by zero.
            Assert.Equal(0.5f, Progress(50, 100));
            Assert.Equal(1f, Progress(150, 100));
            Assert.Equal(0f, Progress(50, 0));
        }
    }

    /// <summary>
    /// Always reports zh-CN and ignores SetLocale, so the culture stays fixed whatever the view
    /// model tries to set.
    /// </summary>
    public class TestCultureConverter : Quaranor.Localization.ICultureConverter
    {
        public CultureInfo GetCurrentCultureInfo() => CultureInfo.GetCultureInfo("zh-CN");
        public void SetLocale(CultureInfo ci) { }
    }
}
