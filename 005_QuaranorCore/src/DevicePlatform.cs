/*
 * Names the device platforms the code distinguishes: Android and iOS.
 */
namespace Quaranor.Core
{
    public enum DevicePlatform
    {
        Android,
        iOS
    }
}
