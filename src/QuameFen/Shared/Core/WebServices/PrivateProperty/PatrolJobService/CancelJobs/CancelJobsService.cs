/*
 * Endpoint class for the batch cancel call: after the RangerPatrolJobService constructor runs, it
 * sets MethodUrlSegment to "cancelJobs", which is distinct from the single-job "cancel" segment.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using BririDex.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.Common;

using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.CancelJobs
{
	public class CancelJobsService : RangerPatrolJobService
    {
		protected const string METHOD_URL_SEGMENT = "cancelJobs";

		public CancelJobsService()
		{
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[CancelJobsService:CancelJobsService]");
						
			MethodUrlSegment = METHOD_URL_SEGMENT;
		}
    }
}
