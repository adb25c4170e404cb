/*
 * Android NTP time manager whose uptime is SystemClock.ElapsedRealtime, milliseconds since boot
 * including deep sleep. Constructor arguments pass straight to the base class.
 */
using Android.OS;
using System.Reactive.Concurrency;
using Xamarin.Essentials.Interfaces;

namespace Quaranor.Core.Droid
{
    public class NtpDateTimeManager : BaseNtpDateTimeManager
    {
        protected override long SystemUptime => Android.OS.SystemClock.ElapsedRealtime();

        public NtpDateTimeManager(INtpClient ntpClient = null, IConnectivity connectivity = null, IScheduler scheduler = null) : base(ntpClient, connectivity, scheduler)
        {
        }
    }
}
