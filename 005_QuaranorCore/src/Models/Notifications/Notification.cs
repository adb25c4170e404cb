namespace Quaranor.Core.Models.Notifications
{
    /// <summary>
    /// A message for the user; NotificationTime is in NotificationConstants.DateTimeFormat.
    /// </summary>
    public class Notification
    {
        public long Id { get; set; }

        public string NotificationTime { get; set; }
    }
}
