/*
 * Reads once, at construction, whether the device uses 24-hour time, using the given context or
 * else the application from the injector.
 */
using Android.Content;
using Android.Runtime;
using Android.Text.Format;

namespace Quaranor.Core.Droid
{
    public class SystemClock : ISystemClock
    {
        public bool Is24HourFormat { get; private set; }

        public SystemClock(Context context = null)
        {
            this.Is24HourFormat = DateFormat.Is24HourFormat(context ?? InjectorHelper.Get<Android.App.Application>());
        }
    }
}
