/*
 * Service layer over notifications: a NotificationQuery reads them and a NotificationUpdateInput
 * marks them read. Each call returns the resulting list.
 */
using System;
using System.Collections.Generic;
using Quaranor.Core.Api.Notifications;
using Quaranor.Core.Models.Notifications;

namespace Quaranor.Core.Services
{
    public interface INotificationService
    {
        IObservable<IList<Notification>> GetNotifications( NotificationQuery query );

        IObservable<IList<Notification>> MarkNotificationsAsRead( NotificationUpdateInput input );
    }
}
