using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;

using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveStatus
{
	/// <summary>
	/// Updates the given job with the received status and status time.
	/// </summary>
	public class SaveStatusService : RangerPatrolJobService
    {
		/// <summary>
		/// Same segment as the violation SaveStatusService, but under the patrol job base URL.
		/// </summary>
		protected const string METHOD_URL_SEGMENT = "saveStatus";

		public SaveStatusService()
		{
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[SaveStatusService:SaveStatusService:1]");

			MethodUrlSegment = METHOD_URL_SEGMENT;
		}
    }
}
