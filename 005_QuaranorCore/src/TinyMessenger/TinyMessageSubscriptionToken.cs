using System;
using System.Reflection;
using System.Linq;
namespace TinyMessenger
{
    public sealed class TinyMessageSubscriptionToken : IDisposable
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TinyMessageSubscriptionToken" /> class.
        /// </summary>
        /// <param name="hub">The hub.</param>
        /// <param name="messageType">Type of the message.</param>
        /// <exception cref="ArgumentNullException"><paramref name="hub"/> is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="messageType"/> is not a <see cref="ITinyMessage"/>.</exception>
        public TinyMessageSubscriptionToken(ITinyMessengerHub hub, Type messageType)
        {
            if (hub == null)
                throw new ArgumentNullException("hub");

            if (!typeof(ITinyMessage).GetTypeInfo().IsAssignableFrom(messageType.GetTypeInfo()))
                throw new ArgumentOutOfRangeException("messageType");

            // A weak reference keeps the token from holding the hub alive. Once the hub is
            // collected, Dispose unsubscribes nothing.
            _Hub = new WeakReference(hub);
            _MessageType = messageType;
        }

        #endregion

        #region IDisposable implementations

        /// <summary>
        /// Unsubscribes this instance from its <see cref="TinyMessengerHub" />.
        /// </summary>
        public void Dispose()
        {
            if (_Hub.IsAlive)
            {
                // The hub can be collected between the IsAlive check and reading Target, so the
                // null test is still needed.
                var hub = _Hub.Target as ITinyMessengerHub;
                if (hub != null)
                {
                    // Unsubscribe is generic and the message type is known only at runtime, so it
                    // is bound by reflection. Its exceptions come out wrapped in
                    // TargetInvocationException.
                    var method = typeof(ITinyMessengerHub).GetRuntimeMethod("Unsubscribe", new Type[] { typeof(TinyMessageSubscriptionToken) });
                    var generikMethod = method.MakeGenericMethod(new Type[] { this._MessageType });
                    generikMethod.Invoke(hub, new object[] { this });
                }
            }

            GC.SuppressFinalize(this);
        }

        #endregion

        #region Private fields

        private WeakReference _Hub;
        private Type _MessageType;

        #endregion
    }
}
