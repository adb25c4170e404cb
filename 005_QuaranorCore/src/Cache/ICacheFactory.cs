using Akavache;
using Quaranor.Core.Models;

namespace Quaranor.Core.Cache
{
    public interface ICacheFactory
    {
        /// <summary>
        /// The system cache takes no user id; user caches are keyed by id, so per-user data belongs
        /// there.
        /// </summary>
        ISecureBlobCache GetSystemCache();
        ISecureBlobCache GetUserCache( string userId );

        /// <summary>
        /// For legacy behavior in API we don't want this to be a secure cache because it needs to be able to read
        /// and write the values without going through Settings and without needing a path. This is only used in
        /// legacy as far as I can tell.
        /// </summary>
        IBlobCache GetLegacyCache();
    }
}
