using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Akavache.Sqlite3;
using Quaranor.Core;
using Quaranor.Core.Api.Notifications;
using Quaranor.Core.App;
using Quaranor.Core.Cache;
using Quaranor.Core.Identity;
using Quaranor.Core.Models;
using Quaranor.Core.Models.Reports;
using Quaranor.Core.Repositories;
using Quaranor.Core.Services;
using Quaranor.StubServer;
using Xunit;

namespace ZenreVik.Tests
{
    /// <summary>The shared core's jobs through its real services against the backend stand-in.</summary>
    public class ServiceTests
    {
        [Fact]
        public async Task LoginMapsEachOutcomeToItsStatus()
        {
            await using var server = await TestApp.StartWithServer();
            var sessions = InjectorHelper.Get<ISessionService>();
            // Only users whose Country is "CN" pass this filter; 8004567 signs in with a correct
            // password but fails it.
            Func<User, bool> china = user => user.Country == "CN";

            var good = await sessions.Authenticate("7001234", "wei-2025", china);
            Assert.Equal(Session.Statuses.Authenticated, good.Status);
            Assert.Equal("7001234", good.User.Id);
            Assert.False(string.IsNullOrEmpty(good.Token));

            Assert.Equal(Session.Statuses.InvalidUserNameOrPassword, (await sessions.Authenticate("7001234", "wrong", china)).Status);
            Assert.Equal(Session.Statuses.UserNotAllowed, (await sessions.Authenticate("8004567", "ann-2025", china)).Status);

            // Any other answer from the server is a temporary failure.
            var elsewhere = new HttpSessionService(config: TestApp.ConfigAt(server.GetHttpAddress() + "/missing/"));
            // A config pointing at an unserved path makes the login call fail without a
            // credentials answer, which maps to the temporary status.
            Assert.Equal(Session.Statuses.CouldNotAuthenticateAtThisTime, (await elsewhere.Authenticate("7001234", "wei-2025", china)).Status);
        }

        [Fact]
        public async Task LoginWithAnExistingToken()
        {
            await using var server = await TestApp.StartWithServer();
            var sessions = InjectorHelper.Get<ISessionService>();
            var first = await sessions.Authenticate("7001234", "wei-2025");

            // The token from a password login lets the same user sign in again without a password.
            var switched = await sessions.AuthenticateWithToken("7001234", first.Token);
            Assert.True(switched.IsAuthenticated);
            Assert.Equal("7001234", switched.User.Id);
            // An unknown token is reported like a wrong password.
            Assert.Equal(Session.Statuses.InvalidUserNameOrPassword, (await sessions.AuthenticateWithToken("7001234", "no-such-token")).Status);
        }

        [Fact]
        public async Task UserIsRefreshedOnlyOnceOlderThanThreeDays()
        {
            await using var server = await TestApp.StartWithServer();
            await TestApp.SignIn("7001234", "wei-2025");
            var sessionManager = InjectorHelper.Get<ISessionManager>();
            // Cast to the SQLite cache to reach its connection and rewrite an entry's age
            // directly.
            var systemCache = (SQLitePersistentBlobCache)InjectorHelper.Get<ICacheFactory>().GetSystemCache();
            // Sets the stored "user" entry's CreatedAt to the given number of days ago, in UTC
            // ticks.
            void StoredDaysAgo(double days) => systemCache.Connection.Execute("UPDATE CacheElement SET CreatedAt = ? WHERE Key = ?", DateTimeOffset.UtcNow.AddDays(-days).UtcTicks, "user");

            // 2.9 and 3.1 days sit on either side of the three-day limit.
            StoredDaysAgo(2.9);
            Assert.False(await sessionManager.IsUserExpired());

            StoredDaysAgo(3.1);
            Assert.True(await sessionManager.IsUserExpired());
            // Refreshing rewrites the entry with a current timestamp, so it is no longer expired.
            await InjectorHelper.Get<IUserService>().RefreshUser();
            Assert.False(await sessionManager.IsUserExpired());
            Assert.Equal("7001234", (await sessionManager.GetUser()).Id);
        }

        [Fact]
        public async Task UnauthorizedCallInvalidatesTheSession()
        {
            await using var server = await TestApp.StartWithServer();
            var user = (await InjectorHelper.Get<ISessionService>().Authenticate("7001234", "wei-2025")).User;
            var sessionManager = InjectorHelper.Get<ISessionManager>();
            await sessionManager.SaveSession(new Session("7001234", "wei-2025", "stale-token", user));

            await Assert.ThrowsAsync<Refit.ApiException>(async () => await InjectorHelper.Get<IUserService>().GetUser());
            // The failed call removed the saved session, and the exception still reaches the
            // caller.
            Assert.False(sessionManager.DoesSessionExist());
        }

