using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.HandleTowJobStatus;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Violations.OutboxMessages
{
    /// <summary>
    /// Queued message body of a tow job status change; it is the HandleTowJobStatus request payload itself.
    /// </summary>
    public class ViolationTowJobStatusUpdateOutboxMessage : HandleTowJobStatusRequestPayload { }
}
