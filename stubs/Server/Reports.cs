// Stand-in that replaces the app's backend for local runs: the report engine behind the Tman
// report endpoints and the fixed volume/FPV reports. Report definitions come from data.json
// ("reports"); rows are computed from the signed-in user's data, then searched, filtered, sorted
// and paged as the request's PostParams ask, and returned in the ReportData shape.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace Quaranor.StubServer
{
    internal sealed class ReportException : Exception
    {
        public int Status { get; }

        public ReportException(int status, string message) : base(message)
        {
            Status = status;
        }
    }

    internal sealed class ReportEngine
    {
        /// <summary>Definition members the clients never see.</summary>
        private static readonly string[] ServerOnlyKeys = { "source", "reportId", "queryColumns" };

        /// <summary>PostParams members with a meaning of their own; every other member is a report parameter.</summary>
        private static readonly string[] ReservedKeys = { "pageNum", "pageSize", "visibleColumns", "sort", "direction", "userFilters" };

        private readonly DataStore _store;

        public ReportEngine(DataStore store)
        {
            _store = store;
        }

        /// <summary>The definition a client sees (Parameter), or null for an unknown report.</summary>
        public JsonObject Parameter(string reportName)
        {
            if (!(_store.Reports[reportName] is JsonObject definition))
            {
                return null;
            }

            var result = new JsonObject();
            var parameters = new JsonArray();
            foreach (var param in definition["params"] as JsonArray ?? new JsonArray())
            {
                // A name instead of an object refers to the shared "sharedParams" of the data.
                var resolved = param is JsonValue ? _store.Root["sharedParams"]?[Json.Str(param)] : param;
                if (!(resolved is JsonObject))
                {
                    continue;
                }
                var copy = (JsonObject)resolved.DeepClone();
                if (Json.Str(copy["optionsFrom"]) == "commissionWeeks")
                {
                    copy.Remove("optionsFrom");
                    var options = new JsonArray { new JsonObject { ["key"] = -1L, ["display"] = "Current Week" } };
                    foreach (var week in _store.Weeks())
                    {
                        options.Add(new JsonObject { ["key"] = week.Key, ["display"] = week.Name });
                    }
                    copy["options"] = options;
                }
                parameters.Add(copy);
            }
            result["params"] = parameters;
            result["queryBuilderTypeOptions"] = (definition["queryBuilderTypeOptions"] ?? _store.Root["queryBuilderTypeOptions"] ?? new JsonArray()).DeepClone();
            result["queryBuilderParams"] = definition["queryBuilderParams"]?.DeepClone()
                ?? Json.ToArray(Json.Objects(definition, "columns").Select(c => (JsonNode)new JsonObject
                {
                    ["subject"] = Json.Str(c["column"]),
                    ["display"] = Json.Str(c["display"]),
                    ["type"] = QueryBuilderType(Json.Str(c["type"])),
                }));
            result["columns"] = (definition["columns"] ?? new JsonArray()).DeepClone();
            result["visibleSheetColumns"] = (definition["visibleSheetColumns"] ?? new JsonArray()).DeepClone();
            foreach (var key in definition.Select(p => p.Key))
            {
                if (!result.ContainsKey(key) && !ServerOnlyKeys.Contains(key))
                {
                    result[key] = definition[key].DeepClone();
                }
            }
            return result;
        }

        /// <summary>Runs a report for a user; throws ReportException for an unknown report or a bad request.</summary>
        public JsonObject Run(string reportName, JsonObject user, JsonObject request, string locale, string baseUrl, DateTimeOffset now)
        {
            var watch = Stopwatch.StartNew();
            if (!(_store.Reports[reportName] is JsonObject definition))
            {
                throw new ReportException(404, $"Unknown report '{reportName}'");
            }
            request ??= new JsonObject();

            var columnTypes = Json.Objects(definition, "columns")
                .Where(c => Json.Str(c["column"]) != null)
                .ToDictionary(c => Json.Str(c["column"]), c => Json.Str(c["type"]) ?? "string");

            CheckBusinessCenters(user, request);

            var summary = new JsonObject();
            IEnumerable<Dictionary<string, JsonNode>> rows;
            var source = Json.Str(definition["source"]);
            switch (source)
            {
                case "self":
                    rows = PersonRows(user, includeDownline: false).Take(1).ToList();
                    foreach (var row in rows)
                    {
                        // Personal web site paths in the data live under this server.
                        row["pwpUrlList"] = Json.ToArray(Json.Strings(row["pwpUrlList"])
                            .Select(u => (JsonNode)(u.StartsWith("/", StringComparison.Ordinal) ? baseUrl + u : u)));
                    }
                    break;
                case "downline":
                    rows = PersonRows(user, includeDownline: true);
                    break;
                case "volume":
                    rows = VolumeRows(user, Json.Long(Json.Get(request, "weeksBackDate")) ?? -1, summary);
                    break;
                case "fpv":
                    rows = FpvRows(user, now, summary);
                    break;
                default:
                    throw new ReportException(500, $"Report '{reportName}' has no known source ('{source}')");
            }

            // Free-text search over the definition's query columns ("query" parameter).
            var query = Json.Str(Json.Get(request, "query"));
            var queryColumns = Json.Strings(definition["queryColumns"]);
            if (!string.IsNullOrEmpty(query) && queryColumns.Count > 0)
            {
                rows = rows.Where(row => queryColumns.Any(c =>
                    (Json.Str(Cell(row, c)) ?? "").StartsWith(query, StringComparison.OrdinalIgnoreCase)));
            }

            foreach (var filter in (Json.Get(request, "userFilters") as JsonArray ?? new JsonArray()).OfType<JsonObject>())
            {
                var subject = Json.Str(Json.Get(filter, "subject"));
                var verb = Json.Str(Json.Get(filter, "verb"));
                if (subject == null || !columnTypes.ContainsKey(subject))
                {
                    throw new ReportException(400, $"Unknown filter subject '{subject}'");
                }
                var parameters = (Json.Get(filter, "params") as JsonArray)?.ToList() ?? new List<JsonNode>();
                CheckVerb(verb);
                rows = rows.Where(row => Matches(Cell(row, subject), verb, parameters)).ToList();
            }

            var list = rows.ToList();

            var sort = Json.Strings(Json.Get(request, "sort"));
            var direction = Json.Strings(Json.Get(request, "direction"));
            if (sort.Count > 0)
            {
                foreach (var column in sort.Where(c => !columnTypes.ContainsKey(c)))
                {
                    throw new ReportException(400, $"Unknown sort column '{column}'");
                }
                IOrderedEnumerable<Dictionary<string, JsonNode>> ordered = null;
                for (var i = 0; i < sort.Count; i++)
                {
                    var column = sort[i];
                    var descending = i < direction.Count && direction[i].StartsWith("desc", StringComparison.OrdinalIgnoreCase);
                    var comparer = Comparer<Dictionary<string, JsonNode>>.Create((a, b) => Compare(Cell(a, column), Cell(b, column)));
                    ordered = ordered == null
                        ? (descending ? list.OrderByDescending(r => r, comparer) : list.OrderBy(r => r, comparer))
                        : (descending ? ordered.ThenByDescending(r => r, comparer) : ordered.ThenBy(r => r, comparer));
                }
                list = ordered.ToList();
            }

            var pageNum = Json.Long(Json.Get(request, "pageNum")) ?? 1;
            var pageSize = Json.Long(Json.Get(request, "pageSize")) ?? 500;
            if (pageNum < 1)
            {
                pageNum = 1;
            }
            if (pageSize < 1)
            {
                pageSize = 500;
            }
            var recordCount = list.Count;
            var numPages = recordCount == 0 ? 0 : (recordCount + pageSize - 1) / pageSize;
            var skip = Math.Min((pageNum - 1) * pageSize, recordCount);
            var page = list.Skip((int)skip).Take((int)Math.Min(pageSize, recordCount)).ToList();

            var requested = Json.Strings(Json.Get(request, "visibleColumns"));
            var visible = (requested.Count > 0 ? requested : Json.Strings(definition["visibleSheetColumns"]))
                .Where(columnTypes.ContainsKey)
                .Distinct()
                .ToList();

            var document = new JsonArray();
            foreach (var row in page)
            {
                var cells = new JsonArray();
                foreach (var column in visible)
                {
                    cells.Add(new JsonObject { ["v"] = Cell(row, column)?.DeepClone(), ["type"] = columnTypes[column] });
                }
                document.Add(cells);
            }

            var echoed = (JsonObject)request.DeepClone();
            echoed["pageNum"] = pageNum;
            echoed["pageSize"] = pageSize;
            echoed["visibleColumns"] = Json.ToArray(visible.Select(c => (JsonNode)c));

            watch.Stop();
            return new JsonObject
            {
                ["reportName"] = reportName,
                ["reportId"] = Json.Long(definition["reportId"]) ?? 0,
                ["recordCount"] = recordCount,
                ["pageNum"] = pageNum,
                ["pageSize"] = pageSize,
                ["numPages"] = numPages,
                ["generationTimeNanos"] = watch.Elapsed.Ticks * 100,
                ["generationTimeMillis"] = (int)watch.ElapsedMilliseconds,
                ["endTime"] = now.ToUnixTimeMilliseconds(),
                ["locale"] = locale,
                ["sortColumns"] = Json.ToArray(sort.Select(s => (JsonNode)s)),
                ["sortDirections"] = Json.ToArray(sort.Select((s, i) => (JsonNode)(i < direction.Count ? direction[i] : "asc"))),
                ["visibleColumns"] = Json.ToArray(visible.Select(c => (JsonNode)c)),
                ["footer"] = new JsonArray(),
                ["summary"] = summary,
                ["document"] = document,
                ["reportParams"] = echoed,
            };
        }

        private static JsonNode Cell(Dictionary<string, JsonNode> row, string column) =>
            row.TryGetValue(column, out var value) ? value : null;

        private static string QueryBuilderType(string columnType)
        {
            switch (columnType)
            {
                case "number": return "double";
                case "date": return "date";
                case "boolean": return "boolean";
                default: return "string";
            }
        }

        /// <summary>A start business center, when given, must be the user's own or one in the downline.</summary>
        private void CheckBusinessCenters(JsonObject user, JsonObject request)
        {
            var known = new HashSet<string>(PersonRows(user, includeDownline: true).Select(r => Json.Str(Cell(r, "businessCenterNum"))));
            foreach (var key in new[] { "startBusinessCenter", "businessCenter" })
            {
                foreach (var bc in Json.Strings(Json.Get(request, key)))
                {
                    if (!known.Contains(bc))
                    {
                        throw new ReportException(400, "The given ID is not in your downline");
                    }
                }
            }
        }

        // ----- row sources -------------------------------------------------------------------

        /// <summary>
        /// One row per business center: the user's own first, then (optionally) the downline's.
        /// Business center numbers are "{id}.{n:000}".
        /// </summary>
        private static IEnumerable<Dictionary<string, JsonNode>> PersonRows(JsonObject user, bool includeDownline)
        {
            var profile = user["profile"] as JsonObject ?? new JsonObject();
            var id = DataStore.UserId(user);
            var own = new Dictionary<string, JsonNode>
            {
                ["distName"] = Json.Str(profile["distributorshipName"]),
                ["firstName"] = Json.Str(profile["firstName"]),
                ["lastName"] = Json.Str(profile["lastName"]),
                ["email"] = Json.Str(profile["emailAddress1"]),
                ["email2"] = Json.Str(profile["emailAddress2"]),
                ["phoneDay"] = Json.Str(profile["mainPhone"]),
                ["phoneOther"] = Json.Str(profile["otherPhone"]),
                ["country"] = Json.Str(profile["countryCode"]),
                ["customerType"] = Json.Str(profile["customerType"]?["id"]),
                ["sponsorId"] = Json.Str(profile["originalSponsorId"]),
                ["pwpUrlList"] = (user["pwpUrls"] ?? new JsonArray()).DeepClone(),
            };
            foreach (var row in PerBusinessCenter(id, (int)(Json.Long(user["businessCenters"]) ?? 1), own))
            {
                yield return row;
            }
            if (!includeDownline)
            {
                yield break;
            }
            foreach (var member in Json.Objects(user, "downline"))
            {
                var fields = member
                    .Where(p => p.Key != "id" && p.Key != "businessCenters")
                    .ToDictionary(p => p.Key, p => p.Value);
                foreach (var row in PerBusinessCenter(Json.Str(member["id"]), (int)(Json.Long(member["businessCenters"]) ?? 1), fields))
                {
                    yield return row;
                }
            }
        }

        private static IEnumerable<Dictionary<string, JsonNode>> PerBusinessCenter(string id, int count, Dictionary<string, JsonNode> fields)
        {
            for (var n = 1; n <= Math.Max(1, count); n++)
            {
                var row = fields.ToDictionary(p => p.Key, p => p.Value?.DeepClone());
                row["businessCenterNum"] = $"{id}.{n:000}";
                yield return row;
            }
        }

        /// <summary>
        /// Volume per market (business-center index) for one commission week: leg volumes and
        /// carry-overs from the data, totals = volume + carry-over, and a region row (index 0)
        /// summing every market. An unknown week gives no rows.
        /// </summary>
        public IEnumerable<Dictionary<string, JsonNode>> VolumeRows(JsonObject user, long weeksBack, JsonObject summary)
        {
            var week = _store.FindWeek(weeksBack);
            summary["weeksBackDate"] = weeksBack;
            summary["weekEnding"] = week?.Name;
            summary["weekKey"] = week?.Key;
            if (week == null)
            {
                return Enumerable.Empty<Dictionary<string, JsonNode>>();
            }

            var id = DataStore.UserId(user);
            var markets = Json.Objects(user, "volume")
                .Where(w => Json.Str(w["week"]) == week.Name)
                .SelectMany(w => Json.Objects(w, "markets"))
                .OrderBy(m => Json.Long(m["bcIndex"]) ?? 0)
                .ToList();

            var rows = new List<Dictionary<string, JsonNode>>();
            var region = new double[12];
            foreach (var market in markets)
            {
                var index = Json.Long(market["bcIndex"]) ?? 0;
                var values = new double[12];
                for (var leg = 0; leg < 4; leg++)
                {
                    values[leg] = Json.Num((market["volume"] as JsonArray)?.ElementAtOrDefault(leg)) ?? 0;
                    values[4 + leg] = Json.Num((market["carryOver"] as JsonArray)?.ElementAtOrDefault(leg)) ?? 0;
                    values[8 + leg] = values[leg] + values[4 + leg];
                }
                for (var i = 0; i < 12; i++)
                {
                    region[i] += values[i];
                }
                rows.Add(VolumeRow(index, $"{id}.{index:000}", values));
            }
            if (rows.Count > 0)
            {
                rows.Insert(0, VolumeRow(0, id, region));
            }
            summary["marketCount"] = markets.Count;
            return rows;
        }

        private static Dictionary<string, JsonNode> VolumeRow(long index, string businessCenter, double[] values)
        {
            var row = new Dictionary<string, JsonNode>
            {
                ["ralvoviaBcIndex"] = index,
                ["businessCenterNum"] = businessCenter,
            };
            for (var leg = 0; leg < 4; leg++)
            {
                row[$"volume{leg + 1}"] = Round(values[leg]);
                row[$"carryOver{leg + 1}"] = Round(values[4 + leg]);
                row[$"total{leg + 1}"] = Round(values[8 + leg]);
            }
            return row;
        }

        private static JsonNode Round(double value) => JsonValue.Create(Math.Round(value, 2));

        /// <summary>
        /// The user's free product vouchers that are still available (not redeemed, not expired),
        /// soonest expiry first. Dates in the data are relative to today (UTC): a voucher expires
        /// at the end of the day expiresInDays from today and was issued issuedDaysAgo days ago.
        /// Summary: totalAvailable (count), totalNewThisMonth (issued this calendar month, UTC),
        /// totalAmountAvailable, and the period they are counted in (the month).
        /// </summary>
        public static IEnumerable<Dictionary<string, JsonNode>> FpvRows(JsonObject user, DateTimeOffset now, JsonObject summary)
        {
            var today = new DateTimeOffset(now.UtcDateTime.Date, TimeSpan.Zero);
            var available = Json.Objects(user, "fpv")
                .Select(v => new
                {
                    Number = Json.Str(v["voucherNumber"]),
                    Amount = Json.Num(v["amount"]) ?? 0,
                    Issued = today.AddDays(-(Json.Num(v["issuedDaysAgo"]) ?? 0)),
                    Expires = today.AddDays((Json.Num(v["expiresInDays"]) ?? 0) + 1).AddSeconds(-1),
                    Redeemed = Json.Bool(v["redeemed"]) ?? false,
                })
                .Where(v => !v.Redeemed && v.Expires > now)
                .OrderBy(v => v.Expires)
                .ToList();

            summary["totalAvailable"] = available.Count;
            summary["totalNewThisMonth"] = available.Count(v => v.Issued.Year == now.UtcDateTime.Year && v.Issued.Month == now.UtcDateTime.Month);
            summary["totalAmountAvailable"] = Math.Round(available.Sum(v => v.Amount), 2);
            summary["period"] = now.UtcDateTime.ToString("MMMM yyyy", System.Globalization.CultureInfo.InvariantCulture);

            return available.Select(v => new Dictionary<string, JsonNode>
            {
                ["voucherNumber"] = v.Number,
                ["issuedDate"] = v.Issued.ToUnixTimeMilliseconds(),
                ["expirationDate"] = v.Expires.ToUnixTimeMilliseconds(),
                ["fpvAmount"] = JsonValue.Create(v.Amount),
            }).ToList();
        }

        // ----- filters and ordering ----------------------------------------------------------

        private static readonly string[] Verbs =
        {
            "startswith", "endswith", "contains", "equals", "notequals", "greaterthan", "lessthan", "between", "true", "false", "isempty", "isnotempty",
        };

        private static void CheckVerb(string verb)
        {
            if (verb == null || !Verbs.Contains(verb.ToLowerInvariant()))
            {
                throw new ReportException(400, $"Unknown filter verb '{verb}'");
            }
        }

        private static bool Matches(JsonNode cell, string verb, IList<JsonNode> parameters)
        {
            var text = Json.Str(cell) ?? "";
            var p0 = parameters.ElementAtOrDefault(0);
            var p1 = parameters.ElementAtOrDefault(1);
            switch (verb.ToLowerInvariant())
            {
                case "startswith": return text.StartsWith(Json.Str(p0) ?? "", StringComparison.OrdinalIgnoreCase);
                case "endswith": return text.EndsWith(Json.Str(p0) ?? "", StringComparison.OrdinalIgnoreCase);
                case "contains": return text.Contains(Json.Str(p0) ?? "", StringComparison.OrdinalIgnoreCase);
                case "equals": return Compare(cell, p0) == 0;
                case "notequals": return Compare(cell, p0) != 0;
                case "greaterthan": return cell != null && Compare(cell, p0) > 0;
                case "lessthan": return cell != null && Compare(cell, p0) < 0;
                case "between": return cell != null && Compare(cell, p0) >= 0 && Compare(cell, p1) <= 0;
                case "true": return Json.Bool(cell) == true;
                case "false": return Json.Bool(cell) == false;
                case "isempty": return text.Length == 0;
                default: return text.Length > 0; // isnotempty
            }
        }

        /// <summary>Numbers compare as numbers, everything else as text ignoring case; null first.</summary>
        private static int Compare(JsonNode a, JsonNode b)
        {
            var sa = Json.Str(a);
            var sb = Json.Str(b);
            if (sa == null || sb == null)
            {
                return (sa == null ? 0 : 1) - (sb == null ? 0 : 1);
            }
            var na = Json.Num(a);
            var nb = Json.Num(b);
            if (na.HasValue && nb.HasValue)
            {
                return na.Value.CompareTo(nb.Value);
            }
            return string.Compare(sa, sb, StringComparison.OrdinalIgnoreCase);
        }
    }
}
