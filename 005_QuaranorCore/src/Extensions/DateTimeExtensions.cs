using System;
using System.Globalization;

namespace Quaranor.Core.Extensions.DateTimeExtensions
{
    public static class DateTimeExtension
    {
        /// <summary>The culture's short date, with the year (e.g. 12/14/2026).</summary>
        public static string ToFriendlyFullShortDateString(this DateTimeOffset date)
        {
            return date.ToString("d", CultureInfo.CurrentCulture);
        }

        /// <summary>The culture's month and day, without the year (e.g. December 14).</summary>
        public static string ToFriendlyShortDateString(this DateTime date)
        {
            return date.ToString(CultureInfo.CurrentCulture.DateTimeFormat.MonthDayPattern, CultureInfo.CurrentCulture);
        }
    }
}
