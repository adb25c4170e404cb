/*
 * Exposes a CoordinatorLayout that implementers make available to their callers.
 */
using AndroidX.CoordinatorLayout.Widget;

namespace Quaranor.Core.Droid
{
    public interface ICoordinatable
    {
        CoordinatorLayout CoordinatorLayout { get; }
    }
}
