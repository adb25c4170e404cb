// Stand-in for the Java.Lang / Java.Net / Java.Util / Java.Interop types the app's code calls; plain .NET behaviour.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Java.Lang
{
    public class Object : System.IDisposable
    {
        public Object() { }
        /// <summary>
        /// The handle and ownership are ignored in this stub, unlike Xamarin.Android, where this
        /// constructor wraps the Java object that the JNI handle refers to.
        /// </summary>
        public Object(System.IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) { }
    }

    public interface ICharSequence { }

    public sealed class String : Object, ICharSequence
    {
        private readonly string _value;
        public String(char[] value) { _value = new string(value); }
        public override string ToString() => _value;
    }

    public interface IRunnable
    {
        void Run();
    }

    public class Runnable : Object, IRunnable
    {
        private readonly System.Action _action;
        public Runnable(System.Action action) { _action = action; }
        public void Run() => _action();
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public Throwable(string message, System.Exception inner) : base(message, inner) { }

        public static Throwable FromException(System.Exception e) => e as Throwable ?? new Throwable(e.Message, e);
    }

    public class IllegalArgumentException : Throwable
    {
        public IllegalArgumentException(string message) : base(message) { }
    }
}

namespace Java.Net
{
    public class URL : Java.Lang.Object
    {
        private readonly System.Uri _uri;

        public URL(string spec)
        {
            // A malformed or relative spec throws System.UriFormatException in this stub, unlike
            // Java, which throws MalformedURLException.
            _uri = new System.Uri(spec, System.UriKind.Absolute);
        }

        /// <summary>
        /// Gives the normalized absolute URI, so a bare host gains a trailing slash, unlike Java,
        /// whose toString keeps the path as it was given.
        /// </summary>
        public override string ToString() => _uri.AbsoluteUri;
    }
}

namespace Java.Util
{
    public class ArrayList : List<object>
    {
        public ArrayList(IEnumerable items) { foreach (var item in items) Add(item); }
    }

    public class HashMap : Dictionary<object, object>
    {
        public HashMap(IDictionary items) { foreach (DictionaryEntry e in items) Add(e.Key, e.Value); }
    }

    /// <summary>The device's locale; it starts as the machine's culture.</summary>
    public class Locale : Java.Lang.Object
    {
        public Locale(string language, string country = "", string variant = "")
        {
            Language = language.ToLowerInvariant();
            Country = country.ToUpperInvariant();
            Variant = variant;
        }

        public string Language { get; }
        public string Country { get; }
        public string Variant { get; }
        public string Script { get; private set; } = "";

        public static Locale Default { get; set; } = ForLanguageTag(CultureInfo.CurrentCulture.Name);

        /// <summary>Reads a tag such as "sr-Latn-RS": language, then an optional script, region and variants.</summary>
        public static Locale ForLanguageTag(string tag)
        {
            var parts = tag.Split('-', '_');
            string script = "", country = "";
            var variants = new List<string>();
            foreach (var part in parts.Skip(1))
            {
                if (part.Length == 4 && part.All(char.IsLetter) && script == "" && country == "" && variants.Count == 0)
                    script = char.ToUpperInvariant(part[0]) + part.Substring(1).ToLowerInvariant();
                else if ((part.Length == 2 && part.All(char.IsLetter) || part.Length == 3 && part.All(char.IsDigit)) && country == "" && variants.Count == 0)
                    country = part;
                else
                    variants.Add(part);
            }
            // An empty language becomes "en" in this stub, unlike Java, where an empty tag gives
            // the root locale with an empty language.
            return new Locale(parts[0] == "" ? "en" : parts[0], country, string.Join("_", variants)) { Script = script };
        }

        /// <summary>Java's form: "en", "en_US", "de__POSIX", "sr_RS_#Latn".</summary>
        public override string ToString()
        {
            var s = Language;
            if (Country != "" || Variant != "" || Script != "") s += "_" + Country;
            if (Variant != "") s += "_" + Variant;
            if (Script != "") s += "_#" + Script;
            return s;
        }
    }
}

namespace Java.Interop
{
    /// <summary>The runtime's map from Java type names to managed types, filled by each assembly's __TypeRegistrations.</summary>
    public static class TypeManager
    {
        private static readonly Dictionary<string, System.Converter<string, System.Type>> Packages = new Dictionary<string, System.Converter<string, System.Type>>();

        public static void RegisterPackages(string[] packages, System.Converter<string, System.Type>[] lookups)
        {
            lock (Packages)
                for (var i = 0; i < packages.Length; i++)
                    Packages[packages[i]] = lookups[i];
        }

        /// <summary>Binary search of "javaName:managedName" entries sorted by Java name; null when absent.</summary>
        public static string LookupTypeMapping(string[] mappings, string javaType)
        {
            int lo = 0, hi = mappings.Length - 1;
            while (lo <= hi)
            {
                var mid = (lo + hi) / 2;
                var colon = mappings[mid].IndexOf(':');
                var c = string.CompareOrdinal(mappings[mid].Substring(0, colon), javaType);
                if (c == 0) return mappings[mid].Substring(colon + 1);
                if (c < 0) lo = mid + 1; else hi = mid - 1;
            }
            return null;
        }
    }
}
