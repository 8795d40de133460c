/*
 * Carries the message ID stored alongside each notification outbox entry.
 */
namespace QuameFen.Shared.Core.Models.PrivateProperty.Notifications.OutboxMessages
{
    public class NotificationOutboxContext
    {
        public long MessageID { get; set; }
    }
}
