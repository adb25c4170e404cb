/*
 * Compares string sequences by content and order so they can be matched by value; two nulls are
 * equal, and one null never equals a sequence.
 */
using System.Collections.Generic;
using System.Linq;

namespace Quaranor.Core
{
    public class StringEnumerableEqualityComparer : IEqualityComparer<IEnumerable<string>>
    {
        public bool Equals(IEnumerable<string> x, IEnumerable<string> y)
        {
            if (x != null && y != null)
            {
                // Order-sensitive: ["a","b"] and ["b","a"] are not equal.
                return x.SequenceEqual(y);
            }
            else if (x == null && y == null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public int GetHashCode(IEnumerable<string> obj)
        {
            return Objects.GetHashCode(obj);
        }
    }
}
