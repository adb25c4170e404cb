/*
 * Declares sync and async timer callbacks that take an opaque state object.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Quaranor.Core
{
    public delegate void TimerCallback(object state);

    public delegate Task AsyncTimerCallback(object state);
}
