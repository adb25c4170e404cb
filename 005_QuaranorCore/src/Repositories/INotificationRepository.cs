/*
 * Gets notifications, optionally bypassing the cache, and marks any number of them read by id.
 */
using System;
using System.Collections.Generic;
using Quaranor.Core.Models.Notifications;

namespace Quaranor.Core.Repositories
{
    public interface INotificationRepository
    {
        IObservable<IList<Notification>> GetNotifications( bool bypassCache = false );

        IObservable<IList<Notification>> MarkNotificationsAsRead( params long[] notificationIds );
    }
}
