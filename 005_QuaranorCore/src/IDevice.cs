/*
 * Describes the current device: id, platform, screen size, resolution, simulator flag, small and
 * large icon sizes, model name and OS version.
 */
namespace Quaranor.Core
{
    public interface IDevice
    {
        string Id { get; }

        DevicePlatform Platform { get; }

        DeviceScreenSize ScreenSize { get; }

        DeviceResolution Resolution { get; }

        bool IsSimulator { get; }

        float SmallIconSize { get; }

        float LargeIconSize { get; }

        string ModelName { get; }

        string OsVersion { get; }
    }
}
