using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveStatus;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Patrols.OutboxMessages
{
    /// <summary>
    /// Queued UNASSIGNED status of a patrol taken from this device; it is the SaveStatus request payload itself.
    /// </summary>
    public class PatrolUnassignedOutboxMessage : SaveStatusRequestPayload { }
}
