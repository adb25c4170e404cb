/*
 * Defines the Context parameter key used by the nested UXEvent groups.
 */
namespace Quaranor.Core.Analytics
{
    public static partial class UXEvent
    {
        const string EVENT_PARAMERTER_CONTEXT = "Context";
    }
}
