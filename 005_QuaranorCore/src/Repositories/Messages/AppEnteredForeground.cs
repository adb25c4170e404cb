/*
 * A TinyMessenger message carrying only its sender; subscribers react to its type.
 */
namespace Quaranor.Core.Repositories.Messages
{
    using TinyMessenger;

    public class AppEnteredForeground : TinyMessageBase
    {
        public AppEnteredForeground(object sender) : base(sender) { }
    }
}
