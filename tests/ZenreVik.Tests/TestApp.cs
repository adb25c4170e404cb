using System;
using System.IO;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Quaranor.Core;
using Quaranor.Core.Analytics;
using Quaranor.Core.Identity;
using Quaranor.Core.Services;
using Quaranor.StubServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZenreVik.Tests
{
    /// <summary>
    /// Joins the shared core as the app does, over a fresh device data folder.
    /// </summary>
    public static class TestApp
    {
        public static string Start(string baseUrl = null)
        {
            var dataDir = Path.Combine(Path.GetTempPath(), "zenrevik-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataDir);
            Environment.SetEnvironmentVariable("ZENREVIK_DATA_DIR", dataDir);
            Environment.SetEnvironmentVariable(Config.BaseUrlSetting, baseUrl);

            Injector.Inject("ZenreVik", "ZenreVikLegacy");
            InjectorHelper.RegisterSingleton<Config>(() => new Config(ConfigDomain.Ralvovia, null, null));
            ZenreVik.Core.Injector.Inject();
            return dataDir;
        }

        /// <summary>Starts the backend stand-in on free loopback ports and joins the core to it.</summary>
        public static async Task<WebApplication> StartWithServer()
        {
            var server = StubServer.Create("http://127.0.0.1:0", 0);
            await server.StartAsync();
            Start(server.GetHttpAddress());
            return server;
        }

        /// <summary>Waits for something the app does in the background (a list it changes meanwhile counts as not yet).</summary>
        public static async Task Until(Func<bool> condition, int seconds = 10)
        {
            var deadline = DateTime.UtcNow.AddSeconds(seconds);
            bool Met()
            {
                try { return condition(); }
                catch (InvalidOperationException) { return false; }
            }
            while (!Met())
            {
                if (DateTime.UtcNow > deadline)
                    throw new TimeoutException("The condition was not met in time.");
                await Task.Delay(20);
            }
        }

        /// <summary>A configuration whose backend is at the given address.</summary>
        public static Config ConfigAt(string baseUrl)
        {
            var current = Environment.GetEnvironmentVariable(Config.BaseUrlSetting);
            Environment.SetEnvironmentVariable(Config.BaseUrlSetting, baseUrl);
            var config = new Config(ConfigDomain.Ralvovia, null, null);
            Environment.SetEnvironmentVariable(Config.BaseUrlSetting, current);
            return config;
        }

        /// <summary>Signs in with a password as the login screen does, and keeps the session.</summary>
        public static async Task SignIn(string userId, string password)
        {
            var session = await InjectorHelper.Get<ISessionService>().Authenticate(userId, password);
            await InjectorHelper.Get<ISessionManager>().SaveSession(session);
        }
    }

    /// <summary>The device's identity, as the platform layer registers it.</summary>
    public class TestDevice : IDevice
    {
        public string Id => "device-1";
        public DevicePlatform Platform => DevicePlatform.Android;
        public DeviceScreenSize ScreenSize => DeviceScreenSize.M;
        public DeviceResolution Resolution => default;
        public bool IsSimulator => true;
        public float SmallIconSize => 24;
        public float LargeIconSize => 48;
        public string ModelName => "Test";
        public string OsVersion => "14";
    }
}
