/*
 * Reports whether the device clock uses the 24-hour format.
 */
namespace Quaranor.Core
{
    public interface ISystemClock
    {
        bool Is24HourFormat { get; }
    }
}
