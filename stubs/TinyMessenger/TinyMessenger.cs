// Replacement of the missing part of the vendored TinyMessenger library (the app's
// src/TinyMessenger holds only its interfaces). Written for this build from the calls the app
// makes; it is not the original TinyMessenger source. Messages go to every subscription whose
// message type matches the message's runtime type; PublishAsync runs on the thread pool.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TinyMessenger
{
    /// <summary>
    /// Base class for messages; the sender is required.
    /// </summary>
    public abstract class TinyMessageBase : ITinyMessage
    {
        /// <summary>
        /// The sender is held by a strong reference; TinyMessenger's TinyMessageBase keeps it only
        /// through a weak reference.
        /// </summary>
        public object Sender { get; private set; }

        public TinyMessageBase(object sender)
        {
            if (sender == null)
            {
                throw new ArgumentNullException(nameof(sender));
            }
            Sender = sender;
        }
    }

    /// <summary>
    /// Identifies one subscription. Dispose unsubscribes it; a token that is only dropped (never
    /// disposed) leaves the subscription in place.
    /// </summary>
    public sealed class TinyMessageSubscriptionToken : IDisposable
    {
        /// <summary>
        /// The token holds the hub strongly, so a live token keeps the hub alive. TinyMessenger's
        /// token keeps the hub through a weak reference.
        /// </summary>
        private TinyMessengerHub m_oHub;
        private readonly Type m_oMessageType;

        public TinyMessageSubscriptionToken(TinyMessengerHub hub, Type messageType)
        {
            if (hub == null)
            {
                throw new ArgumentNullException(nameof(hub));
            }
            if (!typeof(ITinyMessage).IsAssignableFrom(messageType))
            {
                throw new ArgumentOutOfRangeException(nameof(messageType));
            }
            m_oHub = hub;
            m_oMessageType = messageType;
        }

        public void Dispose()
        {
            TinyMessengerHub oHub = m_oHub;
            m_oHub = null;
            oHub?.Unsubscribe(this);
        }

        public override string ToString()
        {
            return "TinyMessageSubscriptionToken<" + m_oMessageType.Name + ">";
        }
    }

    public class TinyMessengerHub : ITinyMessengerHub
    {
        #region Subscriptions

        private sealed class Subscription<TMessage> : ITinyMessageSubscription where TMessage : class, ITinyMessage
        {
            private readonly Action<TMessage> m_oDeliveryAction;
            private readonly Func<TMessage, bool> m_oMessageFilter;
            private readonly WeakReference<Action<TMessage>> m_oWeakDeliveryAction;
            private readonly WeakReference<Func<TMessage, bool>> m_oWeakMessageFilter;

            public TinyMessageSubscriptionToken SubscriptionToken { get; private set; }

            public Subscription(TinyMessageSubscriptionToken oToken, Action<TMessage> oDeliveryAction, Func<TMessage, bool> oMessageFilter, bool bStrong)
            {
                SubscriptionToken = oToken;
                if (bStrong)
                {
                    m_oDeliveryAction = oDeliveryAction;
                    m_oMessageFilter = oMessageFilter;
                }
                else
                {
                    m_oWeakDeliveryAction = new WeakReference<Action<TMessage>>(oDeliveryAction);
                    m_oWeakMessageFilter = new WeakReference<Func<TMessage, bool>>(oMessageFilter);
                }
            }

            public bool ShouldAttemptDelivery(ITinyMessage message)
            {
                TMessage oMessage = message as TMessage;
                Action<TMessage> oAction;
                Func<TMessage, bool> oFilter;

                return (oMessage != null) && TryGet(out oAction, out oFilter) && oFilter(oMessage);
            }

            public void Deliver(ITinyMessage message)
            {
                TMessage oMessage = message as TMessage;
                Action<TMessage> oAction;
                Func<TMessage, bool> oFilter;

                if ((oMessage != null) && TryGet(out oAction, out oFilter))
                {
                    oAction(oMessage);
                }
            }

            private bool TryGet(out Action<TMessage> oAction, out Func<TMessage, bool> oFilter)
            {
                if (m_oDeliveryAction != null)
                {
                    oAction = m_oDeliveryAction;
                    oFilter = m_oMessageFilter;
                    return true;
                }
                oFilter = null;
                return m_oWeakDeliveryAction.TryGetTarget(out oAction) && m_oWeakMessageFilter.TryGetTarget(out oFilter);
            }
        }

        private sealed class Entry
        {
            public ITinyMessageProxy Proxy;
            public ITinyMessageSubscription Subscription;
        }

        private readonly object m_oLock = new object();
        private readonly List<Entry> m_oSubscriptions = new List<Entry>();

        #endregion

        #region Subscribe

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, m => true, true, null);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, m => true, true, proxy);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, bool useStrongReferences) where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, m => true, useStrongReferences, null);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, bool useStrongReferences, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, m => true, useStrongReferences, proxy);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter) where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, messageFilter, true, null);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, messageFilter, true, proxy);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, bool useStrongReferences) where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, messageFilter, useStrongReferences, null);
        }

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, Func<TMessage, bool> messageFilter, bool useStrongReferences, ITinyMessageProxy proxy) where TMessage : class, ITinyMessage
        {
            return AddSubscription(deliveryAction, messageFilter, useStrongReferences, proxy);
        }

        private TinyMessageSubscriptionToken AddSubscription<TMessage>(Action<TMessage> oDeliveryAction, Func<TMessage, bool> oMessageFilter, bool bStrong, ITinyMessageProxy oProxy) where TMessage : class, ITinyMessage
        {
            if (oDeliveryAction == null)
            {
                throw new ArgumentNullException("deliveryAction");
            }
            if (oMessageFilter == null)
            {
                throw new ArgumentNullException("messageFilter");
            }

            TinyMessageSubscriptionToken oToken = new TinyMessageSubscriptionToken(this, typeof(TMessage));

            lock (m_oLock)
            {
                m_oSubscriptions.Add(new Entry { Proxy = oProxy, Subscription = new Subscription<TMessage>(oToken, oDeliveryAction, oMessageFilter, bStrong) });
            }
            return oToken;
        }

        public void Unsubscribe<TMessage>(TinyMessageSubscriptionToken subscriptionToken) where TMessage : class, ITinyMessage
        {
            Unsubscribe(subscriptionToken);
        }

        internal void Unsubscribe(TinyMessageSubscriptionToken oToken)
        {
            if (oToken == null)
            {
                throw new ArgumentNullException("subscriptionToken");
            }

            lock (m_oLock)
            {
                m_oSubscriptions.RemoveAll(e => ReferenceEquals(e.Subscription.SubscriptionToken, oToken));
            }
        }

        #endregion

        #region Publish

        /// <summary>
        /// Delivers on the calling thread. A subscriber that throws does not stop delivery to the
        /// others.
        /// </summary>
        public void Publish<TMessage>(TMessage message) where TMessage : class, ITinyMessage
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            List<Entry> oTargets;
            lock (m_oLock)
            {
                oTargets = m_oSubscriptions.ToList();
            }

            foreach (Entry oEntry in oTargets)
            {
                try
                {
                    // The filter runs here, outside the lock and inside the catch, so a filter
                    // that throws only skips that subscriber. TinyMessenger evaluates filters
                    // while holding its lock, where such a throw leaves Publish.
                    if (oEntry.Subscription.ShouldAttemptDelivery(message))
                    {
                        if (oEntry.Proxy != null)
                        {
                            oEntry.Proxy.Deliver(message, oEntry.Subscription);
                        }
                        else
                        {
                            oEntry.Subscription.Deliver(message);
                        }
                    }
                }
                catch (Exception)
                {
                    // A failing subscriber is skipped.
                }
            }
        }

        public void PublishAsync<TMessage>(TMessage message) where TMessage : class, ITinyMessage
        {
            PublishAsync(message, null);
        }

        /// <summary>
        /// The callback gets the finished publish task as its IAsyncResult.
        /// </summary>
        public void PublishAsync<TMessage>(TMessage message, AsyncCallback callback) where TMessage : class, ITinyMessage
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            Task oTask = Task.Run(() => Publish(message));

            if (callback != null)
            {
                oTask.ContinueWith(t => callback(t));
            }
        }

        #endregion
    }
}
