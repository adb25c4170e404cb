// Stand-in replacing the Akavache package (not served by NuGet here): the cache interfaces and
// the static BlobCache entry point.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive;
using System.Reactive.Concurrency;
using Akavache.Sqlite3;
using Newtonsoft.Json;

namespace Akavache
{
    /// <summary>
    /// A persistent key/value store of byte arrays. Every operation runs when it is called (not on
    /// subscription), in call order, and its result is delivered on <see cref="Scheduler"/>.
    /// </summary>
    public interface IBlobCache : IDisposable
    {
        IObservable<Unit> Insert(string key, byte[] data, DateTimeOffset? absoluteExpiration = null);

        /// <summary>Fails with KeyNotFoundException when the key is absent or expired.</summary>
        IObservable<byte[]> Get(string key);

        /// <summary>Keys of all entries that have not expired.</summary>
        IObservable<IEnumerable<string>> GetAllKeys();

        /// <summary>When the entry was written (UTC), or null when it is absent or expired.</summary>
        IObservable<DateTimeOffset?> GetCreatedAt(string key);

        IObservable<Unit> Flush();

        /// <summary>Removes the entry; succeeds also when it is absent.</summary>
        IObservable<Unit> Invalidate(string key);

        IObservable<Unit> InvalidateAll();

        /// <summary>Deletes expired entries and compacts the database file.</summary>
        IObservable<Unit> Vacuum();

        IScheduler Scheduler { get; }
    }

    /// <summary>A cache meant for secrets. In this stand-in it is stored like any other.</summary>
    public interface ISecureBlobCache : IBlobCache
    {
    }

    public static class BlobCache
    {
        private static readonly object s_gate = new object();
        private static string s_dataDirectory;
        private static IBlobCache s_localMachine;
        private static IBlobCache s_userAccount;
        private static ISecureBlobCache s_secure;

        public static string ApplicationName { get; set; }

        /// <summary>
        /// Folder holding the default cache files. Defaults to the ZENREVIK_DATA_DIR environment
        /// variable, else "data" under the application's base directory. Created when read.
        /// </summary>
        public static string DataDirectory
        {
            get
            {
                var dir = s_dataDirectory;
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Environment.GetEnvironmentVariable("ZENREVIK_DATA_DIR");
                }
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(AppContext.BaseDirectory, "data");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
            set { s_dataDirectory = value; }
        }

        /// <summary>Settings used by InsertObject/GetObject; null means Json.NET defaults.</summary>
        public static JsonSerializerSettings SerializerSettings { get; set; }

        public static IBlobCache LocalMachine
        {
            get { lock (s_gate) { return s_localMachine ??= new SQLitePersistentBlobCache(Path.Combine(DataDirectory, "blobs.db")); } }
            set { lock (s_gate) { s_localMachine = value; } }
        }

        public static IBlobCache UserAccount
        {
            get { lock (s_gate) { return s_userAccount ??= new SQLitePersistentBlobCache(Path.Combine(DataDirectory, "userblobs.db")); } }
            set { lock (s_gate) { s_userAccount = value; } }
        }

        public static ISecureBlobCache Secure
        {
            get { lock (s_gate) { return s_secure ??= new SQLiteEncryptedBlobCache(Path.Combine(DataDirectory, "secret.db")); } }
            set { lock (s_gate) { s_secure = value; } }
        }

        /// <summary>Disposes the default caches that were opened; later reads open them again.</summary>
        public static void Shutdown()
        {
            lock (s_gate)
            {
                s_localMachine?.Dispose();
                s_userAccount?.Dispose();
                s_secure?.Dispose();
                s_localMachine = s_userAccount = null;
                s_secure = null;
            }
        }
    }
}
