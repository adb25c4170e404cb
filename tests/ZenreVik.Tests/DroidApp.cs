/*
 * Supplies a minimal Android app for device-host tests, built on the core's base application and
 * activities. Launch starts the core with TestApp.Start and registers a version service that
 * reports the installed version as both current and minimum. It then launches this assembly on a
 * new Device, where DroidApp joins the injector on create. DroidScreen is the launcher and records
 * dialog confirmations from the hub; the other screens are targets for login and upgrade intents.
 * DroidTimeServer answers time requests over UDP on loopback with a shifted clock.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Device = Android.Host.Device;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.CoordinatorLayout.Widget;
using Quaranor.Core;
using Quaranor.Core.Droid;
using Quaranor.Core.Droid.Activities;
using Quaranor.Core.Droid.Fragments;
using Quaranor.Core.Models;
using Quaranor.Core.Services;
using Resource = Quaranor.Core.Droid.Resource;

namespace ZenreVik.Tests
{
    /// <summary>
    /// A small app on 006's bases for the device host: its application joins 006's injector and
    /// its launcher screen shows the loading bar, a
    /// coordinator for snackbars and the hub messages it receives.
    /// </summary>
    [Application]
    public class DroidApp : BaseApplication
    {
        /// <summary>
        /// Xamarin.Android creates Application subclasses through this handle constructor.
        /// </summary>
        public DroidApp(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        /// <summary>Joins the core over a fresh data folder, with the installed app version as the minimum, and starts the app on a new device.</summary>
        public static Device Launch()
        {
            TestApp.Start();
            InjectorHelper.Register<IAppVersionService>(() => new Versions(Xamarin.Essentials.AppInfo.VersionString));
            var device = new Device();
            device.Launch(typeof(DroidApp).Assembly);
            return device;
        }

        public override void OnCreate()
        {
            base.OnCreate();
            // Injection follows base.OnCreate, so the base application has finished its own setup
            // first.
            Quaranor.Core.Droid.Injector.Inject(this);
        }

        private class Versions : IAppVersionService
        {
            private readonly string _minimum;
            public Versions(string minimum) { _minimum = minimum; }
            public IObservable<AppVersion> GetVersion() => Observable.Return(new AppVersion { MinimumSupportedVersion = _minimum, CurrentVersion = _minimum });
        }
    }

    [Activity(MainLauncher = true)]
    public class DroidScreen : BaseActivity, ICoordinatable
    {
        /// <summary>
        /// Filled by the hub subscription made in OnCreate, in publish order, on whichever thread
        /// publishes.
        /// </summary>
        public readonly List<MessageDialogFragment.PositiveClickedMessage> Received = new List<MessageDialogFragment.PositiveClickedMessage>();

        public CoordinatorLayout CoordinatorLayout { get; private set; }

        public override int GetLayoutResource() => Resource.Layout.horizontal_progress_bar;

        protected override Func<Context, bool, Intent> AppUpgradeIntentCreator => (context, forced) => new Intent(context, typeof(DroidUpgradeScreen));

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The coordinator is added over the content view so snackbars have a parent, and
            // ICoordinatable hands it out.
            FindViewById<ViewGroup>(Android.Resource.Id.Content).AddView(CoordinatorLayout = new CoordinatorLayout(this));
            Messenger.Subscribe<MessageDialogFragment.PositiveClickedMessage>(Received.Add);
        }
    }

    public class DroidUpgradeScreen : BaseActivity
    {
        public override int GetLayoutResource() => Resource.Layout.horizontal_progress_bar;
        protected override bool ShouldCheckForUpdates => false;
        /// <summary>
        /// This screen neither runs the update check nor has an upgrade intent, so it cannot open
        /// another upgrade screen from itself.
        /// </summary>
        protected override Func<Context, bool, Intent> AppUpgradeIntentCreator => null;
    }

    public class DroidLoginScreen : DroidUpgradeScreen { }

    public class DroidSessionScreen : Quaranor.Core.Droid.Activities.AuthenticatedBaseActivity
    {
        public override int GetLayoutResource() => Resource.Layout.horizontal_progress_bar;
        protected override Intent LoginIntent => new Intent(this, typeof(DroidLoginScreen));
        protected override Func<Context, bool, Intent> AppUpgradeIntentCreator => (context, forced) => new Intent(context, typeof(DroidUpgradeScreen));
    }

    /// <summary>A time server on loopback whose clock runs the given offset ahead of this machine's.</summary>
    public sealed class DroidTimeServer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free loopback port, which Host reads back.
        /// </summary>
        private readonly UdpClient _socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));

        public DroidTimeServer(TimeSpan offset)
        {
            // Answers one request per loop with a fresh packet. The loop ends only when Dispose
            // closes the socket and ReceiveAsync throws.
            Task.Run(async () =>
            {
                while (true)
                {
                    var request = await _socket.ReceiveAsync();
                    var reply = new byte[48];
                    reply[0] = 0x24; // version 4, mode 4 (server)
                    // Seconds since the NTP era start, on the shifted clock.
                    var seconds = (DateTime.UtcNow + offset - new DateTime(1900, 1, 1)).TotalSeconds;
                    // NTP 32.32 fixed point: whole seconds go in the high 32 bits and the fraction
                    // times 2^32 in the low ones, so half a second gives 0x80000000.
                    var stamp = (ulong)seconds << 32 | (ulong)((seconds % 1) * 4294967296.0);
                    // Writes the stamp big-endian, lowest byte at index 7, into both the receive
                    // timestamp (bytes 32 to 39) and the transmit timestamp (bytes 40 to 47).
                    for (var i = 7; i >= 0; i--, stamp >>= 8) reply[32 + i] = reply[40 + i] = (byte)stamp;
                    await _socket.SendAsync(reply, reply.Length, request.RemoteEndPoint);
                }
            });
        }

        /// <summary>
        /// Same host:port form as the QUARANOR_NTP_HOST value that AppDevice sets.
        /// </summary>
        public string Host => "127.0.0.1:" + ((IPEndPoint)_socket.Client.LocalEndPoint).Port;

        public void Dispose() => _socket.Dispose();
    }
}
