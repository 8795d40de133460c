using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.GetByID;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Patrols.OutboxMessages
{
    /// <summary>
    /// Queued request to fetch a stored patrol the host changed; it is the GetByID request payload itself.
    /// </summary>
    public class PatrolUpdatedOutboxMessage : GetByIDRequestPayload { }
}
