/*
 * Tests the core library in-process, without the device host. The tests check which types the
 * injector hands out, and that session data saved by one SessionManager is seen by the next and
 * cleared by invalidation. They also check value equality and hashing of request and response
 * models, null handling in the user JSON converter, and the headers added by the API HTTP handler.
 * Tests that touch the injector or the stored session call TestApp.Start first.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reactive.Linq;
using Akavache;
using Newtonsoft.Json;
using Quaranor.Core;
using Quaranor.Core.Api.Notifications;
using Quaranor.Core.Cache;
using Quaranor.Core.Http;
using Quaranor.Core.Identity;
using Quaranor.Core.JsonConverters;
using Quaranor.Core.Models;
using Quaranor.Core.Models.Reports;
using Quaranor.Core.Services;
using Xunit;
using IHttpClientFactory = Quaranor.Core.Http.IHttpClientFactory;

namespace ZenreVik.Tests
{
    public class CoreTests
    {
        private const string UserJson = @"{""id"":""3001"",""firstName"":""Mei"",""countryCode"":""CN"",""locale"":""zh_CN"",""customerType"":{""id"":""A""},""applicationDate"":1401808216086}";

        /// <summary>
        /// Each call parses UserJson anew, so equality checks compare two separately built users
        /// with the same content.
        /// </summary>
        private static User ReadUser() => JsonConvert.DeserializeObject<User>(UserJson, new UserJsonConverter());

        [Fact]
        public void LoginServicesResolveThroughTheInjector()
        {
            TestApp.Start();

            Assert.IsType<HttpSessionService>(InjectorHelper.Get<ISessionService>());
            Assert.IsType<HttpClientFactory>(InjectorHelper.Get<IHttpClientFactory>());
            Assert.IsType<CacheFactory>(InjectorHelper.Get<ICacheFactory>());
            Assert.NotNull(InjectorHelper.Get<Xamarin.Essentials.Interfaces.IPreferences>());
            // Two lookups give the same object, so the session manager is a single shared
            // instance.
            Assert.Same(InjectorHelper.Get<ISessionManager>(), InjectorHelper.Get<ISessionManager>());
        }

        [Fact]
        public async System.Threading.Tasks.Task SessionIsKeptAcrossManagersAndInvalidationClearsIt()
        {
            TestApp.Start();
            var user = ReadUser();
            var first = new SessionManager();
            await first.SaveSession(new Session("mei", "pw", "token-1", user));
            first.SetFeedbackBannerTime(1234);
            Assert.Equal(1234, first.FeedbackBannerViewTime);

            // A new manager sees the first one's session, token, user and user ID, so session
            // state lives in storage, not in the instance.
            var second = new SessionManager();
            Assert.True(second.DoesSessionExist());
            Assert.Equal("3001", second.UserId);
            Assert.Equal("token-1", await second.GetAuthToken());
            Assert.Equal(user, await second.GetUser());

            var ended = false;
            second.WhenSessionInvalidationEnds.Subscribe(_ => ended = true);
            await second.InvalidateSession();

            // The invalidation-ended notification has fired by the time InvalidateSession
            // completes. Afterwards, fresh managers find no session and a null token.
            Assert.True(ended);
            Assert.False(new SessionManager().DoesSessionExist());
            Assert.Null(await new SessionManager().GetAuthToken());
        }

        [Fact]
        public async System.Threading.Tasks.Task ModelsWithEqualContentAreEqualAndHashAlike()
        {
            var parameter = await new MockTmanService().GetReportParameter("volumeReport", "1", "en");
            var a = PostParams.CreateDefault(parameter, "3001");
            var b = PostParams.CreateDefault(parameter, "3001");
            Assert.Equal(a, b);
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            // The hash is a persistent cache key, so it must not change from one run to the next.
            Assert.Equal(ExpectedPostParamsHash, a.GetHashCode());

            // Copying a and changing only the page number must break equality, so PageNum takes
            // part in it.
            var c = new PostParams(a) { PageNum = 2 };
            Assert.NotEqual(a, c);

            var data1 = await new MockTmanService().GetReportData("volumeReport", "1", "en", a);
            var data2 = await new MockTmanService().GetReportData("volumeReport", "1", "en", a);
            Assert.Equal(data1, data2);
            Assert.Equal(data1.GetHashCode(), data2.GetHashCode());
            Assert.Equal(new DateTime(2014, 6, 3, 15, 10, 16, 86, DateTimeKind.Utc), data1.EndTime);

            Assert.Equal(ReadUser(), ReadUser());
            Assert.Equal(ReadUser().GetHashCode(), ReadUser().GetHashCode());

            var url1 = new ShortUrl { Success = true, Message = new Message { Id = "x1", Url = "http://a/b" } };
            var url2 = new ShortUrl { Success = true, Message = new Message { Id = "x1", Url = "http://a/b" } };
            Assert.Equal(url1, url2);
            Assert.Equal(url1.GetHashCode(), url2.GetHashCode());

            // Each call builds a new input, so the comparison is between distinct objects with
            // equal content, including the nested body list.
            NotificationUpdateInput Read(long id) => new NotificationUpdateInput { Locale = "en_US", Body = new List<NotificationUpdateBody> { new NotificationUpdateBody { Id = id, Read = true } } };
            Assert.Equal(Read(7), Read(7));
            Assert.Equal(Read(7).GetHashCode(), Read(7).GetHashCode());
        }

        [Fact]
        public void UserPayloadNullsReadAsNoValue()
        {
            // A JSON null gives a null User, and an explicit null titleDate leaves TitleDate null.
            Assert.Null(JsonConvert.DeserializeObject<User>("null", new UserJsonConverter()));
            Assert.Null(JsonConvert.DeserializeObject<User>(@"{""id"":""3001"",""titleDate"":null}", new UserJsonConverter()).TitleDate);
        }

        [Fact]
        public async System.Threading.Tasks.Task UnauthenticatedRequestsCarryTheApiHeaders()
        {
            TestApp.Start();
            var config = new Config(ConfigDomain.Ralvovia, null, null) { DeviceID = "device-1" };
            var answer = new Answer();
            // The API handler passes the request on to Answer, which records it, so its headers
            // can be read without any network.
            await new HttpClient(new ApiHttpClientHandler(null, config, false, answer)).GetAsync("http://127.0.0.1/version");
            // Assert.Single fails if the header is missing or added more than once.
            Assert.Equal("device-1", Assert.Single(answer.Request.Headers.GetValues("DeviceID")));
        }

        /// <summary>
        /// Answers every request with an empty 200 response and keeps only the most recent request.
        /// </summary>
        private class Answer : HttpMessageHandler
        {
            public HttpRequestMessage Request;
            protected override System.Threading.Tasks.Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, System.Threading.CancellationToken cancellationToken)
            {
                Request = request;
                return System.Threading.Tasks.Task.FromResult(new HttpResponseMessage(System.Net.HttpStatusCode.OK));
            }
        }

        /// <summary>
        /// The hash that a.GetHashCode() must give in every process. .NET randomizes string hashes
        /// per process, so this holds only while PostParams hashes its strings with a scheme that
        /// does not depend on that seed.
        /// </summary>
        private const int ExpectedPostParamsHash = -1640923693;
    }
}
