using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.CancelJobs;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Patrols.OutboxMessages
{
    /// <summary>
    /// Queued request to cancel patrol jobs; it is the CancelJobs request payload itself.
    /// </summary>
    public class PatrolCancelJobsRequestOutboxMessage : CancelJobsRequestPayload { }
}
