namespace TinyMessenger
{
    /// <summary>
    /// Lets you publish and subscribe to messages that has a <see cref="ITinyMessage"/> as a gateway.
    /// </summary>
    public interface ITinyMessageProxy
    {
        /// <summary>
        /// Receives both the message and the subscription, so the proxy chooses when delivery
        /// happens.
        /// </summary>
        void Deliver(ITinyMessage message, ITinyMessageSubscription subscription);
    }
}
