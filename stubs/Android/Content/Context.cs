// Stand-in for Android.Content (Context, Intent), Android.OS (Bundle, Build, Handler, SystemClock), Android.Net.Uri,
// Android.Content.PM and the system services the code looks up: the device's plain behaviour on the console host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Content
{
    /// <summary>
    /// Imitates Android's context, intents, bundles and some OS, network and package classes on a
    /// console host, where services, drawables and device details are fixed or blank rather than
    /// read from a device.
    /// </summary>
    public class Context : Java.Lang.Object
    {
        public const string AlarmService = "alarm";
        public const string NotificationService = "notification";
        public const string VibratorService = "vibrator";
        public const string LayoutInflaterService = "layout_inflater";
        public const string InputMethodService = "input_method";

        /// <summary>Where the device keeps the app's data (preferences, caches, contacts): ZENREVIK_DATA_DIR, else ./data.</summary>
        public static string DataDirectory
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("ZENREVIK_DATA_DIR");
                dir = string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "data") : dir;
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public virtual Context ApplicationContext => Android.App.Application.Context;

        public Resources Resources => Resources.Device;

        /// <summary>The console draws nothing, so every drawable is a blank placeholder.</summary>
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => new Android.Graphics.Drawables.Drawable();

        public AssetManager Assets => AssetManager.Device;

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public PackageManager PackageManager { get; } = new PackageManager();

        public virtual Java.Lang.Object GetSystemService(string name) => name switch
        {
            LayoutInflaterService => LayoutInflater.From(this),
            InputMethodService => new InputMethodManager(),
            AlarmService => new Android.App.AlarmManager(),
            NotificationService => new Android.App.NotificationManager(),
            VibratorService => new Vibrator(),
            _ => null
        };

        /// <summary>An intent naming an activity opens it on the device; any other (browser, mail, dialer) is printed on the screen.</summary>
        public virtual void StartActivity(Intent intent) => Android.Host.Device.Current.StartActivity(intent);

        /// <summary>
        /// The defStyleAttr and defStyleRes arguments are ignored, so no default style or theme
        /// values reach the TypedArray as they would on Android.
        /// </summary>
        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => new TypedArray(set as AttributeSet, attrs);
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
        ClearTask = 0x8000,
    }

    public interface IParcelable { }

    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(Context packageContext, Type type) { Component = type; }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; private set; }
        public string Type { get; private set; }
        public ActivityFlags Flags { get; private set; }
        /// <summary>The activity class this intent names, if any.</summary>
        public Type Component { get; }
        public Bundle Extras { get; } = new Bundle();

        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

        public Intent PutExtra(string name, bool value) { Extras.Put(name, value); return this; }
        public Intent PutExtra(string name, long value) { Extras.Put(name, value); return this; }
        public Intent PutExtra(string name, string value) { Extras.Put(name, value); return this; }
        public Intent PutExtra(string name, string[] value) { Extras.Put(name, value); return this; }
        public Intent PutExtra(string name, IParcelable value) { Extras.Put(name, value); return this; }

        public bool GetBooleanExtra(string name, bool defaultValue) => Extras.Get(name, defaultValue);
        public long GetLongExtra(string name, long defaultValue) => Extras.Get(name, defaultValue);
        public string GetStringExtra(string name) => Extras.Get<string>(name, null);
        public Java.Lang.Object GetParcelableExtra(string name) => Extras.Get<Java.Lang.Object>(name, null);

        /// <summary>How the device prints an intent it hands to another app: action, data, type and extras.</summary>
        public override string ToString() => string.Join(" ", new[] { Action, Data?.ToString(), Type }.Where(s => s != null)
            .Concat(Extras.Values.Select(e => $"{e.Key}={(e.Value is string[] a ? string.Join(",", a) : e.Value)}")));
    }

    public interface IDialogInterface
    {
        void Cancel();
        void Dismiss();
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object, Android.Content.IParcelable
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public Bundle() { }
        public Bundle(int capacity) { }

        internal void Put(string key, object value) => Values[key] = value;
        internal T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public void PutString(string key, string value) => Put(key, value);
        public void PutBoolean(string key, bool value) => Put(key, value);
        public string GetString(string key) => Get<string>(key, null);
        public bool GetBoolean(string key) => Get(key, false);
    }

    public enum BuildVersionCodes { Lollipop = 21, M = 23, N = 24, O = 26, P = 28, Q = 29 }

    /// <summary>What the console device reports about itself; it is a simulated phone.</summary>
    public static class Build
    {
        public static readonly string Fingerprint = "generic/console/console:10/stand-in/1:user/release-keys";
        public static readonly string Manufacturer = "Stand-in";
        public static readonly string Model = "Console";

        public static class VERSION
        {
            /// <summary>
            /// Always Q here, whereas a real device reports its own API level.
            /// </summary>
            public static readonly BuildVersionCodes SdkInt = BuildVersionCodes.Q;
        }
    }

    public static class SystemClock
    {
        /// <summary>Milliseconds since the machine booted, counting sleep.</summary>
        public static long ElapsedRealtime() => Environment.TickCount64;
    }

    public interface IBinder { }

    public class Vibrator : Java.Lang.Object { }

    /// <summary>Posts work to the device's main looper.</summary>
    public class Handler : Java.Lang.Object
    {
        private readonly Looper _looper;

        public Handler() : this(Looper.MainLooper) { }
        public Handler(Looper looper) { _looper = looper; }

        /// <summary>
        /// Always returns true, where Android's Handler.Post returns false when the looper is
        /// exiting.
        /// </summary>
        public bool Post(Action action) { _looper.Post(action); return true; }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string _value;
        private Uri(string value) { _value = value; }

        public static Uri Parse(string uriString) => new Uri(uriString);
        public Builder BuildUpon() => new Builder(_value);
        public override string ToString() => _value;

        public class Builder : Java.Lang.Object
        {
            private string _value;
            internal Builder(string value) { _value = value; }
            public Builder AppendPath(string newSegment) { _value = _value.TrimEnd('/') + "/" + System.Uri.EscapeDataString(newSegment); return this; }
            public Uri Build() => new Uri(_value);
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

    [Flags]
    public enum PackageInfoFlags { MatchDefaultOnly = 0x10000 }

    public class ResolveInfo : Java.Lang.Object { }

    public class PackageManager : Java.Lang.Object
    {
        /// <summary>One handler for every intent: the activity it names, or else the device itself, which prints it.</summary>
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags) => new List<ResolveInfo> { new ResolveInfo() };
    }
}

namespace Android.App
{
    public class AlarmManager : Java.Lang.Object { }

    public class NotificationManager : Java.Lang.Object { }
}

namespace Android.Accounts
{
    public class AccountManager : Java.Lang.Object
    {
        public static AccountManager Get(Android.Content.Context context) => new AccountManager();
    }
}

namespace Android.Text.Format
{
    public static class DateFormat
    {
        /// <summary>The device follows its locale's clock convention.</summary>
        public static bool Is24HourFormat(Android.Content.Context context)
            => !new System.Globalization.CultureInfo(Java.Util.Locale.Default.Language).DateTimeFormat.ShortTimePattern.Contains('t');
    }
}
