using System.Collections.Generic;
using System.IO;
using Akavache;
using Akavache.Sqlite3;

namespace Quaranor.Core.Cache
{
    /// <summary>
    /// Opens the app's caches in the device's data folder: one system cache, one per user, and
    /// the legacy single cache under its own name. Each is opened once and then reused.
    /// </summary>
    public class CacheFactory : ICacheFactory
    {
        private readonly string _applicationName;
        private readonly string _legacyCacheName;
        private readonly Dictionary<string, ISecureBlobCache> _userCaches = new Dictionary<string, ISecureBlobCache>();
        private ISecureBlobCache _systemCache;
        private IBlobCache _legacyCache;

        public CacheFactory(string applicationName, string legacyCacheName)
        {
            _applicationName = applicationName;
            _legacyCacheName = legacyCacheName;
        }

        public ISecureBlobCache GetSystemCache()
        {
            lock (_userCaches)
                return _systemCache ??= new SQLiteEncryptedBlobCache(PathOf($"{_applicationName}.system.db"));
        }

        public ISecureBlobCache GetUserCache(string userId)
        {
            lock (_userCaches)
            {
                if (!_userCaches.TryGetValue(userId, out var cache))
                    _userCaches[userId] = cache = new SQLiteEncryptedBlobCache(PathOf($"{_applicationName}.user.{userId}.db"));
                return cache;
            }
        }

        public IBlobCache GetLegacyCache()
        {
            lock (_userCaches)
                return _legacyCache ??= new SQLitePersistentBlobCache(PathOf($"{_legacyCacheName}.db"));
        }

        private static string PathOf(string fileName) => Path.Combine(BlobCache.DataDirectory, fileName);
    }
}
