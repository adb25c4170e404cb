using System;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;

namespace Quaranor.Core.Droid
{
    /// <summary>
    /// Network time: the time server's answer carried forward on the monotonic SystemUptime clock,
    /// so changes to the device clock do not affect it. Until a sync has succeeded, or without
    /// internet, Now is the device clock, and each read starts a new sync unless one is under way.
    /// </summary>
    public abstract class BaseNtpDateTimeManager : IDateTimeManager
    {
        private readonly object _gate = new object();
        private readonly INtpClient _ntpClient;
        private readonly IConnectivity _connectivity;
        private readonly IScheduler _scheduler;
        private DateTimeOffset? _networkTime;
        private long _uptimeAtSync;
        private bool _syncing;

        protected BaseNtpDateTimeManager(INtpClient ntpClient, IConnectivity connectivity, IScheduler scheduler)
        {
            _ntpClient = ntpClient ?? InjectorHelper.Get<INtpClient>();
            _connectivity = connectivity ?? InjectorHelper.Get<IConnectivity>();
            _scheduler = scheduler ?? TaskPoolScheduler.Default;
            Sync();
        }

        /// <summary>
        /// Milliseconds on a clock that only moves forward.
        /// </summary>
        protected abstract long SystemUptime { get; }

        public DateTimeOffset Now
        {
            get
            {
                lock (_gate)
                {
                    if (_networkTime is DateTimeOffset synced)
                        return synced.AddMilliseconds(SystemUptime - _uptimeAtSync).ToLocalTime();
                }
                Sync();
                return DateTimeOffset.Now;
            }
        }

        private void Sync()
        {
            lock (_gate)
            {
                if (_syncing || _connectivity.NetworkAccess != NetworkAccess.Internet) return;
                _syncing = true;
            }
            // A failed request leaves the device clock in use.
            _scheduler.Schedule(() => _ntpClient.GetNetworkTimeAsync().ContinueWith(answer =>
            {
                lock (_gate)
                {
                    if (answer.Status == TaskStatus.RanToCompletion)
                    {
                        _networkTime = answer.Result;
                        _uptimeAtSync = SystemUptime;
                    }
                    _syncing = false;
                }
            }));
        }
    }
}
