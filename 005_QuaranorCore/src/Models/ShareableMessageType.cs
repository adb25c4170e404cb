/*
 * Kind of shareable message target; Unknown is the zero value and therefore the default.
 */
namespace Quaranor.Core.Models
{
    public enum ShareableMessageType
    {
        Unknown,
        Email,
        Phone
    }
}
