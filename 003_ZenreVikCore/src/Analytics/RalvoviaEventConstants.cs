/*
 * Holds the event names that RalvoviaTracker sends as metrics.
 */
namespace ZenreVik.Core.Analytics
{
    public static class RalvoviaEventConstants
    {
        /// <summary>
        /// nameof makes each value equal to its own constant's name, so renaming a constant also
        /// changes the event string that gets reported.
        /// </summary>
        public const string NavigatedAbccReport = nameof(NavigatedAbccReport);
        public const string NavigatedContests = nameof(NavigatedContests);
        public const string NavigatedFpvReport = nameof(NavigatedFpvReport);
        public const string NavigatedSettings = nameof(NavigatedSettings);
        public const string NavigatedVolumeReport = nameof(NavigatedVolumeReport);
    }
}
