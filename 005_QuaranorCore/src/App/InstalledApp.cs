using Xamarin.Essentials;

namespace Quaranor.Core.App
{
    /// <summary>
    /// The installed app's version name and build number, as the platform reports them.
    /// </summary>
    public class InstalledApp : IApp
    {
        public string Version => AppInfo.VersionString;

        public string Build => AppInfo.BuildString;
    }
}
