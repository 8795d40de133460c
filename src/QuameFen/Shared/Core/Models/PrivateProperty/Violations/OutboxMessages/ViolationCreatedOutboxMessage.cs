using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Save;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Violations.OutboxMessages
{
    /// <summary>
    /// Queued message body of a new (offline) violation; it is the Save request payload itself.
    /// </summary>
    public class ViolationCreatedOutboxMessage : SaveRequestPayload { }
}
