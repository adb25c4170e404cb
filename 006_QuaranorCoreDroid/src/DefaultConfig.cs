/*
 * Android configuration that reads the device ID from the secure Android ID setting through a
 * content resolver.
 */
using Android.Content;
using Android.Provider;
using Quaranor.Core.Identity;

namespace Quaranor.Core.Droid
{
    public class DefaultConfig : Config
    {
        public DefaultConfig(ConfigDomain domain = ConfigDomain.Quaranor, IDevice device = null, ISessionManager sessionManager = null, ContentResolver contentResolver = null)
            : base(domain, device, sessionManager)
        {
            // A resolver passed in is kept; the injected one is used only when the argument is
            // null.
            contentResolver ??= InjectorHelper.Get<ContentResolver>();

            BasicAuthHeader = "Basic <BASIC_AUTH_CREDENTIALS>";
            DeviceID = Settings.Secure.GetString(contentResolver, Settings.Secure.AndroidId);
        }
    }
}