        [Fact]
        public async Task NotificationsAreCachedMergedAndMarkedRead()
        {
            await using var server = await TestApp.StartWithServer();
            await TestApp.SignIn("7001234", "wei-2025");
            var repository = InjectorHelper.Get<INotificationRepository>();

            var first = await repository.GetNotifications();
            // Newest first; 103 is absent from the server's list.
            Assert.Equal(new long[] { 104, 102, 101 }, first.Select(n => n.Id));

            // Only newer items are asked for; the cached ones stay.
            var again = await repository.GetNotifications(bypassCache: true);
            Assert.Equal(new long[] { 104, 102, 101 }, again.Select(n => n.Id));

            // 103 was deleted, so it is not cached: the cached list keeps its items.
            var marked = await repository.MarkNotificationsAsRead(102, 103);
            Assert.Equal(new long[] { 104, 102, 101 }, marked.Select(n => n.Id));
            // A direct service query for unread items that are not deleted.
            var unread = await InjectorHelper.Get<INotificationService>().GetNotifications(new NotificationQuery { Unread = true, Deleted = false });
            // Only 104 is unread now: 102 was just marked read.
            Assert.Equal(new long[] { 104 }, unread.Select(n => n.Id));
            // The query string ends with the end-date parameter.
            Assert.EndsWith("&endDateAfter=2025-05-11", new NotificationQuery { EndDateAfter = "2025-05-11" }.ToString());
        }

        [Fact]
        public async Task ReportsPersonalWebsitesAndDownlineSearch()
        {
            await using var server = await TestApp.StartWithServer();
            await TestApp.SignIn("7001234", "wei-2025");

            var parameter = await InjectorHelper.Get<ITmanRepository>().GetReportParameter("associateDetailReport");
            // The default post parameters built from the report's parameter set, for this user.
            var data = await InjectorHelper.Get<ITmanRepository>().GetReportData("associateDetailReport", PostParams.CreateDefault(parameter, "7001234"));
            // The data comes back with the visible columns of its parameter set.
            Assert.Equal(parameter.VisibleSheetColumns, data.VisibleColumns);
            Assert.Single(data.Document);

            var urls = await InjectorHelper.Get<IPwpUrlRepository>().GetUrls();
            Assert.Equal(4, urls.Count);
            Assert.EndsWith("/pwp/liwei/share", urls[0]);
            // The share URL is listed first and the plain site URL third.
            Assert.EndsWith("/pwp/liwei", urls[2]);

            var search = InjectorHelper.Get<ISearchDownlineRepository>();
            // A three-character prefix finds business centres across associates, including
            // 7001299.
            Assert.Equal(new[] { "7001234.001", "7001234.002", "7001234.003", "7001299.001" }, await search.GetAllDownlineBusinessCenters("700"));
            // A two-character prefix returns nothing.
            Assert.Empty(await search.GetAllDownlineBusinessCenters("70"));
            Assert.Equal(new[] { "7001234.001", "7001234.002", "7001234.003" }, await search.GetAssociateBusinessCenters());
            // Search by number prefix finds the associate with this last name.
            Assert.Contains(await search.SearchDownline("710"), r => r.LastName == "Zhang");
        }

        [Fact]
        public async Task ShareLinksAreShortenedWithTheLongUrlAsFallback()
        {
            await using var server = await TestApp.StartWithServer();
            await TestApp.SignIn("7001234", "wei-2025");

            var share = await InjectorHelper.Get<IProductUrlService>().GetSingleProductShareUrl("P100");
            Assert.StartsWith(server.GetHttpAddress() + "/s/", share);

            var shortener = InjectorHelper.Get<IUrlShortenerService>();
            Assert.StartsWith(server.GetHttpAddress() + "/s/", await shortener.GetShortenedUrl("http://127.0.0.1/page"));
            // A string that is not a URL comes back unchanged.
            Assert.Equal("not a url", await shortener.GetShortenedUrl("not a url"));

            var elsewhere = TestApp.ConfigAt(server.GetHttpAddress() + "/missing/");
            var user = await InjectorHelper.Get<ISessionManager>().GetUser();
            // When shortening fails, the product list link falls back to the long URL the config
            // builds.
            Assert.Equal(elsewhere.GetProductListUrl(user, 12), await new HttpProductUrlService(config: elsewhere).GetProductListShareUrl(12));
        }

        [Theory]
        [InlineData("1.3.0", AppUpgradeStatus.UpToDate)]
        [InlineData("1.2.0", AppUpgradeStatus.UpgradeRecommended)]
        [InlineData("0.9.0", AppUpgradeStatus.UpgradeRequired)]
        public async Task UpgradeStatusFollowsTheServersVersions(string installed, AppUpgradeStatus expected)
        {
            await using var server = await TestApp.StartWithServer();
            // The upgrade check needs device details, so a fixed test device is registered first.
            InjectorHelper.RegisterSingleton<IDevice>(() => new TestDevice());
            // Sets the installed version compared against the server's versions, one case per row.
            Xamarin.Essentials.AppInfo.VersionString = installed;

            var manager = InjectorHelper.Get<IAppUpgradeManager>();
            // 1.3.0 is current, 1.2.0 is behind but allowed, and 0.9.0 is below the minimum, as
            // the data rows show.
            Assert.Equal(expected, await manager.GetAppUpgradeStatus());
            // A recommendation is made once per version pair; a requirement stays.
            Assert.Equal(expected == AppUpgradeStatus.UpgradeRequired ? expected : AppUpgradeStatus.UpToDate, await manager.GetAppUpgradeStatus());
        }
    }
}
