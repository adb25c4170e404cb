using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Quaranor.Core;
using Quaranor.StubServer;
using Device = Android.Host.Device;

namespace ZenreVik.Tests
{
    /// <summary>
    /// Runs the app on the device host as the device start command does, against a backend
    /// stand-in started in the test, and returns the screen printed after each command.
    /// </summary>
    public static class AppDevice
    {
        /// <summary>Starts the backend stand-in on free loopback ports, with its data changed by the given edit.</summary>
        public static async Task<WebApplication> StartServer(Func<string, string> editData = null)
        {
            string dataPath = null;
            if (editData != null)
            {
                dataPath = Path.Combine(Path.GetTempPath(), "zenrevik-tests", Guid.NewGuid().ToString("N") + ".json");
                Directory.CreateDirectory(Path.GetDirectoryName(dataPath));
                File.WriteAllText(dataPath, editData(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json"))));
            }
            var server = StubServer.Create("http://127.0.0.1:0", 0, dataPath);
            await server.StartAsync();
            return server;
        }

        /// <summary>A fresh data folder for a device.</summary>
        public static string NewDataFolder() => Path.Combine(Path.GetTempPath(), "zenrevik-tests", Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Starts the app with the device's data in the given folder, runs the commands (one per
        /// line) and returns the screens: the first is the start, then one per command. The device
        /// is a phone unless a smallest width in dp is given.
        /// </summary>
        public static string[] Run(WebApplication server, string dataFolder, string script, string smallestWidthDp = null)
        {
            Directory.CreateDirectory(dataFolder);
            Environment.SetEnvironmentVariable("ZENREVIK_DATA_DIR", dataFolder);
            Environment.SetEnvironmentVariable(Config.BaseUrlSetting, server.GetHttpAddress());
            Environment.SetEnvironmentVariable("QUARANOR_NTP_HOST", "127.0.0.1:" + server.GetNtpPort());
            Environment.SetEnvironmentVariable("ZENREVIK_SMALLEST_WIDTH_DP", smallestWidthDp);
            System.Reflection.Assembly.Load("JavaInterop");

            var output = new StringWriter();
            Device.Run(typeof(ZenreVik.Droid.MainApplication).Assembly, new StringReader(script), output);
            return Regex.Split(output.ToString(), @"^> .*\n", RegexOptions.Multiline);
        }
    }
}
