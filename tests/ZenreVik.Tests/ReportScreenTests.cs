using System;
using System.Globalization;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace ZenreVik.Tests
{
    /// <summary>The report tabs on the device, against the backend stand-in.</summary>
    public class ReportScreenTests
    {
        /// <summary>
        /// Three commands, typing both fields and tapping login, which fill screens[1] to
        /// screens[3].
        /// </summary>
        private static string Login(string user, string password) =>
            $"type username_input {user}\ntype password_input {password}\ntap login_button\n";

        /// <summary>
        /// The login most tests share; it reaches the volume report first.
        /// </summary>
        private static readonly string Wei = Login("7001234", "wei-2025");

        [Fact]
        public async Task VolumeTab()
        {
            await using var server = await AppDevice.StartServer();
            var started = DateTime.Now;
            // After login: pick the second week (screens[4]), flip the sort order (5), expand the
            // first row (6), then pull to refresh (7).
            var screens = AppDevice.Run(server, AppDevice.NewDataFolder(), Wei +
                "select commission_week_spinner 1\nmenu action_change_sort_order1\ntap recycler_view[0]/expand_row\nrefresh swipe_refresh_layout\n");

            Assert.Contains("market TextView \"Market 3 Total\"", screens[3]);
            Assert.Contains("total1 TextView \"1500.00\"", screens[3]);
            Assert.DoesNotContain("Market 3 Total", screens[4]);
            Assert.Contains("total1 TextView \"1230.00\"", screens[4]);
            // (?s) lets .* span lines; in the default order Region Total is row 0 and Market 2
            // Total is row 2.
            Assert.Matches("(?s)\\[0\\].*Region Total.*\\[2\\].*Market 2 Total", screens[4]);
            // Flipping the sort swaps those two rows, and the menu item then offers the other
            // direction.
            Assert.Matches("(?s)\\[0\\].*Market 2 Total.*\\[2\\].*Region Total", screens[5]);
            Assert.Contains("menu action_change_sort_order \"Sort Ascending\"", screens[5]);
            Assert.Contains("volume1 TextView \"600.00\"", screens[6]);
            Assert.Contains("carryover2 TextView \"180.00\"", screens[6]);
            Assert.Contains("bar_chart RalvoviaBarChart [0+600] [0+50] [25+0] [180+700]", screens[6]);
            Assert.DoesNotContain("(refreshing)", screens[7]);
            // The timestamp is parsed with the "en" culture to match how the screen formats it.
            var refreshed = DateTime.Parse(Regex.Match(screens[7], "data_last_refreshed TextView \"(.+?)\"").Groups[1].Value, new CultureInfo("en"));
            // The lower bound drops the seconds of the start time and one more second: a start at
            // 10:15:42 gives 10:14:59, so a time shown only to the minute still passes.
            Assert.InRange(refreshed, started.AddSeconds(-started.Second - 1), DateTime.Now);
        }

        [Fact]
        public async Task MarketDetail()
        {
            await using var server = await AppDevice.StartServer();
            var screens = AppDevice.Run(server, AppDevice.NewDataFolder(), Wei +
                "select commission_week_spinner 1\ntap recycler_view[1]/expand_row\ntap recycler_view[1]/bar_chart\nup\n");

            Assert.Contains("bar_chart RalvoviaBarChart [250+980] [35+80] [100+390] [0+760]", screens[5]);
            Assert.StartsWith("activity MarketDetailActivity", screens[6]);
            Assert.Contains("toolbar Toolbar \"Market 1 Total\" (up)", screens[6]);
            // The detail screen shows the same bars as the chart in the row that opened it.
            Assert.Contains("bar_chart RalvoviaBarChart [250+980] [35+80] [100+390] [0+760]", screens[6]);
            Assert.StartsWith("activity MainActivity", screens[7]);
        }

        [Fact]
        public async Task TabletShowsTheSideMenuAndTheSelectedMarketsChartBesideTheList()
        {
            await using var server = await AppDevice.StartServer();
            // A smallest width of 720 dp runs the app in its tablet layout.
            var screens = AppDevice.Run(server, AppDevice.NewDataFolder(), Wei +
                "tap recycler_view[1]/expand_row\ntap recycler_view[2]/expand_row\ntap action_contests_list\n", smallestWidthDp: "720");

            Assert.Matches(@"side_menu LinearLayout\s+action_volume_report TextView ""Volume Report""\s+action_contests_list TextView ""Contests""\s+action_fpv_report TextView ""FPV Report""\s+action_abcc_report TextView ""Certificates""", screens[3]);
            // On a tablet the side menu replaces the bottom navigation.
            Assert.DoesNotContain("bottom_navigation", screens[3]);
            Assert.StartsWith("activity MainActivity", screens[4]);
            // Expanding a row marks it selected and shows that market's chart in the container
            // beside the list.
            Assert.Matches(@"(?s)\[1\]\s+expand_row ConstraintLayout \(selected\)\s+market TextView ""Market 1 Total"".*chart_fragment_container FrameLayout\s+bar_chart RalvoviaBarChart \[300\+1200\]", screens[4]);
            // Expanding row 2 moves the selection away from row 1, and the chart follows the newly
            // selected row.
            Assert.Matches(@"(?s)\[1\]\s+expand_row ConstraintLayout\s.*\[2\]\s+expand_row ConstraintLayout \(selected\).*chart_fragment_container FrameLayout\s+bar_chart RalvoviaBarChart \[0\+640\]", screens[5]);
            Assert.Contains("toolbar Toolbar \"Contests\"", screens[6]);
        }

        [Fact]
        public async Task ContestsTab()
        {
            await using var server = await AppDevice.StartServer();
            var screens = AppDevice.Run(server, AppDevice.NewDataFolder(), Wei +
                "nav action_contests_list\ntap recycler_view[1]/opt_in_button\ntap recycler_view[0]/info_button\n");

            Assert.Matches("(?s)\\[0\\]\\s+title TextView \"Progress Travels\".*current_cvp_total TextView \"2,450.50\".*weekly_cvp_needed TextView \"320.75\".*\\[1\\]\\s+title TextView \"Spring Sprint\"", screens[4]);
            Assert.Contains("opt_in_button Button \"Opt In\"", screens[4]);
            Assert.Contains("snackbar_text TextView \"You have opted in to this contest.\"", screens[5]);
            Assert.DoesNotContain("opt_in_button", screens[5]);
            // After opting in, the weekly amount needed changes to 150.00 and the opt-in button
            // goes away.
            Assert.Contains("weekly_cvp_needed TextView \"150.00\"", screens[5]);
            Assert.Matches("intent android.intent.action.VIEW http://\\S+/hub/#/content/2015progresstravels", screens[6]);

            // A new data folder with the same server: the opt-in is still there, so it was kept by
            // the server, not cached on the device.
            screens = AppDevice.Run(server, AppDevice.NewDataFolder(), Wei + "nav action_contests_list\n");
            Assert.DoesNotContain("opt_in_button", screens[4]);
            Assert.Contains("weekly_cvp_needed TextView \"150.00\"", screens[4]);
        }

        [Fact]
        public async Task ContestsTabWithNoContests()
        {
            await using var server = await AppDevice.StartServer();
            // This user has no active contests.
            var screens = AppDevice.Run(server, AppDevice.NewDataFolder(), Login("7003456", "jun-2025") + "nav action_contests_list\n");

            Assert.Contains("empty_view TextView \"There are no active contests at this time.\"", screens[4]);
            Assert.Contains("recycler_view RecyclerView", screens[3]);
            // The list seen after login (screens[3]) is replaced by the empty message once the
            // contests tab opens.
            Assert.DoesNotContain("recycler_view", screens[4]);
        }

        [Fact]
        public async Task FpvTab()
        {
            await using var server = await AppDevice.StartServer();
            var screens = AppDevice.Run(server, AppDevice.NewDataFolder(), Login("7002345", "mei-2025") + "nav action_fpv_report\n");

            Assert.Contains("free_voucher_label TextView \"Free Product Vouchers\"", screens[4]);
            // The period is a word and a four-digit year, so the check does not depend on the
            // current month.
            Assert.Matches("csp_period_text TextView \"\\w+ \\d{4}\"", screens[4]);
            Assert.Contains("csp_amount_value TextView \"85\"", screens[4]);
            Assert.Contains("recycler_view RecyclerView (2 rows)", screens[4]);
            Assert.Matches("(?s)expiration TextView \"Expires on [\\d/]+\".*amount TextView \"60\"", screens[4]);
        }

        [Fact]
        public async Task FpvTabWithNoVouchers()
        {
            await using var server = await AppDevice.StartServer(data =>
            {
                var json = JsonNode.Parse(data);
                json["users"][1]["fpv"] = new JsonArray();
                return json.ToJsonString();
            });
            var screens = AppDevice.Run(server, AppDevice.NewDataFolder(), Login("7002345", "mei-2025") + "nav action_fpv_report\n");

            Assert.Matches("dialog AlertDialog\\s+message TextView \"You have no free product vouchers to display.\"", screens[4]);
            // The empty list is still rendered behind the alert.
            Assert.Contains("recycler_view RecyclerView (0 rows)", screens[4]);
        }

        [Fact]
        public async Task CertificatesTabAndFaq()
        {
            await using var server = await AppDevice.StartServer();
            // Open certificates (screens[4]), then its info menu, which opens the FAQ (5).
            var screens = AppDevice.Run(server, AppDevice.NewDataFolder(), Wei + "nav action_abcc_report\nmenu report_info\n");

            Assert.Matches("(?s)market TextView \"01\"\\s+date_earned TextView \"11/2/2024\"\\s+date_used TextView \"1/10/2025\"\\s+placement TextView \"2\"", screens[4]);
            Assert.Contains("market TextView \"03\"", screens[4]);
            Assert.Contains("menu report_info", screens[4]);
            Assert.StartsWith("activity AbccFaqActivity", screens[5]);
            // Four FAQ entries, each a question ending in "?" followed by its answer.
            for (var i = 1; i <= 4; i++)
                Assert.Matches($"faq_{i}_question TextView \".+\\?\"\\s+faq_{i}_answer TextView \".+\"", screens[5]);
        }
    }
}
