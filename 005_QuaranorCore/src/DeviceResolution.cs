/*
 * Names device screen resolutions; x720 is the only member.
 */
namespace Quaranor.Core
{
    public enum DeviceResolution
    {
        x720,
    }
}
