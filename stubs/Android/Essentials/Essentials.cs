// Stand-in for the Android side of Xamarin.Essentials: preferences in the device's data folder, the
// browser (an opened URL is kept for the device screen instead of leaving the app), app info and connectivity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static readonly object Gate = new object();

        private static string FilePath => Path.Combine(Android.Content.Context.DataDirectory, "preferences.json");

        private static Dictionary<string, string> Load() => File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        private static T Read<T>(string key, T defaultValue, Func<string, T> parse)
        {
            lock (Gate)
                return Load().TryGetValue(key, out var value) ? parse(value) : defaultValue;
        }

        private static void Write(string key, string value)
        {
            lock (Gate)
            {
                var all = Load();
                if (value == null) all.Remove(key); else all[key] = value;
                File.WriteAllText(FilePath, JsonSerializer.Serialize(all));
            }
        }

        public static string Get(string key, string defaultValue) => Read(key, defaultValue, v => v);
        public static long Get(string key, long defaultValue) => Read(key, defaultValue, long.Parse);
        public static bool Get(string key, bool defaultValue) => Read(key, defaultValue, bool.Parse);
        public static void Set(string key, string value) => Write(key, value);
        public static void Set(string key, long value) => Write(key, value.ToString());
        public static void Set(string key, bool value) => Write(key, value.ToString());
        public static void Remove(string key) => Write(key, null);
        public static bool ContainsKey(string key) => Read(key, false, _ => true);
    }

    public static class Browser
    {
        /// <summary>Raised with each URL the app asks the browser to open; the device shows it.</summary>
        public static event Action<string> Opened;

        public static Task OpenAsync(string uri)
        {
            Opened?.Invoke(uri);
            return Task.CompletedTask;
        }

        public static Task OpenAsync(Uri uri) => OpenAsync(uri.AbsoluteUri);
    }

    public static class AppInfo
    {
        private static AssemblyName App => (Assembly.GetEntryAssembly() ?? typeof(AppInfo).Assembly).GetName();

        /// <summary>The installed app's version name; the device host sets it from the app's manifest.</summary>
        public static string VersionString { get; set; } = $"{App.Version.Major}.{App.Version.Minor}.{App.Version.Build}";

        public static string BuildString { get; set; } = App.Version.Revision.ToString();
    }

    public static class VersionTracking
    {
        public static string CurrentVersion => AppInfo.VersionString;
    }

    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }
}
