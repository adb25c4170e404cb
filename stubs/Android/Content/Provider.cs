// Stand-in for Android's content providers (ContentResolver, ICursor, ContactsContract, Settings.Secure) and
// SharedPreferences: the device keeps its contacts in an SQLite provider and its settings and preferences as
// files, all in its data folder. Queries run the caller's selection with the selection values bound as parameters.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Android.Content.Res;
using Android.Database;
using SQLitePCL;

namespace Android.Database
{
    /// <summary>
    /// Imitates Android's content providers and shared preferences. Every contact query and insert
    /// goes to one SQLite file, contacts.db in the data folder, with a contacts table and a data
    /// table tied together by lookup key. Preferences and secure settings are JSON files. A cursor
    /// copies all rows into memory at query time, so it holds nothing open and Close does nothing.
    /// </summary>
    public interface ICursor : IDisposable
    {
        int Count { get; }
        bool IsAfterLast { get; }
        bool MoveToFirst();
        bool MoveToNext();
        int GetColumnIndex(string columnName);
        string GetString(int columnIndex);
        int GetInt(int columnIndex);
        void Close();
    }
}

namespace Android.Content
{
    public sealed class ContentValues : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public void Put(string key, string value) => Values[key] = value;
        public void Put(string key, int value) => Values[key] = (long)value;
    }

    public class ContentResolver : Java.Lang.Object
    {
        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
            => ContactsProvider.Query(uri, projection, selection, selectionArgs, sortOrder);

        public Android.Net.Uri Insert(Android.Net.Uri url, ContentValues values) => ContactsProvider.Insert(url, values);
    }

    /// <summary>The contacts provider: tables contacts (one row per contact) and data (its names, phones, e-mails, ...).</summary>
    internal static class ContactsProvider
    {
        internal const string Authority = "content://com.android.contacts/";
        private static readonly object Gate = new object();
        private static sqlite3 _db;
        private static string _path;

        private static sqlite3 Db
        {
            get
            {
                var path = Path.Combine(Context.DataDirectory, "contacts.db");
                if (_path == path) return _db;
                _db?.Dispose();
                Batteries_V2.Init();
                Check(raw.sqlite3_open(path, out _db));
                _path = path;
                Check(raw.sqlite3_exec(_db, "CREATE TABLE IF NOT EXISTS contacts (_id INTEGER PRIMARY KEY, lookup TEXT UNIQUE NOT NULL, display_name TEXT, "
                    + "photo_uri TEXT, photo_thumb_uri TEXT, in_visible_group INTEGER NOT NULL DEFAULT 1);"
                    + "CREATE TABLE IF NOT EXISTS data (_id INTEGER PRIMARY KEY, lookup TEXT NOT NULL, mimetype TEXT, data1 TEXT, data2 TEXT, data3 TEXT, data4 TEXT, data5 TEXT, data6 TEXT);"));
                // The collation Android's providers offer for sorting names in the device's language.
                raw.sqlite3_create_collation(_db, "LOCALIZED", null, (_, a, b) => string.Compare(a, b, StringComparison.CurrentCultureIgnoreCase));
                return _db;
            }
        }

        /// <summary>The table a URI names, and the lookup key of a ".../contacts/lookup/KEY" URI.</summary>
        private static (string Table, string Lookup) Target(Android.Net.Uri uri)
        {
            // Any URI whose first segment is not "data" reads the contacts table, so other Android
            // contacts paths are not told apart. For example, ".../contacts/lookup/KEY" gives
            // ("contacts", "KEY").
            var path = uri.ToString().Substring(Authority.Length).Split('/');
            return (path[0] == "data" ? "data" : "contacts", path.Length > 2 && path[1] == "lookup" ? Uri.UnescapeDataString(path[2]) : null);
        }

        public static ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            var (table, lookup) = Target(uri);
            var args = new List<object>();
            var where = new List<string>();
            if (lookup != null) { where.Add("lookup = ?"); args.Add(lookup); }
            if (selection != null) { where.Add("(" + selection + ")"); args.AddRange(selectionArgs ?? Array.Empty<string>()); }
            var sql = $"SELECT {(projection == null ? "*" : string.Join(", ", projection))} FROM {table}"
                + (where.Count > 0 ? " WHERE " + string.Join(" AND ", where) : "") + (sortOrder != null ? " ORDER BY " + sortOrder : "");
            lock (Gate)
                return Run(sql, args);
        }

        public static Android.Net.Uri Insert(Android.Net.Uri uri, ContentValues values)
        {
            var (table, _) = Target(uri);
            var sql = $"INSERT INTO {table} ({string.Join(", ", values.Values.Keys)}) VALUES ({string.Join(", ", values.Values.Select(_ => "?"))})";
            lock (Gate)
            {
                Run(sql, values.Values.Values.ToList());
                return Android.Net.Uri.Parse(uri + "/" + raw.sqlite3_last_insert_rowid(_db));
            }
        }

        private static Cursor Run(string sql, List<object> args)
        {
            var db = Db;
            Check(raw.sqlite3_prepare_v2(db, sql, out var stmt));
            using (stmt)
            {
                for (var i = 0; i < args.Count; i++)
                    Check(args[i] is long n ? raw.sqlite3_bind_int64(stmt, i + 1, n) : args[i] == null ? raw.sqlite3_bind_null(stmt, i + 1) : raw.sqlite3_bind_text(stmt, i + 1, args[i].ToString()));
                var columns = Enumerable.Range(0, raw.sqlite3_column_count(stmt)).Select(c => raw.sqlite3_column_name(stmt, c).utf8_to_string()).ToArray();
                var rows = new List<string[]>();
                int rc;
                while ((rc = raw.sqlite3_step(stmt)) == raw.SQLITE_ROW)
                    rows.Add(columns.Select((_, c) => raw.sqlite3_column_type(stmt, c) == raw.SQLITE_NULL ? null : raw.sqlite3_column_text(stmt, c).utf8_to_string()).ToArray());
                if (rc != raw.SQLITE_DONE) Check(rc);
                return new Cursor(columns, rows);
            }
        }

        private static void Check(int rc)
        {
            if (rc != raw.SQLITE_OK) throw new Android.Database.SQLiteException(raw.sqlite3_errmsg(_db).utf8_to_string());
        }

        private sealed class Cursor : Java.Lang.Object, ICursor
        {
            private readonly string[] _columns;
            private readonly List<string[]> _rows;
            private int _position = -1;

            public Cursor(string[] columns, List<string[]> rows) { _columns = columns; _rows = rows; }

            public int Count => _rows.Count;
            public bool IsAfterLast => _position >= _rows.Count;
            public bool MoveToFirst() { _position = 0; return _rows.Count > 0; }
            public bool MoveToNext() { _position = Math.Min(_position + 1, _rows.Count); return _position < _rows.Count; }
            public int GetColumnIndex(string columnName) => Array.IndexOf(_columns, columnName);
            public string GetString(int columnIndex) => _rows[_position][columnIndex];
            public int GetInt(int columnIndex) => int.TryParse(GetString(columnIndex), out var n) ? n : 0;
            public void Close() { }
        }
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        bool Commit();
        void Apply();
    }

    /// <summary>A named preferences file, shared_prefs/NAME.json in the data folder.</summary>
    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        private static readonly object Gate = new object();
        private readonly string _name;

        internal SharedPreferences(string name) { _name = name; }

        private string FilePath => Path.Combine(Directory.CreateDirectory(Path.Combine(Context.DataDirectory, "shared_prefs")).FullName, _name + ".json");

        /// <summary>
        /// The file is read again on every access; Android keeps a loaded copy in memory.
        /// </summary>
        private Dictionary<string, string> Load() => File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        public string GetString(string key, string defValue)
        {
            lock (Gate)
                return Load().TryGetValue(key, out var v) ? v : defValue;
        }

        public ISharedPreferencesEditor Edit() => new Editor(this);

        private sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            private readonly SharedPreferences _owner;
            private readonly Dictionary<string, string> _changes = new Dictionary<string, string>();

            public Editor(SharedPreferences owner) { _owner = owner; }

            public ISharedPreferencesEditor PutString(string key, string value) { _changes[key] = value; return this; }

            /// <summary>
            /// An I/O failure throws here rather than making Commit return false as on Android.
            /// </summary>
            public bool Commit()
            {
                lock (Gate)
                {
                    var all = _owner.Load();
                    foreach (var change in _changes) all[change.Key] = change.Value;
                    File.WriteAllText(_owner.FilePath, JsonSerializer.Serialize(all));
                }
                return true;
            }

            /// <summary>
            /// Writes at once on the calling thread, where Android's Apply writes to disk in the
            /// background.
            /// </summary>
            public void Apply() => Commit();
        }
    }
}

