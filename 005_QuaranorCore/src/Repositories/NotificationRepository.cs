/*
 * Serves notification lists per user locale from the user's secure blob cache and keeps that cache
 * in step with the notification service. GetNotifications hands a locale-based key and a fetch
 * function to Akavache's GetAndFetchLatest. The fetch function reads the cached list, asks the
 * service only for items newer than the latest cached time, and merges them in.
 * MarkNotificationsAsRead sends read flags to the service, then writes the returned items over
 * their cached copies under the same key.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Globalization;
using System.Linq;
using System.Reactive.Linq;
using Akavache;
using Splat;
using Quaranor.Core.Api.Notifications;
using Quaranor.Core.Extensions.IObservableExtensions;
using Quaranor.Core.Identity;
using Quaranor.Core.Models.Notifications;
using Quaranor.Core.Services;

namespace Quaranor.Core.Repositories
{
    public class NotificationRepository : INotificationRepository, IEnableLogger
    {
        /// <summary>
        /// The locale is appended to this prefix, so each locale keeps its own cached list.
        /// </summary>
        private const string NotificationsCacheKeyPrefix = "Quaranor.Core.Notifications.";

        private readonly ISessionManager _sessionManager;
        private readonly INotificationService _notificationService;

        public NotificationRepository(
            ISessionManager sessionManager = null,
            INotificationService notificationService = null)
        {
            // A null argument is resolved through InjectorHelper, so callers may pass substitutes
            // or nothing.
            _sessionManager = sessionManager ?? InjectorHelper.Get<ISessionManager>();
            _notificationService = notificationService ?? InjectorHelper.Get<INotificationService>();
        }

        /// <summary>
        /// May emit the cached list first and then the merged fresh one. A fetch happens when the
        /// cached entry is over an hour old or bypassCache is true.
        /// </summary>
        public IObservable<IList<Notification>> GetNotifications(bool bypassCache = false)
        {
            return _sessionManager.GetUser().Select(user => user?.Locale ?? "en_US")
                .SelectMany(locale => _sessionManager.GetUserCache()
                    .Select(cache => (locale, cache)))
                .SelectMany(args =>
                    args.cache.GetAndFetchLatest(GetCacheKey(args.locale), () => GetNotificationsFromService(args),
                        createdAt => ShouldFetchData(createdAt, bypassCache)));
        }

        /// <summary>
        /// Builds the fresh list for GetAndFetchLatest, which stores it under the same key.
        /// Example: cached Ids 1, 2, 3 and fetched Ids 2, 4 give 1, 3, 2, 4, because a refetched
        /// item is dropped from the cached part and appended with the new ones.
        /// </summary>
        private IObservable<IList<Notification>> GetNotificationsFromService(
            (string locale, ISecureBlobCache cache) input)
        {
            // A missing key yields an empty list, so the first fetch for a locale sends no start
            // date and asks for everything.
            return input.cache.GetObject<IList<Notification>>(GetCacheKey(input.locale))
                .Catch((KeyNotFoundException _) =>
                    Observable.Return(new List<Notification>(capacity: 0)))
                .Select(notifications => (input.locale, input.cache, notifications))
                .Select(args =>
                {
                    // Takes the latest NotificationTime among cached items, skipping blank ones.
                    // With none left, DefaultIfEmpty gives default(DateTimeOffset), which becomes
                    // null below. Cached items at T1 and T2, with T1 < T2, give T2.
                    var lastUpdated = args.notifications
                            .Select(n => n.NotificationTime)
                            .Where(x => !string.IsNullOrEmpty(x))
                            .Select(DateTimeOffset.Parse)
                            .DefaultIfEmpty()
                            .Max();

                    return (args.locale, args.notifications, lastUpdated: lastUpdated == default(DateTimeOffset) ? null : lastUpdated.ToString(/* ISO 8601 format */@"yyyy-MM-dd'T'HH:mm:ss.fffzzz", CultureInfo.InvariantCulture));
                })
                .SelectMany(args => _notificationService.GetNotifications(new NotificationQuery()
                {
                    StartDateAfter = args.lastUpdated,
                    Locale = args.locale,
                    Deleted = false
                })
                    // Only newer items come back, so they are merged into the cached ones.
                    .Select(fetched => (IList<Notification>)args.notifications
                        .Where(cached => fetched.All(x => x.Id != cached.Id))
                        .Concat(fetched)
                        .ToList()));
        }

        /// <summary>
        /// Emits the cached list for the user's locale after the returned items are written over
        /// it, or an empty list when nothing is cached for that locale.
        /// </summary>
        public IObservable<IList<Notification>> MarkNotificationsAsRead(params long[] notificationIds)
        {
            return _sessionManager.GetUser().Select(user => user?.Locale ?? "en_US")
                .SelectMany(locale =>
                {
                    var notificationList = notificationIds.Select(id => new NotificationUpdateBody()
                    {
                        Id = id,
                        Read = true
                    }).ToList();

                    var input = new NotificationUpdateInput()
                    {
                        Locale = locale,
                        Body = notificationList
                    };

                    // A failed service call is logged and turned into an empty list, so the chain
                    // goes on and rewrites the cache unchanged.
                    return _notificationService.MarkNotificationsAsRead(input)
                        .LoggedAnalyticsCatch(this, Observable.Return(new List<Notification>()))
                        .Select(notifications => (locale, notifications));
                })
                .SelectMany(args => _sessionManager.GetUserCache()
                    .Select(cache => (args.locale, args.notifications, cache)))
                .SelectMany(args => args.cache.GetObject<IList<Notification>>(GetCacheKey(args.locale))
                    .Catch((KeyNotFoundException _) => Observable.Return(new List<Notification>(capacity: 0)))
                    .Select(cachedNotifications => (args.locale, args.notifications, args.cache, cachedNotifications)))
                .SelectMany(args =>
                {
                    // With no cached list there is nothing to update, so no write is made.
                    if (args.cachedNotifications == null || !args.cachedNotifications.Any())
                    {
                        return Observable.Return(new List<Notification>());
                    }

                    // Each notification the service returns replaces the cached entry with the
                    // same Id in place, so list order is kept. One that is not cached is skipped.
                    foreach (var updatedNotification in args.notifications)
                    {
                        var existingNotification = args.cachedNotifications
                            .FirstOrDefault(x => x.Id == updatedNotification.Id);

                        var index = args.cachedNotifications.IndexOf(existingNotification);
                        if (index >= 0)
                            args.cachedNotifications[index] = updatedNotification;
                    }

                    // Stores the updated list under the locale key so later GetNotifications calls
                    // see the read flags. The value emitted is the list, not the insert result.
                    return args.cache.InsertObject(GetCacheKey(args.locale), args.cachedNotifications)
                        .LoggedAnalyticsCatch(this)
                        .Select(_ => args.cachedNotifications);
                });
        }

        private static string GetCacheKey(string locale)
        {
            return NotificationsCacheKeyPrefix + locale;
        }

        private static bool ShouldFetchData(DateTimeOffset cachedCreatedAt, bool bypassCache)
        {
            if (bypassCache)
            {
                return true;
            }

            // The UTC DateTime converts to a zero-offset DateTimeOffset for the comparison.
            // Example: created 10:00 UTC and now 11:30 UTC gives a cutoff of 10:30, so 10:00 <
            // 10:30 and data is fetched; an entry created at 10:45 would not be.
            var nowInUtc = DateTime.Now.ToUniversalTime();
            var anHourAgo = nowInUtc.Subtract(TimeSpan.FromHours(1));

            return cachedCreatedAt < anHourAgo;
        }
    }
}
