/*
 * Declares the navigation events the app can report to analytics, one method per destination.
 */
namespace ZenreVik.Core.Analytics
{
    public interface IRalvoviaTracker
    {
        void TrackNavigatedAbccReport();
        void TrackNavigatedContests();
        void TrackNavigatedFpvReport();
        void TrackNavigatedSettings();
        void TrackNavigatedVolumeReport();
    }
}