namespace Android.Database
{
    public class SQLiteException : Java.Lang.Throwable
    {
        public SQLiteException(string message) : base(message) { }
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        /// <summary>
        /// The context is ignored and the file name is fixed, where Android names the default file
        /// after the app's package.
        /// </summary>
        public static Android.Content.ISharedPreferences GetDefaultSharedPreferences(Android.Content.Context context)
            => new Android.Content.SharedPreferences("default_preferences");
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>The device's secure settings; its Android ID is made once, at random, and then kept.</summary>
            public static string GetString(Android.Content.ContentResolver resolver, string name)
            {
                var settings = new Android.Content.SharedPreferences("settings_secure");
                var value = settings.GetString(name, null);
                if (value == null && name == AndroidId)
                    settings.Edit().PutString(name, value = Guid.NewGuid().ToString("N").Substring(0, 16)).Commit();
                return value;
            }
        }
    }

    public enum PhoneDataKind { Custom = 0, Home = 1, Mobile = 2, Work = 3, FaxWork = 4, FaxHome = 5, Pager = 6, Other = 7, WorkPager = 18 }
    public enum EmailDataKind { Custom = 0, Home = 1, Work = 2, Other = 3 }
    public enum AddressDataKind { Custom = 0, Home = 1, Work = 2, Other = 3 }
    public enum OrganizationDataKind { Custom = 0, Work = 1, Other = 2 }
    public enum IMProtocolDataKind { Custom = -1, Aim = 0, Msn = 1, Yahoo = 2, Skype = 3, Qq = 4, GoogleTalk = 5, Icq = 6, Jabber = 7 }
    public enum RelationDataKind { Custom = 0, Assistant = 1, Brother = 2, Child = 3, DomesticPartner = 4, Father = 5, Friend = 6, Manager = 7, Mother = 8, Parent = 9, Partner = 10, Sister = 13, Spouse = 14 }

    public static class ContactsContract
    {
        /// <summary>The label the device shows for a kind: a custom kind's own label, else its name in words ("FaxWork" reads "Fax Work").</summary>
        private static string Label(Enum kind, string label) => kind.ToString() == "Custom" ? label
            : string.Concat(kind.ToString().Select((c, i) => i > 0 && char.IsUpper(c) ? " " + c : c.ToString()));

        public static class Contacts
        {
            public static readonly Android.Net.Uri ContentUri = Android.Net.Uri.Parse(Android.Content.ContactsProvider.Authority + "contacts");
            public static readonly Android.Net.Uri ContentLookupUri = Android.Net.Uri.Parse(Android.Content.ContactsProvider.Authority + "contacts/lookup");

            /// <summary>The contact's photo file (the large one when preferred and present), or null.</summary>
            public static Stream OpenContactPhotoInputStream(Android.Content.ContentResolver cr, Android.Net.Uri contactUri, bool preferHighres)
            {
                using (var c = cr.Query(contactUri, new[] { InterfaceConsts.PhotoUri, InterfaceConsts.PhotoThumbnailUri }, null, null, null))
                {
                    var path = c.MoveToFirst() ? (preferHighres ? c.GetString(0) ?? c.GetString(1) : c.GetString(1)) : null;
                    path = path != null && path.StartsWith("file://") ? new Uri(path).LocalPath : path;
                    return path != null && File.Exists(path) ? File.OpenRead(path) : null;
                }
            }

            public static class InterfaceConsts
            {
                public const string LookupKey = "lookup";
                public const string DisplayName = "display_name";
                public const string PhotoUri = "photo_uri";
                public const string PhotoThumbnailUri = "photo_thumb_uri";
                public const string InVisibleGroup = "in_visible_group";
            }
        }

        public static class Data
        {
            public static readonly Android.Net.Uri ContentUri = Android.Net.Uri.Parse(Android.Content.ContactsProvider.Authority + "data");

            public static class InterfaceConsts
            {
                public const string Mimetype = "mimetype";
                public const string Data2 = "data2";
            }
        }

        public static class CommonDataKinds
        {
            public static class Nickname
            {
                public const string ContentItemType = "vnd.android.cursor.item/nickname";
                public static class InterfaceConsts { public const string Name = "data1"; }
            }

            public static class StructuredName
            {
                public const string ContentItemType = "vnd.android.cursor.item/name";
                public static class InterfaceConsts
                {
                    public const string GivenName = "data2", FamilyName = "data3", Prefix = "data4", MiddleName = "data5", Suffix = "data6";
                }
            }

            public static class Phone
            {
                public const string ContentItemType = "vnd.android.cursor.item/phone_v2";
                public static string GetTypeLabel(Resources res, PhoneDataKind type, string label) => Label(type, label);
                public static class InterfaceConsts { public const string Number = "data1", Type = "data2", Label = "data3"; }
            }

            public static class Email
            {
                public const string ContentItemType = "vnd.android.cursor.item/email_v2";
                public static string GetTypeLabel(Resources res, EmailDataKind type, string label) => Label(type, label);
                public static class InterfaceConsts { public const string Address = "data1", Type = "data2", Label = "data3"; }
            }

            public static class Note
            {
                public const string ContentItemType = "vnd.android.cursor.item/note";
                public static class InterfaceConsts { public const string NoteColumnName = "data1"; }
            }

            public static class Organization
            {
                public const string ContentItemType = "vnd.android.cursor.item/organization";
                public static string GetTypeLabel(Resources res, OrganizationDataKind type, string label) => Label(type, label);
                public static class InterfaceConsts { public const string Company = "data1", Type = "data2", Label = "data3", Title = "data4"; }
            }

            public static class StructuredPostal
            {
                public const string ContentItemType = "vnd.android.cursor.item/postal-address_v2";
                public static string GetTypeLabel(Resources res, AddressDataKind type, string label) => Label(type, label);
                public static class InterfaceConsts { public const string FormattedAddress = "data1", Type = "data2", Label = "data3"; }
            }

            public static class Im
            {
                public const string ContentItemType = "vnd.android.cursor.item/im";
                public static string GetProtocolLabel(Resources res, IMProtocolDataKind type, string label) => Label(type, label);
                public static class InterfaceConsts { public const string Data = "data1", Protocol = "data5", CustomProtocol = "data6"; }
            }

            public static class Website
            {
                public const string ContentItemType = "vnd.android.cursor.item/website";
                public static class InterfaceConsts { public const string Url = "data1"; }
            }

            public static class Relation
            {
                public const string ContentItemType = "vnd.android.cursor.item/relation";
                public static class InterfaceConsts { public const string Name = "data1"; }
            }
        }
    }
}
