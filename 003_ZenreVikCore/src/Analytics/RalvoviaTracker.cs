/*
 * Implements the navigation tracker by forwarding each call to one ITracker as a metric named by
 * the matching RalvoviaEventConstants value.
 */
using Quaranor.Core;
using Quaranor.Core.Analytics;

namespace ZenreVik.Core.Analytics
{
    public class RalvoviaTracker: IRalvoviaTracker
    {
        private readonly ITracker _tracker;

        /// <summary>
        /// When no tracker is passed, one is resolved from InjectorHelper here, once, and reused
        /// for every later call.
        /// </summary>
        public RalvoviaTracker(ITracker tracker = null)
        {
            _tracker = tracker ?? InjectorHelper.Get<ITracker>();
        }

        public void TrackNavigatedAbccReport() =>
            _tracker.TrackMetric(RalvoviaEventConstants.NavigatedAbccReport);

        public void TrackNavigatedContests() =>
            _tracker.TrackMetric(RalvoviaEventConstants.NavigatedContests);

        public void TrackNavigatedFpvReport() =>
            _tracker.TrackMetric(RalvoviaEventConstants.NavigatedFpvReport);

        public void TrackNavigatedSettings() =>
            _tracker.TrackMetric(RalvoviaEventConstants.NavigatedSettings);

        public void TrackNavigatedVolumeReport() =>
            _tracker.TrackMetric(RalvoviaEventConstants.NavigatedVolumeReport);
    }
}
