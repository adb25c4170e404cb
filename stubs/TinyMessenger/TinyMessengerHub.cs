// Stand-in for the rest of the TinyMessenger library (its token class sits in 005): a small
// publish/subscribe hub with the members the code calls. Compiled into 005 with that token.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TinyMessenger
{
    public interface ITinyMessage
    {
        object Sender { get; }
    }

    public abstract class TinyMessageBase : ITinyMessage
    {
        private readonly WeakReference _sender;

        protected TinyMessageBase(object sender)
        {
            _sender = new WeakReference(sender ?? throw new ArgumentNullException(nameof(sender)));
        }

        public object Sender => _sender?.Target;
    }

    public interface ITinyMessageSubscription
    {
        TinyMessageSubscriptionToken SubscriptionToken { get; }
        bool ShouldAttemptDelivery(ITinyMessage message);
        void Deliver(ITinyMessage message);
    }

    public interface ITinyMessageProxy
    {
        void Deliver(ITinyMessage message, ITinyMessageSubscription subscription);
    }

    public sealed class DefaultTinyMessageProxy : ITinyMessageProxy
    {
        public static DefaultTinyMessageProxy Instance { get; } = new DefaultTinyMessageProxy();

        public void Deliver(ITinyMessage message, ITinyMessageSubscription subscription) => subscription.Deliver(message);
    }

    public interface ITinyMessengerHub
    {
        TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : class, ITinyMessage;
        TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage;
        TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage;
        void Unsubscribe<TMessage>(TinyMessageSubscriptionToken subscriptionToken) where TMessage : class, ITinyMessage;
        void Publish<TMessage>(TMessage message) where TMessage : class, ITinyMessage;
    }

    public sealed class TinyMessengerHub : ITinyMessengerHub
    {
        private readonly object _gate = new object();
        private readonly List<(Type Type, ITinyMessageSubscription Subscription, ITinyMessageProxy Proxy)> _subscriptions = new List<(Type, ITinyMessageSubscription, ITinyMessageProxy)>();

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : class, ITinyMessage
            => Subscribe(deliveryAction, _ => true, DefaultTinyMessageProxy.Instance);

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage
            => Subscribe(deliveryAction, _ => true, proxy);

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage
        {
            var token = new TinyMessageSubscriptionToken(this, typeof(TMessage));
            lock (_gate)
                _subscriptions.Add((typeof(TMessage), new Subscription<TMessage>(token, deliveryAction, messageFilter), proxy ?? DefaultTinyMessageProxy.Instance));
            return token;
        }

        public void Unsubscribe<TMessage>(TinyMessageSubscriptionToken subscriptionToken) where TMessage : class, ITinyMessage
        {
            lock (_gate)
                _subscriptions.RemoveAll(s => s.Subscription.SubscriptionToken == subscriptionToken);
        }

        public void Publish<TMessage>(TMessage message) where TMessage : class, ITinyMessage
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));

            List<(Type Type, ITinyMessageSubscription Subscription, ITinyMessageProxy Proxy)> targets;
            lock (_gate)
                targets = _subscriptions.Where(s => s.Type.IsInstanceOfType(message) && s.Subscription.ShouldAttemptDelivery(message)).ToList();

            // An exception from one delivery stops the rest here. TinyMessenger catches and
            // ignores delivery errors.
            foreach (var target in targets)
                target.Proxy.Deliver(message, target.Subscription);
        }

        private sealed class Subscription<TMessage> : ITinyMessageSubscription where TMessage : class, ITinyMessage
        {
            private readonly Action<TMessage> _deliveryAction;
            private readonly Func<TMessage, bool> _filter;

            public Subscription(TinyMessageSubscriptionToken token, Action<TMessage> deliveryAction, Func<TMessage, bool> filter)
            {
                SubscriptionToken = token;
                _deliveryAction = deliveryAction ?? throw new ArgumentNullException(nameof(deliveryAction));
                // A null filter passes everything here, whereas TinyMessenger throws
                // ArgumentNullException.
                _filter = filter ?? (_ => true);
            }

            public TinyMessageSubscriptionToken SubscriptionToken { get; }

            public bool ShouldAttemptDelivery(ITinyMessage message) => message is TMessage typed && _filter(typed);

            public void Deliver(ITinyMessage message) => _deliveryAction((TMessage)message);
        }
    }
}
