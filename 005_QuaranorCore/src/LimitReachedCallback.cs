/*
 * Declares sync and async callbacks that receive an opaque state object.
 */
using System.Threading.Tasks;

namespace Quaranor.Core
{
    public delegate void LimitReachedCallback(object state);

    public delegate Task AsyncLimitReachedCallback(object state);
}
