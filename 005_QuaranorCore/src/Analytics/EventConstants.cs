/*
 * Holds fixed string names for analytics events: contact import, login, logout, screen view and
 * sync.
 */
namespace Quaranor.Core.Analytics
{
    public static class EventConstants
    {
        public const string ContactImport = "ContactImport";
        public const string Login = "Login";
        public const string Logout = "Logout";
        public const string ScreenView = "ScreenView";
        public const string Sync = "Sync";
    }
}
