/*
 * Response wrapper for the batch cancel call, typed to CancelJobsResponsePayload, which adds no
 * fields.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;
using Newtonsoft.Json;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.CancelJobs
{
	public class CancelJobsResponse : RangerResponse<CancelJobsResponsePayload>
    {
		public CancelJobsResponse()
		{
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[CancelJobsResponse:CancelJobsResponse]");
		}
    }
}
