// Stand-in for the Xamarin.Essentials.Interfaces package: the interfaces the code calls and
// implementations that call the device's Xamarin.Essentials.
using System.Threading.Tasks;

namespace Xamarin.Essentials.Interfaces
{
    public interface IPreferences
    {
        string Get(string key, string defaultValue);
        long Get(string key, long defaultValue);
        bool Get(string key, bool defaultValue);
        void Set(string key, string value);
        void Set(string key, long value);
        void Set(string key, bool value);
        void Remove(string key);
    }

    public interface IBrowser
    {
        Task OpenAsync(string uri);
    }

    public interface IConnectivity
    {
        NetworkAccess NetworkAccess { get; }
    }

    public class PreferencesImplementation : IPreferences
    {
        public string Get(string key, string defaultValue) => Preferences.Get(key, defaultValue);
        public long Get(string key, long defaultValue) => Preferences.Get(key, defaultValue);
        public bool Get(string key, bool defaultValue) => Preferences.Get(key, defaultValue);
        public void Set(string key, string value) => Preferences.Set(key, value);
        public void Set(string key, long value) => Preferences.Set(key, value);
        public void Set(string key, bool value) => Preferences.Set(key, value);
        public void Remove(string key) => Preferences.Remove(key);
    }

    public class BrowserImplementation : IBrowser
    {
        public Task OpenAsync(string uri) => Browser.OpenAsync(uri);
    }

    public class ConnectivityImplementation : IConnectivity
    {
        public NetworkAccess NetworkAccess => Connectivity.NetworkAccess;
    }
}
