/*
 * Refit calls that read notification messages and mark them read; both use the same path, as a GET
 * and a PUT.
 */
using System;
using System.Collections.Generic;
using Refit;
using Quaranor.Core.Api.Notifications;
using Quaranor.Core.Models.Notifications;

namespace Quaranor.Core.Api
{
    public interface INotificationApi
    {
        /// <summary>
        /// CollectionFormat.Multi sends each item of a collection property as its own repeated
        /// query key.
        /// </summary>
        [Get( "/notification/message" )]
        IObservable<IList<Notification>> GetNotifications( [Query( CollectionFormat.Multi )] NotificationQuery query );

        [Put( "/notification/message" )]
        IObservable<IList<Notification>> MarkNotificationsAsRead( [AliasAs( "app" )] string app, [AliasAs( "locale" )] string locale, [Body] IList<NotificationUpdateBody> body );
    }
}
