using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.GetByID;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Patrols.OutboxMessages
{
    /// <summary>
    /// Queued request to fetch and store a patrol assigned to this device; it is the GetByID request payload itself.
    /// </summary>
    public class PatrolAssignedOutboxMessage : GetByIDRequestPayload { }
}
