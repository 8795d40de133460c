/*
 * Endpoint class for the patrol-job cancel call; the RangerPatrolJobService base constructor runs
 * before this one, which then sets MethodUrlSegment to "cancel".
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using BririDex.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.Common;

using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Cancel
{
	/// <summary>
	/// Cancels the given job.
	/// </summary>
	public class CancelService : RangerPatrolJobService
    {
		protected const string METHOD_URL_SEGMENT = "cancel";

		public CancelService( )
		{
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[CancelService:CancelService]");
						
			MethodUrlSegment = METHOD_URL_SEGMENT;
		}
    }
}
