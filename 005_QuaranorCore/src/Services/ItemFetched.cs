/*
 * Message carrying a fetched item of type T plus its sender, for publishing through TinyMessenger.
 */
using TinyMessenger;
using Quaranor.Core.Services;

namespace Quaranor.Core.Services
{
    public class ItemFetched<T> : TinyMessageBase
    {
        public T Item { get; private set; }

        public ItemFetched(object sender, T item) : base(sender)
        {
            Item = item;
        }
    }
}
