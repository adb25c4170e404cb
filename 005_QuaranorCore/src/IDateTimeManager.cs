using System;

namespace Quaranor.Core
{
    /// <summary>
    /// Read time through Now rather than the system clock so an override takes effect.
    /// </summary>
    public interface IDateTimeManager
    {
        /// <summary>
        /// This function allows us to override the time for analytics purposes
        /// </summary>
        DateTimeOffset Now { get; }
    }
}
