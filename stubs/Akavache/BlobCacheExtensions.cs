// Stand-in replacing the Akavache package (not served by NuGet here): object, fetch and login
// helpers over IBlobCache. Objects are stored as UTF-8 JSON written by Json.NET.
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;
using Newtonsoft.Json;

namespace Akavache
{
    public static class BlobCacheExtensions
    {
        public static IObservable<Unit> InsertObject<T>(this IBlobCache blobCache, string key, T value, DateTimeOffset? absoluteExpiration = null)
        {
            byte[] data;
            try
            {
                data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value, typeof(T), BlobCache.SerializerSettings));
            }
            catch (Exception ex)
            {
                return Observable.Throw<Unit>(ex);
            }
            return blobCache.Insert(key, data, absoluteExpiration);
        }

        /// <summary>Fails with KeyNotFoundException when the key is absent or expired.</summary>
        public static IObservable<T> GetObject<T>(this IBlobCache blobCache, string key)
        {
            return blobCache.Get(key)
                .Select(data => JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(data), BlobCache.SerializerSettings));
        }

        public static IObservable<Unit> InvalidateObject<T>(this IBlobCache blobCache, string key)
        {
            return blobCache.Invalidate(key);
        }

        /// <summary>
        /// Akavache's semantics: emits the cached value if there is one; then, when nothing is
        /// cached, no predicate is given, or the predicate returns true for the entry's creation
        /// time, calls fetchFunc, stores each fetched value and emits it. So it can emit twice.
        /// A fetch error is passed on (after removing the entry when shouldInvalidateOnError).
        /// A fetched value failing cacheValidationPredicate is not stored and default(T) is
        /// emitted instead.
        /// </summary>
        public static IObservable<T> GetAndFetchLatest<T>(
            this IBlobCache blobCache,
            string key,
            Func<IObservable<T>> fetchFunc,
            Func<DateTimeOffset, bool> fetchPredicate = null,
            DateTimeOffset? absoluteExpiration = null,
            bool shouldInvalidateOnError = false,
            Func<T, bool> cacheValidationPredicate = null)
        {
            var fetch = Observable.Defer(() => blobCache.GetCreatedAt(key))
                .Where(createdAt => fetchPredicate == null || createdAt == null || fetchPredicate(createdAt.Value))
                .SelectMany(_ => fetchFunc()
                    .Catch<T, Exception>(ex => (shouldInvalidateOnError ? blobCache.Invalidate(key) : Observable.Return(Unit.Default))
                        .SelectMany(__ => Observable.Throw<T>(ex))))
                .SelectMany(value => cacheValidationPredicate != null && !cacheValidationPredicate(value)
                    ? Observable.Return(default(T))
                    : blobCache.InsertObject(key, value, absoluteExpiration).Select(_ => value));

            var cached = Observable.Defer(() => blobCache.GetObject<T>(key))
                .Select(value => (value, found: true))
                .Catch<(T value, bool found), Exception>(_ => Observable.Return((default(T), false)))
                .Where(x => x.found)
                .Select(x => x.value);

            return cached.Concat(fetch).Multicast(new ReplaySubject<T>()).RefCount();
        }

        public static IObservable<Unit> SaveLogin(this ISecureBlobCache blobCache, string user, string password, string host = "default", DateTimeOffset? absoluteExpiration = null)
        {
            return blobCache.InsertObject("login:" + host, new Tuple<string, string>(user, password), absoluteExpiration);
        }

        /// <summary>Fails with KeyNotFoundException when no login is stored for the host.</summary>
        public static IObservable<LoginInfo> GetLoginAsync(this ISecureBlobCache blobCache, string host = "default")
        {
            return blobCache.GetObject<Tuple<string, string>>("login:" + host)
                .Select(x => new LoginInfo(x.Item1, x.Item2));
        }

        public static IObservable<Unit> EraseLogin(this ISecureBlobCache blobCache, string host = "default")
        {
            return blobCache.Invalidate("login:" + host);
        }
    }

    public class LoginInfo
    {
        public LoginInfo(string username, string password)
        {
            UserName = username;
            Password = password;
        }

        public string UserName { get; }

        public string Password { get; }
    }
}
