using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveStatus;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Patrols.OutboxMessages
{
    /// <summary>
    /// Queued message body of a patrol status change; it is the SaveStatus request payload itself.
    /// </summary>
    public class PatrolStatusUpdateOutboxMessage : SaveStatusRequestPayload { }
}
