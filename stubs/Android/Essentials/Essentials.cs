// Stand-in for the Android side of Xamarin.Essentials: preferences in the device's data folder, the
// browser (an opened URL is kept for the device screen instead of leaving the app), app info, connectivity and
// the platform hooks; and for Plugin.Permissions, whose requests the device grants (the user allows).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static readonly object Gate = new object();

        private static string FilePath => Path.Combine(global::Android.Content.Context.DataDirectory, "preferences.json");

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

    public static class Platform
    {
        public static void Init(global::Android.App.Activity activity, global::Android.OS.Bundle bundle) => CurrentActivity = activity;

        public static global::Android.App.Activity CurrentActivity { get; private set; }

        /// <summary>Essentials asks the device for no permission itself, so no request waits for this result.</summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults) { }
    }
}

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Contacts }

    public enum PermissionStatus { Denied, Granted }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
    }
}

namespace Plugin.Permissions
{
    using Plugin.Permissions.Abstractions;

    /// <summary>The device's permission state: nothing is granted until asked for, and the user allows each request.</summary>
    public class PermissionsImplementation : IPermissions
    {
        private readonly HashSet<Permission> _granted = new HashSet<Permission>();

        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            lock (_granted)
                return Task.FromResult(_granted.Contains(permission) ? PermissionStatus.Granted : PermissionStatus.Denied);
        }

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            lock (_granted)
                _granted.UnionWith(permissions);
            return Task.FromResult(permissions.ToDictionary(p => p, _ => PermissionStatus.Granted));
        }

        /// <summary>Requests are answered at once, so no result arrives later.</summary>
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults) { }
    }
}
