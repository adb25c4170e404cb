using System.Collections.Generic;

namespace Quaranor.Core.Analytics
{
    /// <summary>
    /// Parameter values are strings only, so booleans and numbers must be formatted first, as Share
    /// does with TRUE and FALSE. The timing pair may do nothing on some platforms.
    /// </summary>
    public interface IUXTracker
    {
        /// <summary>
        ///     Log an event a the time of its occurrence.
        /// </summary>
        /// <param name="name"> </param>
        /// <param name="parameters"> Parameters are flat key/value pairs like "color" => "blues", "size" => "6" </param>
        void LogEvent( string name, IDictionary<string, string> parameters = null );

        /// <summary>
        ///     Start tracking the duration of an event. Not supported on all platforms.
        /// </summary>
        /// <param name="name"> </param>
        /// <param name="parameters"> Parameters are flat key/value pairs like "color" => "blues", "size" => "6" </param>
        void StartTimeEvent( string name, IDictionary<string, string> parameters = null );

        /// <summary>
        ///     End tracking the duration of an event. Not supported on all platforms.
        /// </summary>
        /// <param name="name"> </param>
        /// <param name="parameters"> Parameters are flat key/value pairs like "color" => "blues", "size" => "6" </param>
        void StopTimeEvent( string name, IDictionary<string, string> parameters = null );
    }
}
