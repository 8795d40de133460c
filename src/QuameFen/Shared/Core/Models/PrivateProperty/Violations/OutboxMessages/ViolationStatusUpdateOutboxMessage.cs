using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveStatus;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Violations.OutboxMessages
{
    /// <summary>
    /// Queued message body of a violation status change; it is the SaveStatus request payload itself.
    /// </summary>
    public class ViolationStatusUpdateOutboxMessage : SaveStatusRequestPayload { }
}
