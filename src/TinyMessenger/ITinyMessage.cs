namespace TinyMessenger
{
    /// <summary>
    /// Base interface for TinyMessages
    /// </summary>
    public interface ITinyMessage
    {
        /// <summary>
        /// Sender of the message (or null if not supported by the message implementation)
        /// </summary>
        object Sender { get; }
    }
}
