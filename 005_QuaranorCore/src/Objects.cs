/*
 * Equals and HashOf test their cases in the same order, so two values that Equals accepts also get
 * the same hash. That order is reference identity, then null, then JToken, then dictionary, then
 * any non-string enumerable, and finally the type's own Equals. Collections recurse through
 * Comparer, so nested lists and dictionaries compare by content at every level.
 */
using System.Collections;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Quaranor.Core
{
    /// <summary>
    /// Null-safe equality and hashing in which collections count by their content. Hashes are the
    /// same from one run to the next, so they may be part of persistent cache keys.
    /// </summary>
    public static class Objects
    {
        /// <summary>
        /// The new keyword hides object's static Equals, so inside this class an unqualified Equals
        /// call resolves to this method.
        /// </summary>
        public static new bool Equals(object a, object b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (a == null || b == null)
                return false;
            if (a is JToken ja && b is JToken jb)
                return JToken.DeepEquals(ja, jb);
            // Dictionaries are tested before IEnumerable because they also enumerate. Done as
            // plain sequences, they would be compared in entry order rather than by key.
            if (a is IDictionary da && b is IDictionary db)
                return da.Count == db.Count && da.Keys.Cast<object>().All(k => db.Contains(k) && Equals(da[k], db[k]));
            // Strings are excluded so they fall through to string.Equals instead of being compared
            // character by character.
            if (a is IEnumerable ea && b is IEnumerable eb && !(a is string) && !(b is string))
                return ea.Cast<object>().SequenceEqual(eb.Cast<object>(), Comparer.Instance);
            return a.Equals(b);
        }

        public static int GetHashCode(params object[] values)
        {
            // Hashes are folded with the pattern hash*31 + element. For example, GetHashCode(null,
            // null) gives (17*31 + 0)*31 + 0 = 16337.
            var hash = 17;
            foreach (var value in values)
                hash = unchecked(hash * 31 + HashOf(value));
            return hash;
        }

        internal static int HashOf(object value)
        {
            switch (value)
            {
                case null:
                    return 0;
                case string s:
                    // This is 32-bit FNV-1a. Unlike string.GetHashCode, it gives the same result
                    // in every process. An empty string returns the offset basis itself.
                    var hash = unchecked((int)2166136261);
                    foreach (var c in s)
                        hash = unchecked((hash ^ c) * 16777619);
                    return hash;
                case JToken token:
                    return HashOf(token.ToString(Formatting.None));
                case IDictionary dictionary:
                    // Order-independent, like the dictionary's own equality.
                    var sum = 0;
                    foreach (DictionaryEntry entry in dictionary)
                        sum = unchecked(sum + GetHashCode(entry.Key, entry.Value));
                    return sum;
                case IEnumerable items:
                    // The elements are hashed in order, the same as a params call, which matches
                    // the order-sensitive SequenceEqual in Equals.
                    return GetHashCode(items.Cast<object>().ToArray());
                default:
                    return value.GetHashCode();
            }
        }

        /// <summary>
        /// Comparer lets SequenceEqual compare and hash each element with Objects' own rules.
        /// </summary>
        private class Comparer : System.Collections.Generic.IEqualityComparer<object>
        {
            public static readonly Comparer Instance = new Comparer();
            bool System.Collections.Generic.IEqualityComparer<object>.Equals(object x, object y) => Objects.Equals(x, y);
            public int GetHashCode(object obj) => HashOf(obj);
        }
    }
}
