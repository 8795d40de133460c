using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveFromSession;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Patrols.OutboxMessages
{
    /// <summary>
    /// Queued request to assign a lot's patrol to this session; it is the SaveFromSession request payload itself.
    /// </summary>
    public class PatrolAssignmentRequestOutboxMessage : SaveFromSessionRequestPayload { }
}
