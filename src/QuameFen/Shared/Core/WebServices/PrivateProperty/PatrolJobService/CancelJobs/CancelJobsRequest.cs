/*
 * Request wrapper for the batch cancel call; req exposes the inherited Payload as
 * CancelJobsRequestPayload.
 */
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.CancelJobs {
	public class CancelJobsRequest : RangerRequest<CancelJobsRequestPayload>	    {

		public CancelJobsRequestPayload req {
			get {
				return Payload;
			}
		}

		public CancelJobsRequest() {
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[CancelJobsRequest:CancelJobsRequest]");
		}
	    }
}
