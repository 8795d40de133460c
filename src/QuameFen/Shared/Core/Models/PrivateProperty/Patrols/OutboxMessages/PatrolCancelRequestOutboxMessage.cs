using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Cancel;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Patrols.OutboxMessages
{
    /// <summary>
    /// Queued request to cancel a patrol job; it is the Cancel request payload itself.
    /// </summary>
    public class PatrolCancelRequestOutboxMessage : CancelRequestPayload { }
}
