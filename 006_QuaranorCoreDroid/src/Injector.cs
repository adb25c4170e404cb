/*
 * Registers Android system services, core implementations and a device description with
 * InjectorHelper, using the running Application. Device details are computed once here and
 * captured in the registration.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Preferences;
using Android.Provider;
using System;
using Quaranor.Core.Contacts;
using Quaranor.Core.CoreExtensions;
using Quaranor.Core.Droid;
using Quaranor.Core.Droid.Contacts;
using Quaranor.Core.Droid.Utils;
using Quaranor.Localization;
using Xamarin.Essentials.Interfaces;

namespace Quaranor.Core.Droid
{
    public static class Injector
    {
        public static void Inject(Application application)
        {
            // System
            InjectorHelper.Register<Application>(() => application);
            // The app's default shared preferences, tied to the application context, not to any
            // activity.
            InjectorHelper.RegisterSingleton<ISharedPreferences>(() => PreferenceManager.GetDefaultSharedPreferences(application));
            InjectorHelper.RegisterSingleton<ContentResolver>(() => application.ContentResolver);
            InjectorHelper.RegisterSingleton<AlarmManager>(() => (AlarmManager)application.GetSystemService(Context.AlarmService));
            InjectorHelper.RegisterSingleton<Android.Accounts.AccountManager>(() => Android.Accounts.AccountManager.Get(application));
            InjectorHelper.RegisterSingleton<NotificationManager>(() => (NotificationManager)application.GetSystemService(Context.NotificationService));
            InjectorHelper.RegisterSingleton<Vibrator>(() => (Vibrator)application.GetSystemService(Context.VibratorService));

            // Core
            InjectorHelper.Register<MessageSubscriber>(() => new MessageSubscriber());
            InjectorHelper.Register<IConnectivity>(() => new ConnectivityImplementation());
            InjectorHelper.RegisterSingleton<INtpClient>(() => new SntpClient());
            InjectorHelper.RegisterSingleton<IDateTimeManager>(() => new NtpDateTimeManager());
            // DefaultConfig resolves the ContentResolver itself, which works because the resolver
            // is registered above.
            InjectorHelper.RegisterSingleton<Config>(() => new DefaultConfig());
            // This resolve depends on the ContentResolver registration above coming first.
            var deviceId = Settings.Secure.GetString(InjectorHelper.Get<ContentResolver>(), Settings.Secure.AndroidId);
            // A build fingerprint containing "generic" marks the device as an emulator.
            var emulator = Build.Fingerprint.Contains("generic");
            // Both values are converted from dp with the application context and passed to Device
            // as the minimum button width and height.
            var buttonMinimumWidth = application.ApplicationContext.DpToPx(24);
            var buttonMinimumHeight = application.ApplicationContext.DpToPx(48);
            // The device_screen_size string resource is parsed into a DeviceScreenSize value.
            var screenSize = application.Resources.GetString(Resource.String.device_screen_size).GetEnum<DeviceScreenSize>();
            // The model name is the manufacturer and model joined by a space. The OS text is the
            // API level number, for example "Android SDK 30" on API level 30.
            var device = new Device(deviceId, DevicePlatform.Android, screenSize, emulator, buttonMinimumWidth, buttonMinimumHeight, Build.Manufacturer + ' ' + Build.Model, "Android SDK " + ((int) Build.VERSION.SdkInt));
            // The factory returns the one instance built above.
            InjectorHelper.RegisterSingleton<IDevice>(() => device);
            InjectorHelper.Register<ISystemClock>(() => new SystemClock());
            InjectorHelper.Register<IAddressBook>(() => new DroidAddressBook());
            InjectorHelper.RegisterSingleton<ICultureConverter>(() => new CultureConverter());
        }
    }
}
