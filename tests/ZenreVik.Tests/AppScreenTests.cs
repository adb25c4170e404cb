using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Quaranor.Core;
using Quaranor.Core.Services;
using Quaranor.StubServer;
using Xunit;

namespace ZenreVik.Tests
{
    /// <summary>The app's start, login, main shell, settings and upgrade prompt, on the device host.</summary>
    public class AppScreenTests
    {
        /// <summary>
        /// Three commands, so after SignIn the main screen is at index 3 and the next command's
        /// screen is at index 4.
        /// </summary>
        private const string SignIn = "type username_input 7001234\ntype password_input wei-2025\ntap login_button\n";

        [Fact]
        public async Task StartLogInAndNavigate()
        {
            await using var server = await AppDevice.StartServer();
            var screens = AppDevice.Run(server, AppDevice.NewDataFolder(),
                "type username_input 7001234\ntype password_input wrong\ntap login_button\n"
                + "type username_input 8004567\ntype password_input ann-2025\ntap login_button\n"
                + "type username_input 7003456\ntype password_input jun-2025\ntap login_button\n"
                + "nav action_contests_list\n");

            Assert.StartsWith("activity LoginActivity", screens[0]);
            // With only the username typed, the login button is still shown disabled.
            Assert.Contains("login_button Button \"Login\" (disabled)", screens[1]);
            Assert.Contains("your e-mail or password is invalid", screens[3]);
            // Screens 4 to 6 belong to the second login, where this account gets past the
            // credential check but is refused access.
            Assert.Contains("User does not have access to the application", screens[6]);
            Assert.StartsWith("activity MainActivity", screens[9]);
            Assert.Contains("toolbar Toolbar \"Volume Report\"", screens[9]);
            // No FPV for a user who is not CPC and has no vouchers.
            Assert.DoesNotContain("action_fpv_report", screens[9]);
            Assert.Contains("toolbar Toolbar \"Contests\"", screens[10]);
        }

        [Fact]
        public async Task TokenLoginSwitchesToThePurpleTheme()
        {
            await using var server = await AppDevice.StartServer();
            // The core in this test process is pointed at the same server, so it can fetch a real
            // token for the token login.
            TestApp.Start(server.GetHttpAddress());
            var token = (await InjectorHelper.Get<ISessionService>().Authenticate("7001234", "wei-2025")).Token;

            var screens = AppDevice.Run(server, AppDevice.NewDataFolder(), $"tap login_with_token\ntype username_input 7001234\ntype token_input {token}\ntap login_button\n");
            Assert.Contains("token_input TextInputEditText", screens[1]);
            Assert.DoesNotContain("password_input", screens[1]);
            // Screen 1 follows the switch to token mode, screens 2 and 3 the typing, and screen 4
            // the login tap.
            Assert.StartsWith("activity MainActivity theme AppTheme_NoActionBar_ConferencePurple", screens[4]);
        }

        [Fact]
        public async Task ForgotPasswordOpensTheBrowser()
        {
            await using var server = await AppDevice.StartServer();
            var screens = AppDevice.Run(server, AppDevice.NewDataFolder(), "tap forgot_password_link\n");
            Assert.Contains($"intent android.intent.action.VIEW {server.GetHttpAddress()}/account/forgot-password", screens[1]);
        }

        [Fact]
        public async Task SessionIsKeptAcrossRestarts()
        {
            await using var server = await AppDevice.StartServer();
            var data = AppDevice.NewDataFolder();
            // Both runs share one data folder. The first signs in and quits, and the second, with
            // an empty script, returns only its start screen, which must already be the main
            // screen.
            AppDevice.Run(server, data, SignIn + "quit\n");
            Assert.StartsWith("activity MainActivity", AppDevice.Run(server, data, "")[0]);
        }

        [Fact]
        public async Task SettingsShowTheUserSendFeedbackAndLogOut()
        {
            await using var server = await AppDevice.StartServer();
            // Screen indices after SignIn: 4 settings, 5 e-mail, 6 call, 7 legal, 8 licences
            // dialog, 9 after button1 closes it, 10 after logout, 11 after back.
            var screens = AppDevice.Run(server, AppDevice.NewDataFolder(), SignIn
                + "menu menu_settings\ntap feedback_email\ntap feedback_call\ntap legal_info\ntap licenses\ntap button1\ntap logout\nback\n");

            Assert.Contains("user_id PreferenceView \"User ID\" \"7001234\"", screens[4]);
            Assert.Contains("version PreferenceView \"Version\" \"1.3.0\"", screens[4]);
            Assert.Contains("intent android.intent.action.SENDTO mailto:", screens[5]);
            Assert.Contains("SUBJECT=Ralvovia Reports Feedback - Android, 1.3.0", screens[5]);
            Assert.Contains("User ID: 7001234", screens[5]);
            Assert.Contains("intent android.intent.action.DIAL tel:400-555-0100", screens[6]);
            Assert.Contains("intent android.intent.action.VIEW https://legal.example/", screens[7]);
            Assert.Contains("dialog AlertDialog", screens[8]);
            Assert.Contains("Open-source licences", screens[8]);
            Assert.DoesNotContain("dialog", screens[9]);
            Assert.StartsWith("activity LoginActivity", screens[10]);
            // The history was cleared: back leaves the app.
            Assert.StartsWith("(no activity)", screens[11]);
        }

        [Theory]
        [InlineData("{ \"currentVersion\": \"1.4.0\", \"minimumSupportedVersion\": \"1.4.0\" }", "Upgrade Required", false)]
        [InlineData("{ \"currentVersion\": \"1.4.0\", \"minimumSupportedVersion\": \"1.0.0\" }", "Recommend Upgrade", true)]
        public async Task UpgradePromptFollowsTheServersVersions(string droidVersions, string title, bool closable)
        {
            // The edit is an exact text replace on data.json. If that file's droid entry is spaced
            // differently, nothing is replaced and the server keeps 1.3.0 and 1.0.0.
            await using var server = await AppDevice.StartServer(data => data.Replace(
                "\"droid\": { \"currentVersion\": \"1.3.0\", \"minimumSupportedVersion\": \"1.0.0\" }", "\"droid\": " + droidVersions));
            var screens = AppDevice.Run(server, AppDevice.NewDataFolder(), "show\n");

            // The app reports version 1.3.0. A minimum of 1.4.0 is above it and forces the upgrade
            // with no close button, while a minimum of 1.0.0 with 1.4.0 current only recommends
            // it.
            Assert.StartsWith("activity AppUpgradeActivity", screens[1]);
            Assert.Contains(title, screens[1]);
            Assert.Equal(closable, screens[1].Contains("close Button"));
        }
    }
}
