/*
 * Serves as the base for application messages sent through a TinyMessenger hub, which is looked up
 * from the current TinyIoC container on every call. Instances publish themselves either
 * synchronously or asynchronously. The static Subscribe and Unsubscribe pair manages handlers by
 * token. Every hub operation catches and traces exceptions, so a hub that cannot be resolved shows
 * up only as a false return or a null token.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

using System;

using TinyIoC;

using TinyMessenger;

namespace BririDex.Shared.Core.Messenger
{
    public class BaseMessage : TinyMessageBase
    {
        /// <summary>
        /// A null sender is replaced by the string "Sender", so the base class always receives a
        /// non-null sender.
        /// </summary>
        public BaseMessage(Object oSender) : base(oSender ?? "Sender")
        {

        }

        public BaseMessage() : this(null)
        {

        }

        public bool Publish()
        {
            bool bSuccess = false;

            try
            {
                ITinyMessengerHub oMessageHub = TinyIoCContainer.Current.Resolve<ITinyMessengerHub>();

                if (oMessageHub != null)
                {
                    oMessageHub.Publish(this);
                    bSuccess = true;
                }
            }
            catch (Exception E)
            {
                Logger.Trace(String.Format("[BaseMessage:Publish] EXCEPTION E={0}", E));
            }

            Logger.Trace(String.Format("[BaseMessage:Publish] bSuccess={0}", bSuccess));
            return bSuccess;
        }

        /// <summary>
        /// True only means the hub's PublishAsync call returned without throwing; delivery to
        /// subscribers is not awaited here.
        /// </summary>
        public bool PublishAsync()
        {
            bool bSuccess = false;

            try
            {
                ITinyMessengerHub oMessageHub = TinyIoCContainer.Current.Resolve<ITinyMessengerHub>();

                if (oMessageHub != null)
                {
                    oMessageHub.PublishAsync(this);
                    bSuccess = true;
                }
            }
            catch (Exception E)
            {
                Logger.Trace(String.Format("[BaseMessage:PublishAsync] EXCEPTION E={0}", E));
            }

            Logger.Trace(String.Format("[BaseMessage:PublishAsync] bSuccess={0}", bSuccess));
            return bSuccess;
        }

        /// <summary>
        /// Delivers every message of type T by supplying a filter that accepts all of them.
        /// </summary>
        public static TinyMessageSubscriptionToken Subscribe<T>(Action<T> oAction) where T : BaseMessage
        {
            return Subscribe(oAction, (f) => true);
        }

        public static TinyMessageSubscriptionToken Subscribe<T>(Action<T> oDeliveryAction, Func<T, bool> oMessageFilter) where T : BaseMessage
        {
            TinyMessageSubscriptionToken oToken = null;

            try
            {
                ITinyMessengerHub oMessageHub = TinyIoCContainer.Current.Resolve<ITinyMessengerHub>();

                if (oMessageHub != null)
                {
                    // The returned token is the only handle for removing this subscription;
                    // callers must keep it and pass it to Unsubscribe.
                    oToken = oMessageHub.Subscribe(oDeliveryAction, oMessageFilter);
                }
            }
            catch (Exception E)
            {
                Logger.Trace(String.Format("[BaseMessage:Subscribe] EXCEPTION E={0}", E));
            }

            Logger.Trace(String.Format("[BaseMessage:Subscribe] oToken={0}", StringUtilities.ForceString(oToken)));
            return oToken;
        }

        /// <summary>
        /// Disposing the token removes the subscription. A null token, such as the one a failed
        /// Subscribe returns, is ignored.
        /// </summary>
        public static void Unsubscribe(TinyMessageSubscriptionToken oToken)
        {
            if (oToken != null)
            {
                oToken.Dispose();
            }
        }

        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }
    }
}
