/*
 * Keeps the login session. The token and user are persisted in a system secure cache, and the user
 * id and a feedback timestamp are kept in preferences. In-memory fields cache whatever has been
 * read and are reset when the session is invalidated. Subjects announce the start and end of
 * session creation and invalidation. Session existence depends only on the stored user id.
 * GetUserCache waits for a session, then builds a per-user cache under a static lock and moves any
 * legacy data into it.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Akavache;
using Akavache.Sqlite3;
using Splat;
using Quaranor.Core.Analytics;
using Quaranor.Core.Cache;
using Quaranor.Core.Models;
using Xamarin.Essentials.Interfaces;

namespace Quaranor.Core.Identity
{
    public class SessionManager : ISessionManager
    {
        private const string FeedbackBannerTimeKey = "feedback_banner_view_time";

        private readonly Subject<Unit> _whenSessionCreationBegins = new Subject<Unit>();
        private readonly Subject<Session> _whenSessionCreationEnds = new Subject<Session>();
        private readonly Subject<Unit> _whenSessionInvalidationBegins = new Subject<Unit>();
        private readonly Subject<Unit> _whenSessionInvalidationEnds = new Subject<Unit>();
        /// <summary>
        /// Static, so it is shared by every instance. It serialises the creation of the user cache
        /// and the legacy migration.
        /// </summary>
        private static readonly AsyncLock s_lock = new AsyncLock();
        /// <summary>
        /// IsUserExpired treats a stored user as expired once its cache entry is older than three
        /// days.
        /// </summary>
        private static readonly TimeSpan s_userExpirationDuration = TimeSpan.FromDays(3);

        private readonly ICacheFactory _cacheFactory;
        private readonly ITracker _tracker;
        private readonly IPreferences _preferences;
        /// <summary>
        /// A null value in these fields means the data has not been loaded yet, so the next read
        /// goes back to storage.
        /// </summary>
        private string _currentAuthToken;
        private User _currentUser;
        private string _currentUserId;
        private ISecureBlobCache _userCache;
        private ISecureBlobCache _systemCache;
        private bool _isMigrated;
        /// <summary>
        /// Zero means the value has not been set in memory, and the getter then falls back to
        /// preferences.
        /// </summary>
        private long _feedbackBannerViewTime;

        public SessionManager(
            ICacheFactory cacheFactory = null,
            ITracker tracker = null,
            IPreferences preferences = null)
        {
            _cacheFactory = cacheFactory ?? InjectorHelper.Get<ICacheFactory>();
            _tracker = tracker ?? InjectorHelper.Get<ITracker>();
            _preferences = preferences ?? InjectorHelper.Get<IPreferences>();
        }

        public IObservable<Unit> WhenSessionCreationBegins => _whenSessionCreationBegins.AsObservable();
        public IObservable<Session> WhenSessionCreationEnds => _whenSessionCreationEnds.AsObservable();
        public IObservable<Unit> WhenSessionInvalidationBegins => _whenSessionInvalidationBegins.AsObservable();
        public IObservable<Unit> WhenSessionInvalidationEnds => _whenSessionInvalidationEnds.AsObservable();
        /// <summary>
        /// A null result is not cached, so every read retries preferences until a user id has been
        /// stored.
        /// </summary>
        public string UserId => _currentUserId ?? (_currentUserId = _preferences.Get("user.id", (string)null));
        public long FeedbackBannerViewTime => _feedbackBannerViewTime == 0
            ? _preferences.Get(FeedbackBannerTimeKey, (long)0)
            : _feedbackBannerViewTime;

        /// <summary>
        /// The begin event fires as soon as this is called, not when the result is subscribed to.
        /// On subscription, the login, token and user are saved in that order, and only then is
        /// in-memory state updated.
        /// </summary>
        public IObservable<Unit> SaveSession(Session session)
        {
            _whenSessionCreationBegins.OnNext(Unit.Default);

            return Observable.Return(GetSystemCache())
                .SelectMany(cache =>
                    cache.SaveLogin(session.Username, session.Password)
                        .SelectMany(_ => cache.InsertObject("authToken", session.Token))
                        .SelectMany(_ => SaveUser(session.User)))
                .Do(_ =>
                {
                    // The user cache is cleared so that the next GetUserCache opens the cache for
                    // the newly saved user id.
                    _userCache = null;
                    _currentAuthToken = session.Token;
                    _tracker.TrackLogin();
                    // This event also releases any WaitForSession callers that are waiting.
                    _whenSessionCreationEnds.OnNext(session);
                });
        }

        /// <summary>
        /// Returns a completed no-op when there is no user id. Otherwise, the begin event and the
        /// tracker reset happen immediately at call time, and the cache erasure runs on
        /// subscription.
        /// </summary>
        public IObservable<Unit> InvalidateSession()
        {
            if (!DoesSessionExist())
            {
                return Observable.Return(Unit.Default);
            }

            _whenSessionInvalidationBegins.OnNext(Unit.Default);
            _tracker.ClearUserProperties();
            _tracker.TrackLogout();

            // If no user cache has been opened, the chain starts from a single Unit instead.
            return (_userCache?.Invalidate("couchbaseSession") ?? Observable.Return<Unit>(Unit.Default))
                .Select(_ => GetSystemCache())
                .SelectMany(cache =>
                    GetSystemCache().EraseLogin()
                        .SelectMany(_ => cache.Invalidate("authToken"))
                        .SelectMany(_ => cache.Invalidate("user")))
                .Do(_ =>
                {
                    // Removing the stored user id makes DoesSessionExist return false afterwards.
                    _currentAuthToken = null;
                    _currentUser = null;
                    _currentUserId = null;
                    _userCache = null;
                    _feedbackBannerViewTime = 0;
                    _preferences.Remove("user.id");
                    _preferences.Remove(FeedbackBannerTimeKey);
                    _whenSessionInvalidationEnds.OnNext(Unit.Default);
                });
        }

        /// <summary>
        /// A missing key yields null. Any other read error invalidates the session and also yields
        /// null. The result is stored, but a null result means the next call reads the cache again.
        /// </summary>
        public IObservable<string> GetAuthToken()
        {
            if (_currentAuthToken != null)
            {
                return Observable.Return(_currentAuthToken);
            }

            return GetSystemCache().GetObject<string>("authToken")
                .Catch<string, KeyNotFoundException>(_ => Observable.Return((string)null))
                .Catch<string, Exception>(_ => InvalidateSession().Select(__ => (string)null))
                .Do(authToken => _currentAuthToken = authToken);
        }

        public IObservable<User> GetUser()
        {
            if (_currentUser != null)
            {
                return Observable.Return(_currentUser);
            }

            return GetSystemCache().GetObject<User>("user")
                .Catch<User, KeyNotFoundException>(_ => Observable.Return((User)null))
                .Catch<User, Exception>(_ => InvalidateSession().Select(__ => (User)null))
                .Do(user => _currentUser = user);
        }

        /// <summary>
        /// A null user is a no-op. After the insert, the user id is written to preferences, which
        /// is what makes DoesSessionExist true.
        /// </summary>
        public IObservable<Unit> SaveUser(User user)
        {
            if (user == null)
            {
                return Observable.Return(Unit.Default);
            }

            return GetSystemCache().InsertObject("user", user)
                .Do(_ =>
                {
                    _preferences.Set("user.id", user.Id);
                    _currentUser = user;
                    _currentUserId = user.Id;
                    _tracker.SetUserProperties(user);
                });
        }

        /// <summary>
        /// Example: a user created four days ago falls before the cutoff of now minus three days
        /// and counts as expired, while one created two days ago does not. A missing timestamp also
        /// counts as expired.
        /// </summary>
        public IObservable<bool> IsUserExpired()
        {
            return GetSystemCache().GetCreatedAt("user")
                .Select(createdAt =>
                {
                    if (!createdAt.HasValue)
                    {
                        return true;
                    }

                    var vtu = DateTime.Now;
                    // The local time is converted to UTC before the three days are subtracted.
                    vtu = vtu.ToUniversalTime();
                    var threshold = vtu.Subtract(s_userExpirationDuration);

                    return createdAt.Value < threshold;
                });
        }

        public IObservable<ISecureBlobCache> GetUserCache()
        {
            if (_userCache != null)
            {
                return Observable.Return(_userCache);
            }

            // The inner observable is cold, so its body runs only after WaitForSession emits.
            return WaitForSession()
                .SelectMany(Observable.Create<ISecureBlobCache>(async subj =>
                {
                    using (await s_lock.LockAsync())
                    {
                        // This is checked again under the lock because another caller may have
                        // created the cache while this one was waiting.
                        if (_userCache == null)
                        {
                            _userCache = _cacheFactory.GetUserCache(UserId);

                            if (!_isMigrated)
                            {
                                // Migration runs inside the lock, so no caller receives the cache
                                // before the legacy data has been moved. It runs at most once per
                                // instance.
                                await MigrateFromSingleCacheToMultiUserCache(_userCache, _cacheFactory);
                                _isMigrated = true;
                            }
                        }
                    }

                    subj.OnNext(_userCache);
                    subj.OnCompleted();
                }));
        }

        /// <summary>
        /// Only the user id is checked here, not whether a token exists.
        /// </summary>
        public bool DoesSessionExist()
        {
            return !string.IsNullOrEmpty(UserId);
        }

        public IObservable<Unit> WaitForSession()
        {
            if (DoesSessionExist())
            {
                return Observable.Return(Unit.Default);
            }

            // FirstAsync takes the next creation-end event and then completes.
            return WhenSessionCreationEnds
                .FirstAsync()
                .Select(_ => Unit.Default);
        }

        private ISecureBlobCache GetSystemCache()
        {
            // Created once and reused. Invalidation does not reset it.
            return _systemCache ?? (_systemCache = _cacheFactory.GetSystemCache());
        }

        private static async Task MigrateFromSingleCacheToMultiUserCache(ISecureBlobCache cache, ICacheFactory cacheFactory)
        {
            var legacyCache = cacheFactory.GetLegacyCache();
            var keys = await legacyCache.GetAllKeys();

            // Each key is inserted into the new cache before it is removed from the legacy cache.
            // If a step fails, the keys not yet moved stay in the legacy cache.
            foreach (var key in keys)
            {
                var data = await legacyCache.Get(key);
                await cache.Insert(key, data);
                await legacyCache.Invalidate(key);
            }
        }

        /// <summary>
        /// Updates both the in-memory value and preferences, so the getter returns the new value
        /// immediately and after a restart.
        /// </summary>
        public void SetFeedbackBannerTime(long timestamp)
        {
            _feedbackBannerViewTime = timestamp;
            _preferences.Set(FeedbackBannerTimeKey, timestamp);
        }
    }
}
