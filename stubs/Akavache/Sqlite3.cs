// Stand-in replacing the Akavache.Sqlite3 package (not served by NuGet here): SQLite-backed caches
// written with raw SQLitePCL calls and bound parameters.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading;
using Akavache.Sqlite3.Internal;
using SQLitePCL;

namespace Akavache.Sqlite3
{
    public static class Registrations
    {
        private static int s_initialized;

        /// <summary>
        /// Sets <see cref="BlobCache.ApplicationName"/> and initializes the SQLite provider, with
        /// the given action (e.g. SQLitePCL.Batteries_V2.Init) or else Batteries_V2.Init.
        /// </summary>
        public static void Start(string applicationName, Action initializeSqliteProvider = null)
        {
            BlobCache.ApplicationName = applicationName;
            if (initializeSqliteProvider != null)
            {
                initializeSqliteProvider();
                Interlocked.Exchange(ref s_initialized, 1);
            }
            else
            {
                EnsureInitialized();
            }
        }

        internal static void EnsureInitialized()
        {
            if (Interlocked.Exchange(ref s_initialized, 1) == 0)
            {
                Batteries_V2.Init();
            }
        }
    }

    /// <summary>
    /// A blob cache in one SQLite file (table CacheElement). Operations run synchronously when
    /// called, so they happen in call order; results are delivered on <see cref="Scheduler"/>.
    /// </summary>
    public class SQLitePersistentBlobCache : IBlobCache
    {
        private const string Table = "CacheElement";
        private static readonly long s_noExpiration = DateTime.MaxValue.Ticks;

        public SQLitePersistentBlobCache(string databaseFile, IScheduler scheduler = null)
        {
            Scheduler = scheduler ?? TaskPoolScheduler.Default;
            Connection = new SQLiteConnection(databaseFile);
            Connection.Execute("CREATE TABLE IF NOT EXISTS CacheElement (Key TEXT PRIMARY KEY, Value BLOB, Expiration INTEGER NOT NULL, CreatedAt INTEGER NOT NULL)");
        }

        public SQLiteConnection Connection { get; }

        public IScheduler Scheduler { get; }

        public IObservable<Unit> Insert(string key, byte[] data, DateTimeOffset? absoluteExpiration = null)
        {
            return Run(() =>
            {
                if (key == null) throw new ArgumentNullException(nameof(key));
                if (data == null) throw new ArgumentNullException(nameof(data));
                Connection.Execute("INSERT OR REPLACE INTO CacheElement (Key, Value, Expiration, CreatedAt) VALUES (?, ?, ?, ?)",
                    key, data, absoluteExpiration?.UtcTicks ?? s_noExpiration, DateTimeOffset.UtcNow.UtcTicks);
                Connection.RaiseTableChanged(Table, NotifyTableChangedAction.Insert);
                return Unit.Default;
            });
        }

        public IObservable<byte[]> Get(string key)
        {
            return Run(() =>
            {
                if (key == null) throw new ArgumentNullException(nameof(key));
                var rows = Connection.Query("SELECT Value FROM CacheElement WHERE Key = ? AND Expiration > ?", key, DateTimeOffset.UtcNow.UtcTicks);
                if (rows.Count == 0)
                {
                    throw new KeyNotFoundException($"The given key '{key}' was not present in the cache.");
                }
                return rows[0][0] as byte[] ?? Array.Empty<byte>();
            });
        }

        public IObservable<IEnumerable<string>> GetAllKeys()
        {
            return Run(() => (IEnumerable<string>)Connection.Query("SELECT Key FROM CacheElement WHERE Expiration > ?", DateTimeOffset.UtcNow.UtcTicks)
                .Select(row => (string)row[0]).ToList());
        }

