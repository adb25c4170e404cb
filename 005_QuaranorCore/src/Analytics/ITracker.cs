/*
 * Declares the crash and analytics tracking contract: HTTP request results, counters, breadcrumbs,
 * login and logout, exceptions with a severity level, named timers, and user properties taken from
 * a User.
 */
using System;
using System.Collections.Generic;
using AlviRel.Agent;
using Quaranor.Core.Models;

namespace Quaranor.Core.Analytics
{
    /// <summary>
    /// The contract uses AlviRel types such as BreadcrumbVisibility, so every implementation
    /// depends on that agent.
    /// </summary>
    public interface ITracker
    {
        /// <summary>
        /// Maps each header name to its list of values.
        /// </summary>
        IDictionary<string, IList<string>> ServerCorrelationHeaders { get; }

        void TrackHttpRequest(string uri, int statusCode, string statusLine, IEnumerable<KeyValuePair<string, IEnumerable<string>>> headers, Exception exception = null);

        /// <summary>
        /// Same as the string overload but takes a parsed Uri; exception defaults to null for
        /// requests that have none.
        /// </summary>
        void TrackHttpRequest(Uri uri, int statusCode, string statusLine, IEnumerable<KeyValuePair<string, IEnumerable<string>>> headers, Exception exception = null);

        void TrackMetric(string name, long value = 1);

        void TrackBreadcrumb(string name, BreadcrumbVisibility breadcrumbVisibility = BreadcrumbVisibility.CrashesAndSessions);

        void TrackLogin();

        void TrackLogout();

        void TrackException(Exception exception, ErrorSeverityLevel errorSeverityLevel = ErrorSeverityLevel.INFO);

        /// <summary>
        /// Pairs with StopTimer through the same name string.
        /// </summary>
        void StartTimer(string name);

        void StopTimer(string name);

        IDisposable TrackTiming(string name);

        void SetUserProperties(User user);

        void ClearUserProperties();
    }
}
