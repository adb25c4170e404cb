/*
 * Reports the app's version info as one AppVersion whose minimum supported and current versions
 * both equal the installed version from Xamarin.Essentials.
 */
using System;
using System.Reactive.Linq;
using Quaranor.Core.Models;
using Xamarin.Essentials;

namespace Quaranor.Core.Services
{
    public class MemoryAppVersionService : IAppVersionService
    {
        public IObservable<AppVersion> GetVersion()
        {
            // The value is built when GetVersion is called, then emitted once before the sequence
            // completes.
            return Observable.Return(new AppVersion
            {
                MinimumSupportedVersion = VersionTracking.CurrentVersion,
                CurrentVersion = VersionTracking.CurrentVersion
            });
        }
    }
}