        public IObservable<DateTimeOffset?> GetCreatedAt(string key)
        {
            return Run(() =>
            {
                if (key == null) throw new ArgumentNullException(nameof(key));
                var rows = Connection.Query("SELECT CreatedAt FROM CacheElement WHERE Key = ? AND Expiration > ?", key, DateTimeOffset.UtcNow.UtcTicks);
                return rows.Count == 0 ? (DateTimeOffset?)null : new DateTimeOffset((long)rows[0][0], TimeSpan.Zero);
            });
        }

        /// <summary>Every write is committed when it runs, so there is nothing left to flush.</summary>
        public IObservable<Unit> Flush()
        {
            return Run(() => Unit.Default);
        }

        public IObservable<Unit> Invalidate(string key)
        {
            return Run(() =>
            {
                if (key == null) throw new ArgumentNullException(nameof(key));
                Connection.Execute("DELETE FROM CacheElement WHERE Key = ?", key);
                Connection.RaiseTableChanged(Table, NotifyTableChangedAction.Delete);
                return Unit.Default;
            });
        }

        public IObservable<Unit> InvalidateAll()
        {
            return Run(() =>
            {
                Connection.Execute("DELETE FROM CacheElement");
                Connection.RaiseTableChanged(Table, NotifyTableChangedAction.Delete);
                return Unit.Default;
            });
        }

        public IObservable<Unit> Vacuum()
        {
            return Run(() =>
            {
                Connection.Execute("DELETE FROM CacheElement WHERE Expiration <= ?", DateTimeOffset.UtcNow.UtcTicks);
                Connection.Execute("VACUUM");
                return Unit.Default;
            });
        }

        public void Dispose()
        {
            Connection.Dispose();
        }

        /// <summary>
        /// The operation runs on the calling thread before this method returns, so a slow query
        /// blocks the caller and a bad key fails at once. Akavache's SQLite cache instead hands
        /// each operation to a background queue. Only the delivery of the result or the error is
        /// moved onto Scheduler.
        /// </summary>
        private IObservable<T> Run<T>(Func<T> operation)
        {
            try
            {
                return Observable.Return(operation(), Scheduler);
            }
            catch (Exception ex)
            {
                return Observable.Throw<T>(ex, Scheduler);
            }
        }
    }

    /// <summary>
    /// The secure cache. NOTE: this stand-in does NOT encrypt; entries are stored in plain form
    /// exactly like <see cref="SQLitePersistentBlobCache"/>.
    /// </summary>
    public class SQLiteEncryptedBlobCache : SQLitePersistentBlobCache, ISecureBlobCache
    {
        public SQLiteEncryptedBlobCache(string databaseFile, IScheduler scheduler = null)
            : base(databaseFile, scheduler)
        {
        }
    }
}

namespace Akavache.Sqlite3.Internal
{
    public enum NotifyTableChangedAction
    {
        Insert,
        Update,
        Delete,
    }

    public class NotifyTableChangedEventArgs : EventArgs
    {
        public NotifyTableChangedEventArgs(string tableName, NotifyTableChangedAction action)
        {
            TableName = tableName;
            Action = action;
        }

        public string TableName { get; }

        public NotifyTableChangedAction Action { get; }
    }

    public class SQLiteException : Exception
    {
        public SQLiteException(int result, string message) : base(message)
        {
            Result = result;
        }

        public int Result { get; }
    }

    /// <summary>
    /// A minimal SQLite connection over raw SQLitePCL. Statements take "?" placeholders bound to
    /// the given values (null, string, byte[], long/int, double). Calls are serialized by a lock.
    /// </summary>
    public class SQLiteConnection : IDisposable
    {
        private readonly object _gate = new object();
        private sqlite3 _db;

