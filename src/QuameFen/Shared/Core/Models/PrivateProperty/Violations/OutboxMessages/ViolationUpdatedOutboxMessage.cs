using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.GetViolationByID;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Violations.OutboxMessages
{
    /// <summary>
    /// Queued request to fetch a violation the host changed; it is the GetViolationByID request payload itself.
    /// </summary>
    public class ViolationUpdatedOutboxMessage : GetViolationByIDRequestPayload { }
}
