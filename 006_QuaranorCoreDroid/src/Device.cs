namespace Quaranor.Core.Droid
{
    /// <summary>
    /// The device profile, built once at start from the platform's values.
    /// </summary>
    public class Device : IDevice
    {
        public Device(string id, DevicePlatform platform, DeviceScreenSize screenSize, bool isSimulator, float smallIconSize, float largeIconSize, string modelName, string osVersion)
        {
            Id = id;
            Platform = platform;
            ScreenSize = screenSize;
            IsSimulator = isSimulator;
            SmallIconSize = smallIconSize;
            LargeIconSize = largeIconSize;
            ModelName = modelName;
            OsVersion = osVersion;
        }

        public string Id { get; }
        public DevicePlatform Platform { get; }
        public DeviceScreenSize ScreenSize { get; }

        /// <summary>
        /// x720 is the only resolution there is.
        /// </summary>
        public DeviceResolution Resolution => DeviceResolution.x720;

        public bool IsSimulator { get; }
        public float SmallIconSize { get; }
        public float LargeIconSize { get; }
        public string ModelName { get; }
        public string OsVersion { get; }
    }
}
