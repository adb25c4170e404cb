/*
 * Holds the default app name, default locale, and an ISO 8601 date format with milliseconds and
 * offset for notifications.
 */
namespace Quaranor.Core.Models.Notifications
{
    public static class NotificationConstants
    {
        public const string DefaultApp = "quaranor-app";

        public const string DefaultLocale = "en_US";

        public const string DateTimeFormat = "yyyy-MM-dd'T'HH:mm:ss.fffzzz";
    }
}
