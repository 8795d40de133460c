/*
 * Outbox message type that is the notification transfer request payload itself, unchanged.
 */
using QuameFen.Shared.Core.WebServices.PrivateProperty.CommsService.TransferNotificationToDevice;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Notifications.OutboxMessages
{
    public class NotificationToDeviceOutboxMessage : TransferNotificationToDeviceRequestPayload { }
}
