// Stand-in for the Java.Lang / Java.Net / Java.Util types the app's code calls; plain .NET behaviour.
using System.Collections;
using System.Collections.Generic;

namespace Java.Lang
{
    public class Object : System.IDisposable
    {
        public virtual void Dispose() { }
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public Throwable(string message, System.Exception inner) : base(message, inner) { }

        public static Throwable FromException(System.Exception e) => e as Throwable ?? new Throwable(e.Message, e);
    }
}

namespace Java.Net
{
    public class URL : Java.Lang.Object
    {
        private readonly System.Uri _uri;

        public URL(string spec)
        {
            _uri = new System.Uri(spec, System.UriKind.Absolute);
        }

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
}
