// Stand-in that replaces the app's backend for local runs: the in-memory data of one server
// instance. Each instance loads a fresh copy of data.json; changes (tokens, opt-ins, notification
// states, short URLs) live only in that copy and are never written back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Quaranor.StubServer
{
    internal sealed class DataStore
    {
        private readonly Dictionary<string, IssuedToken> _tokens = new Dictionary<string, IssuedToken>(StringComparer.Ordinal);
        private int _nextShortCode;

        /// <summary>Every read or change of the data goes through this lock.</summary>
        public object Gate { get; } = new object();

        public JsonObject Root { get; }

        public DataStore(string path)
        {
            var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            Root = JsonNode.Parse(File.ReadAllText(path), documentOptions: options) as JsonObject
                ?? throw new InvalidDataException($"{path} must hold a JSON object");
            _nextShortCode = 1000 + ShortUrls.Count;
        }

        public JsonArray Users => Json.Array(Root, "users");
        public JsonArray ShortUrls => Json.Array(Root, "shortUrls");
        public JsonObject Reports => Root["reports"] as JsonObject ?? new JsonObject();

        public TimeSpan TokenLifetime =>
            TimeSpan.FromHours(Json.Num(Root["settings"]?["tokenLifetimeHours"]) ?? 12);

        public static string UserId(JsonObject user) => Json.Str(user["profile"]?["id"]);

        public JsonObject FindUser(string id) =>
            Users.OfType<JsonObject>().FirstOrDefault(u => UserId(u) == id);

        public IssuedToken Issue(JsonObject user, DateTimeOffset now)
        {
            var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(20)).ToLowerInvariant();
            var issued = new IssuedToken(token, UserId(user), now, now + TokenLifetime);
            _tokens[token] = issued;
            return issued;
        }

        /// <summary>The user a token was issued to, or null when it is unknown or expired.</summary>
        public JsonObject UserForToken(string token, DateTimeOffset now)
        {
            if (string.IsNullOrEmpty(token) || !_tokens.TryGetValue(token, out var issued))
            {
                return null;
            }
            if (issued.Expires <= now)
            {
                _tokens.Remove(token);
                return null;
            }
            return FindUser(issued.UserId);
        }

        /// <summary>Commission weeks from the data: week-ending dates, newest first.</summary>
        public IList<CommissionWeek> Weeks()
        {
            return Json.Array(Root, "commissionWeeks")
                .Select(n => Json.Str(n))
                .Where(s => s != null)
                .Select(s => new CommissionWeek(DateTime.ParseExact(s, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal)))
                .OrderByDescending(w => w.Key)
                .ToList();
        }

        /// <summary>
        /// The week a volume request means. -1 is the current (newest) week; any other value picks
        /// the week whose last seven days contain it, so the option key itself, the key less
        /// 86,399,000 ms that the app sends, and a time-zone-shifted copy of it all find the week.
        /// </summary>
        public CommissionWeek FindWeek(long weeksBack)
        {
            var weeks = Weeks();
            if (weeksBack == -1)
            {
                return weeks.FirstOrDefault();
            }
            return weeks.FirstOrDefault(w => weeksBack <= w.Key && weeksBack > w.Key - 7L * 86_400_000L);
        }

        public string NextShortCode()
        {
            string code;
            do
            {
                var n = _nextShortCode++;
                code = "";
                const string digits = "0123456789abcdefghijklmnopqrstuvwxyz";
                do
                {
                    code = digits[n % 36] + code;
                    n /= 36;
                } while (n > 0);
            } while (ShortUrls.OfType<JsonObject>().Any(s => Json.Str(s["id"]) == code));
            return code;
        }
    }

    internal sealed record IssuedToken(string Token, string UserId, DateTimeOffset Created, DateTimeOffset Expires);

    /// <summary>
    /// A commission week, named by its ending day. Key is the report option key: the last
    /// millisecond-free second of that day in UTC (23:59:59.000), as epoch milliseconds.
    /// </summary>
    internal sealed record CommissionWeek(DateTime EndDay)
    {
        public long Key => new DateTimeOffset(EndDay.Date.AddDays(1).AddSeconds(-1), TimeSpan.Zero).ToUnixTimeMilliseconds();
        public string Name => EndDay.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }

    /// <summary>Small helpers over System.Text.Json nodes.</summary>
    internal static class Json
    {
        public static JsonArray Array(JsonNode parent, string name)
        {
            if (parent is JsonObject o)
            {
                if (o[name] is JsonArray a)
                {
                    return a;
                }
                var created = new JsonArray();
                o[name] = created;
                return created;
            }
            return new JsonArray();
        }

        public static IEnumerable<JsonObject> Objects(JsonNode parent, string name) =>
            (parent?[name] as JsonArray ?? new JsonArray()).OfType<JsonObject>();

        /// <summary>A member by name, matched exactly first and then ignoring case.</summary>
        public static JsonNode Get(JsonObject o, string name)
        {
            if (o == null)
            {
                return null;
            }
            if (o.TryGetPropertyValue(name, out var exact))
            {
                return exact;
            }
            return o.FirstOrDefault(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)).Value;
        }

        public static string Str(JsonNode n)
        {
            if (n is JsonValue v)
            {
                switch (v.GetValueKind())
                {
                    case JsonValueKind.String: return v.GetValue<string>();
                    case JsonValueKind.Number: return v.ToJsonString();
                    case JsonValueKind.True: return "true";
                    case JsonValueKind.False: return "false";
                }
            }
            return null;
        }

        public static double? Num(JsonNode n)
        {
            if (n is JsonValue v)
            {
                if (v.GetValueKind() == JsonValueKind.Number)
                {
                    // Parsed from the JSON text: a node made from a CLR long will not convert to double.
                    return double.Parse(v.ToJsonString(), NumberStyles.Float, CultureInfo.InvariantCulture);
                }
                if (v.GetValueKind() == JsonValueKind.String
                    && double.TryParse(v.GetValue<string>(), NumberStyles.Float, CultureInfo.InvariantCulture, out var d))
                {
                    return d;
                }
            }
            return null;
        }

        public static long? Long(JsonNode n)
        {
            if (n is JsonValue v && v.GetValueKind() == JsonValueKind.Number
                && long.TryParse(v.ToJsonString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var exact))
            {
                return exact;
            }
            var d = Num(n);
            return d.HasValue ? (long)d.Value : (long?)null;
        }

        /// <summary>true/false as JSON booleans or as the strings "true"/"false"; otherwise null.</summary>
        public static bool? Bool(JsonNode n)
        {
            if (n is JsonValue v)
            {
                switch (v.GetValueKind())
                {
                    case JsonValueKind.True: return true;
                    case JsonValueKind.False: return false;
                    case JsonValueKind.String:
                        if (bool.TryParse(v.GetValue<string>(), out var b))
                        {
                            return b;
                        }
                        break;
                }
            }
            return null;
        }

        /// <summary>Strings of a value that may be one string, an array of them, or null.</summary>
        public static IList<string> Strings(JsonNode n)
        {
            if (n is JsonArray a)
            {
                return a.Select(Str).Where(s => s != null).ToList();
            }
            var s1 = Str(n);
            return s1 == null ? new List<string>() : new List<string> { s1 };
        }

        public static DateTimeOffset? Date(JsonNode n)
        {
            var s = Str(n);
            if (s == null)
            {
                return null;
            }
            return DateTimeOffset.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
        }

        public static JsonArray ToArray(IEnumerable<JsonNode> items)
        {
            var a = new JsonArray();
            foreach (var item in items)
            {
                a.Add(item);
            }
            return a;
        }
    }
}
