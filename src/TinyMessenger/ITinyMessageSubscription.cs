namespace TinyMessenger
{
    /// <summary>
    /// Provides TinyMessage subscription management
    /// </summary>
    public interface ITinyMessageSubscription
    {
        /// <summary>
        /// Subscription token
        /// </summary>
        TinyMessageSubscriptionToken SubscriptionToken { get; }

        /// <summary>
        /// Whether it should attempt to deliver the message
        /// </summary>
        /// <param name="message">Message</param>
        /// <returns>True if the message should be delivered, otherwise false</returns>
        bool ShouldAttemptDelivery(ITinyMessage message);

        /// <summary>
        /// Deliver a message
        /// </summary>
        /// <param name="message">Message</param>
        void Deliver(ITinyMessage message);
    }
}
