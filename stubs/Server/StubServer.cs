// Stand-in that replaces the app's backend for local runs (the real backend cannot be had here).
// An ASP.NET Core minimal API serving every route the app's Refit clients call (005 ISessionApi,
// IUserApi, ITmanApi, INotificationApi, IShortUrlApi, IAppVersionApi; 003 IReportApi, IContestApi),
// all under one root so that the WWW, ESB, Authentication bases may all be that root. Answers are
// computed from data.json and the request. It also runs an SNTP responder for the network-time
// client. Tests start it in-process through StubServer.Create.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Quaranor.StubServer
{
    public static class StubServer
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";
        public const int DefaultNtpPort = 1123;

        private const string UserKey = "StubServer.User";
        private const string TimeFormat = "yyyy-MM-dd'T'HH:mm:ss.fffzzz";

        /// <summary>
        /// Builds a server with a fresh copy of the data; call Start/StartAsync or Run on it.
        /// url: where to listen (port 0 picks a free port); null takes --urls / ASPNETCORE_URLS,
        /// else http://127.0.0.1:5080. ntpPort: loopback UDP port for SNTP (0 picks a free one);
        /// null takes --ntpPort, else 1123. dataPath: null takes --dataPath, else data.json beside
        /// this assembly. clock: the time source (system clock when null).
        /// After start, GetHttpAddress() and GetNtpPort() tell the bound address and port.
        /// </summary>
        public static WebApplication Create(string url = null, int? ntpPort = null, string dataPath = null, string[] args = null, TimeProvider clock = null)
        {
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions
            {
                Args = args ?? Array.Empty<string>(),
                ContentRootPath = AppContext.BaseDirectory,
            });
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);

            var configuredUrls = builder.Configuration["urls"];
            builder.WebHost.UseUrls(url ?? (string.IsNullOrWhiteSpace(configuredUrls) ? DefaultUrl : configuredUrls));

            dataPath ??= builder.Configuration["dataPath"] ?? DefaultDataPath();
            var store = new DataStore(dataPath);
            var reports = new ReportEngine(store);
            clock ??= TimeProvider.System;

            var port = ntpPort ?? (int.TryParse(builder.Configuration["ntpPort"], out var p) ? p : DefaultNtpPort);
            builder.Services.AddSingleton(sp => new SntpResponder(IPAddress.Loopback, port, sp.GetRequiredService<ILoggerFactory>().CreateLogger("StubServer.Sntp")));
            builder.Services.AddHostedService(sp => sp.GetRequiredService<SntpResponder>());

            var app = builder.Build();
            var log = app.Services.GetRequiredService<ILoggerFactory>().CreateLogger("StubServer");
            log.LogInformation("Backend stand-in: data from {Path}", dataPath);

            app.Use(async (http, next) =>
            {
                await next();
                log.LogInformation("{Method} {Path}{Query} -> {Status}", http.Request.Method, http.Request.Path, http.Request.QueryString, http.Response.StatusCode);
            });

            MapOpenRoutes(app, store, clock);

            var api = app.MapGroup("").AddEndpointFilter(async (context, next) =>
            {
                var http = context.HttpContext;
                JsonObject user;
                lock (store.Gate)
                {
                    user = store.UserForToken(TokenOf(http.Request), clock.GetUtcNow());
                }
                if (user == null)
                {
                    return Error(401, "A valid SecureToken header is required");
                }
                http.Items[UserKey] = user;
                return await next(context);
            });
            MapUserRoutes(api, store, reports, clock);
            MapNotificationRoutes(api, store);
            MapShortUrlRoutes(api, store);
            return app;
        }

        /// <summary>The address the server listens on, e.g. "http://127.0.0.1:49731" (after start).</summary>
        public static string GetHttpAddress(this WebApplication app)
        {
            var addresses = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()?.Addresses;
            return addresses?.FirstOrDefault() ?? app.Urls.FirstOrDefault();
        }

        /// <summary>The loopback UDP port the SNTP responder is bound to (after start; 0 before).</summary>
        public static int GetNtpPort(this WebApplication app) => app.Services.GetRequiredService<SntpResponder>().Port;

        private static string DefaultDataPath()
        {
            var beside = Path.Combine(AppContext.BaseDirectory, "data.json");
            if (File.Exists(beside))
            {
                return beside;
            }
            return Path.Combine(Path.GetDirectoryName(typeof(StubServer).Assembly.Location) ?? ".", "data.json");
        }

        // ----- routes without a token --------------------------------------------------------

        private static void MapOpenRoutes(WebApplication app, DataStore store, TimeProvider clock)
        {
            // ISessionApi.Authenticate: form field "password"; answers SessionResponse.
            app.MapPost("/core/mvc/auth/{username}", async (HttpContext http, string username) =>
            {
                username = Uri.UnescapeDataString(username);
                string password = null;
                if (http.Request.HasFormContentType)
                {
                    var form = await http.Request.ReadFormAsync();
                    password = form["password"].FirstOrDefault();
                }
                lock (store.Gate)
                {
                    var user = store.FindUser(username);
                    if (user == null || password == null || Json.Str(user["password"]) != password)
                    {
                        return Error(401, "Invalid user name or password");
                    }
                    if (Json.Bool(user["disabled"]) == true)
                    {
                        return Error(403, "This account may not sign in");
                    }
                    var issued = store.Issue(user, clock.GetUtcNow());
                    return Ok(new JsonObject
                    {
                        ["apiVersion"] = "1.0",
                        ["createdDate"] = issued.Created.ToString("o", CultureInfo.InvariantCulture),
                        ["expireDate"] = issued.Expires.ToString("o", CultureInfo.InvariantCulture),
                        ["token"] = issued.Token,
                    });
                }
            });

            // IAppVersionApi.GetVersion: no token; per domain key and platform.
            app.MapGet("/mobile/apps/{domainKey}/{platform}/version.json", (string domainKey, string platform) =>
            {
                lock (store.Gate)
                {
                    if (!(store.Root["appVersions"]?[domainKey]?[platform] is JsonObject version))
                    {
                        return Error(404, $"No version for {domainKey}/{platform}");
                    }
                    return Ok(new JsonObject
                    {
                        ["currentVersion"] = Json.Str(version["currentVersion"]),
                        ["minimumSupportedVersion"] = Json.Str(version["minimumSupportedVersion"]),
                    });
                }
            });
        }

        // ----- user, contests, reports -------------------------------------------------------

        private static void MapUserRoutes(RouteGroupBuilder api, DataStore store, ReportEngine reports, TimeProvider clock)
        {
            // IUserApi.GetUser: the token's user as a JSON object (read by UserJsonConverter).
            api.MapGet("/core/mvc/customer", (HttpContext http) =>
            {
                lock (store.Gate)
                {
                    return Ok(CurrentUser(http)["profile"]?.DeepClone() ?? new JsonObject());
                }
            });

            // IContestApi.GetContests: the user's active contests (weeks left > 0).
            api.MapGet("/app/contests/mobile/getActive/{userId}", (HttpContext http, string userId) =>
            {
                lock (store.Gate)
                {
                    var user = CurrentUser(http);
                    if (DataStore.UserId(user) != userId)
                    {
                        return Error(403, "Contests of another user");
                    }
                    return Ok(Json.ToArray(Json.Objects(user, "contests")
                        .Where(c => (Json.Long(c["contestStats"]?["weeksLeftInContest"]) ?? 0) > 0)
                        .Select(ContestJson)));
                }
            });

            // IContestApi.OptIn: records the opt-in and answers from the stored state.
            api.MapGet("/app/contests/mobile/optIn/{contestId}/customer/{userId}", (HttpContext http, string contestId, string userId) =>
            {
                lock (store.Gate)
                {
                    var user = CurrentUser(http);
                    if (DataStore.UserId(user) != userId)
                    {
                        return Error(403, "Opt-in for another user");
                    }
                    if (!int.TryParse(contestId, NumberStyles.Integer, CultureInfo.InvariantCulture, out var id))
                    {
                        return Error(400, $"Bad contest id '{contestId}'");
                    }
                    var contest = Json.Objects(user, "contests").FirstOrDefault(c => Json.Long(c["contestId"]) == id);
                    var name = Json.Str(contest?["contestStats"]?["description"]) ?? $"contest {id}";
                    string message;
                    var success = false;
                    if (contest == null || (Json.Long(contest["contestStats"]?["weeksLeftInContest"]) ?? 0) <= 0)
                    {
                        message = $"Contest {id} is not open to {userId}.";
                    }
                    else if (Json.Bool(contest["optedIn"]) == true)
                    {
                        message = $"{userId} has already opted in to {name}.";
                    }
                    else
                    {
                        contest["optedIn"] = true;
                        success = true;
                        message = $"{userId} is now opted in to {name}.";
                    }
                    return Ok(new JsonObject { ["optInSuccess"] = success, ["responseMessage"] = message });
                }
            });

            // ITmanApi.GetReportParameter: the report definition (weeksBackDate options from the commission weeks).
            api.MapGet("/dlm2/service/form/params/{reportName}", (string reportName) =>
            {
                lock (store.Gate)
                {
                    var parameter = reports.Parameter(reportName);
                    return parameter == null ? Error(404, $"Unknown report '{reportName}'") : Ok(parameter);
                }
            });

            // ITmanApi.GetReportData: PostParams in, ReportData out.
            api.MapPost("/dlm2/service/report/{reportName}", async (HttpContext http, string reportName) =>
            {
                JsonObject request;
                try
                {
                    request = await JsonNode.ParseAsync(http.Request.Body) as JsonObject;
                }
                catch (JsonException e)
                {
                    return Error(400, "The body must be PostParams JSON: " + e.Message);
                }
                if (request == null)
                {
                    return Error(400, "The body must be a PostParams JSON object");
                }
                return RunReport(http, store, reports, reportName, request, clock);
            });

            // IReportApi.GetVolumeReport: the volume report for the week weeksBack falls in.
            api.MapGet("/dlm2/ralvovia/volume/{weeksBack}", (HttpContext http, string weeksBack) =>
            {
                if (!long.TryParse(weeksBack, NumberStyles.Integer, CultureInfo.InvariantCulture, out var ms))
                {
                    return Error(400, $"Bad weeksBack '{weeksBack}'");
                }
                var request = new JsonObject { ["pageNum"] = 1, ["pageSize"] = int.MaxValue, ["weeksBackDate"] = ms };
                return RunReport(http, store, reports, "volumeReport", request, clock);
            });

            // IReportApi.GetFpvReport: the user's available free product vouchers.
            api.MapGet("/dlm2/ralvovia/fpv", (HttpContext http) =>
            {
                var request = new JsonObject { ["pageNum"] = 1, ["pageSize"] = int.MaxValue };
                return RunReport(http, store, reports, "fpvReport", request, clock);
            });

            // IReportApi.GetAbccReport: re-entry certificates per market, dates as epoch ms.
            api.MapGet("/dlm2/rest/certificate", (HttpContext http) =>
            {
                lock (store.Gate)
                {
                    var items = Json.Objects(CurrentUser(http), "certificates").Select(market => (JsonNode)new JsonObject
                    {
                        ["availableReEntry"] = new JsonObject { ["bcIndex"] = Json.Long(market["bcIndex"]) ?? 0 },
                        ["reEntryCertificates"] = Json.ToArray(Json.Objects(market, "certificates").Select(c =>
                        {
                            var certificate = new JsonObject();
                            var bcNum = Json.Long(c["bcNum"]);
                            if (bcNum.HasValue)
                            {
                                certificate["bcNum"] = bcNum.Value;
                            }
                            var earned = Json.Date(c["earnedDate"]);
                            var placed = Json.Date(c["certificatePlacementDate"]);
                            if (earned.HasValue)
                            {
                                certificate["earnedDate"] = earned.Value.ToUnixTimeMilliseconds();
                            }
                            if (placed.HasValue)
                            {
                                certificate["certificatePlacementDate"] = placed.Value.ToUnixTimeMilliseconds();
                            }
                            return (JsonNode)certificate;
                        })),
                    });
                    return Ok(Json.ToArray(items));
                }
            });
        }

        private static IResult RunReport(HttpContext http, DataStore store, ReportEngine reports, string reportName, JsonObject request, TimeProvider clock)
        {
            var locale = http.Request.Headers.AcceptLanguage.FirstOrDefault();
            lock (store.Gate)
            {
                try
                {
                    var baseUrl = $"{http.Request.Scheme}://{http.Request.Host}{http.Request.PathBase}";
                    return Ok(reports.Run(reportName, CurrentUser(http), request, string.IsNullOrEmpty(locale) ? "en_US" : locale, baseUrl, clock.GetUtcNow()));
                }
                catch (ReportException e)
                {
                    return Error(e.Status, e.Message);
                }
            }
        }

        private static JsonNode ContestJson(JsonObject contest)
        {
            var copy = (JsonObject)contest.DeepClone();
            copy["optedIn"] = Json.Bool(contest["optedIn"]) ?? false;
            return copy;
        }

        // ----- notifications -----------------------------------------------------------------

        private static void MapNotificationRoutes(RouteGroupBuilder api, DataStore store)
        {
            // INotificationApi.GetNotifications: the user's notifications for the app, filtered by
            // the query, newest first.
            api.MapGet("/notification/message", (HttpContext http) =>
            {
                var q = http.Request.Query;
                DateTimeOffset? after, before;
                try
                {
                    after = ParseQueryTime(q["startDateAfter"].FirstOrDefault());
                    // The client sends the end bound as endDateAfter; it is an upper bound.
                    before = ParseQueryTime(q["endDateAfter"].FirstOrDefault());
                }
                catch (FormatException e)
                {
                    return Error(400, e.Message);
                }
                var deleted = ParseFlag(q["deleted"].FirstOrDefault());
                var unread = ParseFlag(q["unread"].FirstOrDefault());
                var categories = q["categories"].Where(c => !string.IsNullOrEmpty(c)).ToList();
                var channels = q["channels"].Where(c => !string.IsNullOrEmpty(c)).ToList();
                var app = q["app"].FirstOrDefault();
                app = string.IsNullOrEmpty(app) ? "quaranor-app" : app;

                lock (store.Gate)
                {
                    var result = Json.Objects(CurrentUser(http), "notifications")
                        .Where(n => (Json.Str(n["app"]) ?? "quaranor-app") == app)
                        .Select(n => (Item: n, Time: Json.Date(n["notificationTime"]) ?? DateTimeOffset.MinValue))
                        .Where(n => after == null || n.Time > after)
                        .Where(n => before == null || n.Time <= before)
                        .Where(n => deleted == null || (Json.Bool(n.Item["deleted"]) ?? false) == deleted)
                        .Where(n => unread == null || !(Json.Bool(n.Item["read"]) ?? false) == unread)
                        .Where(n => categories.Count == 0 || categories.Contains(Json.Str(n.Item["category"])))
                        .Where(n => channels.Count == 0 || channels.Contains(Json.Str(n.Item["channel"])))
                        .OrderByDescending(n => n.Time)
                        .Select(n => NotificationJson(n.Item));
                    return Ok(Json.ToArray(result));
                }
            });

            // INotificationApi.MarkNotificationsAsRead: [{id, deleted, read}] with "true"/"false"/null
            // values; answers the updated notifications. Unknown ids are skipped.
            api.MapPut("/notification/message", async (HttpContext http) =>
            {
                JsonArray body;
                try
                {
                    body = await JsonNode.ParseAsync(http.Request.Body) as JsonArray;
                }
                catch (JsonException e)
                {
                    return Error(400, "The body must be a JSON array: " + e.Message);
                }
                if (body == null)
                {
                    return Error(400, "The body must be a JSON array of {id, deleted, read}");
                }
                lock (store.Gate)
                {
                    var notifications = Json.Objects(CurrentUser(http), "notifications").ToList();
                    var updated = new JsonArray();
                    foreach (var change in body.OfType<JsonObject>())
                    {
                        var id = Json.Long(Json.Get(change, "id"));
                        var target = notifications.FirstOrDefault(n => Json.Long(n["id"]) == id);
                        if (id == null || target == null)
                        {
                            continue;
                        }
                        var read = Json.Bool(Json.Get(change, "read"));
                        var deleted = Json.Bool(Json.Get(change, "deleted"));
                        if (read.HasValue)
                        {
                            target["read"] = read.Value;
                        }
                        if (deleted.HasValue)
                        {
                            target["deleted"] = deleted.Value;
                        }
                        updated.Add(NotificationJson(target));
                    }
                    return Ok(updated);
                }
            });
        }

        private static JsonNode NotificationJson(JsonObject stored)
        {
            var copy = (JsonObject)stored.DeepClone();
            var time = Json.Date(stored["notificationTime"]);
            if (time.HasValue)
            {
                copy["notificationTime"] = time.Value.ToString(TimeFormat, CultureInfo.InvariantCulture);
            }
            copy["read"] = Json.Bool(stored["read"]) ?? false;
            copy["deleted"] = Json.Bool(stored["deleted"]) ?? false;
            copy["app"] = Json.Str(stored["app"]) ?? "quaranor-app";
            return copy;
        }

        private static DateTimeOffset? ParseQueryTime(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            // A '+' of an offset sent unescaped arrives as a space.
            value = value.Replace(' ', '+');
            if (!DateTimeOffset.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var time))
            {
                throw new FormatException($"Bad date '{value}'; expected {TimeFormat}");
            }
            return time;
        }

        private static bool? ParseFlag(string value) => bool.TryParse(value, out var b) ? b : (bool?)null;

        // ----- short URLs --------------------------------------------------------------------

        private static void MapShortUrlRoutes(RouteGroupBuilder api, DataStore store)
        {
            // IShortUrlApi: share links for a product, a product list and a category. Each long URL
            // (under this server's /shop path) is stored once and given a code.
            api.MapGet("/cart/shareable/shareone", (HttpContext http, string quaranorId, string sponsorId, string shopperSource, string targetPlatform) =>
                string.IsNullOrEmpty(quaranorId)
                    ? Error(400, "quaranorId is required")
                    : Share(http, store, $"/shop/product/{Uri.EscapeDataString(quaranorId)}", sponsorId, shopperSource, targetPlatform));

            api.MapGet("/cart/shareable/sharelist", (HttpContext http, long? shareListId, string shopperSource, string targetPlatform) =>
                shareListId == null
                    ? Error(400, "shareListId is required")
                    : Share(http, store, $"/shop/list/{shareListId}", null, shopperSource, targetPlatform));

            api.MapGet("/cart/shareable/sharecategory", (HttpContext http, long? categoryId, string sponsorId, string shopperSource, string targetPlatform) =>
                categoryId == null
                    ? Error(400, "categoryId is required")
                    : Share(http, store, $"/shop/category/{categoryId}", sponsorId, shopperSource, targetPlatform));

            // IShortUrlApi.CreateLegacyShortUrl: the raw body is the URL to shorten.
            api.MapPost("/cart/short/", async (HttpContext http) =>
            {
                string text;
                using (var reader = new StreamReader(http.Request.Body, Encoding.UTF8))
                {
                    text = (await reader.ReadToEndAsync()).Trim();
                }
                if (text.StartsWith("\"", StringComparison.Ordinal))
                {
                    try
                    {
                        text = JsonSerializer.Deserialize<string>(text);
                    }
                    catch (JsonException)
                    {
                    }
                }
                if (!Uri.TryCreate(text, UriKind.Absolute, out var uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
                {
                    return Error(400, "The body must be an absolute http(s) URL");
                }
                lock (store.Gate)
                {
                    return Ok(ShortUrlJson(http.Request, StoreUrl(store, text, null)));
                }
            });

            // IShortUrlApi.SaveShortUrl: saves a Message (by id) and answers the stored one.
            api.MapPut("/cart/short/", async (HttpContext http) =>
            {
                JsonObject message;
                try
                {
                    message = await JsonNode.ParseAsync(http.Request.Body) as JsonObject;
                }
                catch (JsonException e)
                {
                    return Error(400, "The body must be a short URL message: " + e.Message);
                }
                var id = Json.Str(Json.Get(message, "id"));
                var url = Json.Str(Json.Get(message, "url"));
                lock (store.Gate)
                {
                    var entry = id == null ? null : store.ShortUrls.OfType<JsonObject>().FirstOrDefault(s => Json.Str(s["id"]) == id);
                    if (entry == null)
                    {
                        if (string.IsNullOrEmpty(url))
                        {
                            return Error(400, "An unknown short URL needs a url");
                        }
                        entry = StoreUrl(store, url, null, id);
                    }
                    foreach (var flag in new[] { "needPrerender", "needPrerenderRefresh" })
                    {
                        var value = Json.Bool(Json.Get(message, flag));
                        if (value.HasValue)
                        {
                            entry[flag] = value.Value;
                        }
                    }
                    var platform = Json.Str(Json.Get(message, "targetPlatform"));
                    if (platform != null)
                    {
                        entry["targetPlatform"] = platform;
                    }
                    entry["saved"] = true;
                    return Ok(ShortUrlJson(http.Request, entry));
                }
            });
        }

        private static IResult Share(HttpContext http, DataStore store, string path, string sponsorId, string shopperSource, string targetPlatform)
        {
            var query = new List<string>();
            if (!string.IsNullOrEmpty(sponsorId))
            {
                query.Add("sponsorId=" + Uri.EscapeDataString(sponsorId));
            }
            if (!string.IsNullOrEmpty(shopperSource))
            {
                query.Add("shopperSource=" + Uri.EscapeDataString(shopperSource));
            }
            // Stored as a path under this server, made absolute when answered.
            var url = path + (query.Count > 0 ? "?" + string.Join("&", query) : "");
            lock (store.Gate)
            {
                return Ok(ShortUrlJson(http.Request, StoreUrl(store, url, targetPlatform)));
            }
        }

        /// <summary>
        /// The stored entry for a long URL; when absent it is created under the given id, or a new
        /// code.
        /// </summary>
        private static JsonObject StoreUrl(DataStore store, string url, string targetPlatform, string id = null)
        {
            var entry = store.ShortUrls.OfType<JsonObject>().FirstOrDefault(s => Json.Str(s["url"]) == url);
            if (entry == null)
            {
                entry = new JsonObject
                {
                    ["id"] = id ?? store.NextShortCode(),
                    ["url"] = url,
                    ["needPrerender"] = false,
                    ["needPrerenderRefresh"] = false,
                    ["targetPlatform"] = targetPlatform,
                };
                store.ShortUrls.Add(entry);
            }
            else if (targetPlatform != null)
            {
                entry["targetPlatform"] = targetPlatform;
            }
            return entry;
        }

        private static JsonObject ShortUrlJson(HttpRequest request, JsonObject entry)
        {
            var id = Json.Str(entry["id"]);
            return new JsonObject
            {
                ["success"] = true,
                ["message"] = new JsonObject
                {
                    ["id"] = id,
                    ["url"] = Absolute(request, Json.Str(entry["url"])),
                    ["shortenedUrl"] = Absolute(request, "/s/" + Uri.EscapeDataString(id)),
                    ["needPrerender"] = Json.Bool(entry["needPrerender"]) ?? false,
                    ["needPrerenderRefresh"] = Json.Bool(entry["needPrerenderRefresh"]) ?? false,
                    ["targetPlatform"] = Json.Str(entry["targetPlatform"]),
                },
            };
        }

        /// <summary>A path made absolute under the address the request came to; absolute URLs stay.</summary>
        private static string Absolute(HttpRequest request, string url)
        {
            // (On Unix "/path" also parses as an absolute file: URI, hence the scheme check.)
            if (url == null || (Uri.TryCreate(url, UriKind.Absolute, out var uri) && (uri.Scheme == "http" || uri.Scheme == "https")))
            {
                return url;
            }
            return $"{request.Scheme}://{request.Host}{request.PathBase}{(url.StartsWith("/", StringComparison.Ordinal) ? "" : "/")}{url}";
        }

        // ----- helpers -----------------------------------------------------------------------

        /// <summary>
        /// The SecureToken header. When a client sends it twice (an explicit header plus the one
        /// its handler adds) the first, explicit value counts.
        /// </summary>
        private static string TokenOf(HttpRequest request)
        {
            var value = request.Headers["SecureToken"].FirstOrDefault(v => !string.IsNullOrWhiteSpace(v));
            return value?.Split(',')[0].Trim();
        }

        private static JsonObject CurrentUser(HttpContext http) => (JsonObject)http.Items[UserKey];

        /// <summary>Plain JSON text: '+', '&amp;', '&lt;' and non-ASCII letters are written as they are.</summary>
        private static readonly JsonSerializerOptions Output = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private static IResult Ok(JsonNode body) =>
            Results.Text(body.ToJsonString(Output), "application/json; charset=utf-8", Encoding.UTF8, 200);

        private static IResult Error(int status, string message) =>
            Results.Text(new JsonObject { ["message"] = message }.ToJsonString(Output), "application/json; charset=utf-8", Encoding.UTF8, status);
    }
}
