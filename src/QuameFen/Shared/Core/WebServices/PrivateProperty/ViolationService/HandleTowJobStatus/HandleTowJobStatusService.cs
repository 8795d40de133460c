/*
 * Endpoint class for the tow-job status call on the violation service: the RangerViolationService
 * constructor sets the base URL, then this one sets MethodUrlSegment to "handleTowJobStatus".
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using BririDex.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.Common;

using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.HandleTowJobStatus
{
	/// <summary>
	/// Saves the tow job status of the given violation.
	/// </summary>
	public class HandleTowJobStatusService : RangerViolationService
    {
		protected const string METHOD_URL_SEGMENT = "handleTowJobStatus";

		public HandleTowJobStatusService()
		{
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[HandleTowJobStatusService:HandleTowJobStatusService]");
						
			MethodUrlSegment = METHOD_URL_SEGMENT;
		}
    }
}