        public SQLiteConnection(string databasePath)
        {
            Registrations.EnsureInitialized();
            DatabasePath = Path.GetFullPath(databasePath);
            Directory.CreateDirectory(Path.GetDirectoryName(DatabasePath));
            var flags = raw.SQLITE_OPEN_READWRITE | raw.SQLITE_OPEN_CREATE | raw.SQLITE_OPEN_FULLMUTEX;
            var rc = raw.sqlite3_open_v2(DatabasePath, out _db, flags, null);
            if (rc != raw.SQLITE_OK)
            {
                var message = _db != null ? raw.sqlite3_errmsg(_db).utf8_to_string() : "cannot open";
                _db?.Dispose();
                _db = null;
                throw new SQLiteException(rc, $"Could not open {DatabasePath}: {message}");
            }
        }

        public string DatabasePath { get; }

        public event EventHandler<NotifyTableChangedEventArgs> TableChanged;

        /// <summary>Runs a statement and returns the number of rows it changed.</summary>
        public int Execute(string sql, params object[] args)
        {
            lock (_gate)
            {
                Run(sql, args, null);
                return raw.sqlite3_changes(_db);
            }
        }

        /// <summary>Runs a query and returns each row as an array of column values.</summary>
        public List<object[]> Query(string sql, params object[] args)
        {
            var rows = new List<object[]>();
            lock (_gate)
            {
                Run(sql, args, rows);
            }
            return rows;
        }

        public void Dispose()
        {
            lock (_gate)
            {
                _db?.Dispose();
                _db = null;
            }
        }

        internal void RaiseTableChanged(string tableName, NotifyTableChangedAction action)
        {
            TableChanged?.Invoke(this, new NotifyTableChangedEventArgs(tableName, action));
        }

        private void Run(string sql, object[] args, List<object[]> rows)
        {
            if (_db == null) throw new ObjectDisposedException(nameof(SQLiteConnection), DatabasePath);
            Check(raw.sqlite3_prepare_v2(_db, sql, out var stmt));
            using (stmt)
            {
                for (var i = 0; i < args.Length; i++)
                {
                    Check(Bind(stmt, i + 1, args[i]));
                }
                int rc;
                while ((rc = raw.sqlite3_step(stmt)) == raw.SQLITE_ROW)
                {
                    if (rows == null) continue;
                    var row = new object[raw.sqlite3_column_count(stmt)];
                    for (var c = 0; c < row.Length; c++)
                    {
                        row[c] = ReadColumn(stmt, c);
                    }
                    rows.Add(row);
                }
                if (rc != raw.SQLITE_DONE) Check(rc);
            }
        }

        private static int Bind(sqlite3_stmt stmt, int index, object value)
        {
            switch (value)
            {
                case null: return raw.sqlite3_bind_null(stmt, index);
                case string s: return raw.sqlite3_bind_text(stmt, index, s);
                case byte[] b: return b.Length == 0 ? raw.sqlite3_bind_zeroblob(stmt, index, 0) : raw.sqlite3_bind_blob(stmt, index, b);
                case long l: return raw.sqlite3_bind_int64(stmt, index, l);
                case int n: return raw.sqlite3_bind_int64(stmt, index, n);
                case double d: return raw.sqlite3_bind_double(stmt, index, d);
                default: throw new ArgumentException($"Unsupported parameter type {value.GetType()}");
            }
        }

        private static object ReadColumn(sqlite3_stmt stmt, int index)
        {
            switch (raw.sqlite3_column_type(stmt, index))
            {
                case raw.SQLITE_INTEGER: return raw.sqlite3_column_int64(stmt, index);
                case raw.SQLITE_FLOAT: return raw.sqlite3_column_double(stmt, index);
                case raw.SQLITE_TEXT: return raw.sqlite3_column_text(stmt, index).utf8_to_string();
                case raw.SQLITE_BLOB: return raw.sqlite3_column_blob(stmt, index).ToArray();
                default: return null;
            }
        }

        private void Check(int rc)
        {
            if (rc != raw.SQLITE_OK)
            {
                throw new SQLiteException(rc, raw.sqlite3_errmsg(_db).utf8_to_string());
            }
        }
    }
}
