using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Update;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Violations.OutboxMessages
{
    /// <summary>
    /// Queued message body of a violation detail change; it is the Update request payload itself.
    /// </summary>
    public class ViolationDetailUpdateOutboxMessage : UpdateRequestPayload { }
}
