using System;
using System.IO;
using Quaranor.Core;
using Quaranor.Core.Analytics;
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
            InjectorHelper.Register<ITracker>(() => new AlviRelTracker());
            return dataDir;
        }
    }
}
