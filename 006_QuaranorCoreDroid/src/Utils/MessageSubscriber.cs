using System;
using System.Collections.Generic;
using TinyMessenger;

namespace Quaranor.Core.Droid.Utils
{
    /// <summary>
    /// One screen's subscriptions on the app's message hub. Subscribe records them, Register
    /// attaches them to the hub with Proxy as the deliverer, and UnRegister detaches them, so the
    /// screen receives messages only in between. Each screen resolves its own instance.
    /// </summary>
    public class MessageSubscriber : IDisposable
    {
        private readonly ITinyMessengerHub _hub;
        private readonly List<Func<ITinyMessageProxy, Action>> _subscriptions = new List<Func<ITinyMessageProxy, Action>>();
        private readonly List<Action> _unsubscribes = new List<Action>();

        public MessageSubscriber(ITinyMessengerHub hub = null)
        {
            _hub = hub ?? InjectorHelper.Get<ITinyMessengerHub>();
        }

        public ITinyMessageProxy Proxy { get; set; }

        public void Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : class, ITinyMessage
        {
            _subscriptions.Add(proxy =>
            {
                var token = _hub.Subscribe(deliveryAction, proxy);
                return () => _hub.Unsubscribe<TMessage>(token);
            });
        }

        public void Register()
        {
            UnRegister();
            _subscriptions.ForEach(subscribe => _unsubscribes.Add(subscribe(Proxy)));
        }

        public void UnRegister()
        {
            _unsubscribes.ForEach(unsubscribe => unsubscribe());
            _unsubscribes.Clear();
        }

        public void Dispose()
        {
            UnRegister();
            _subscriptions.Clear();
            Proxy = null;
        }
    }
}
