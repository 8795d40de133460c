/*
 * Endpoint class for the violation status save call. Its "saveStatus" method segment is the same
 * string the patrol-job SaveStatusService uses, so the two classes differ only in their base
 * class, which is RangerViolationService here.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using BririDex.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.Common;

using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveStatus
{
	/// <summary>
	/// Saves the status of the given violation.
	/// </summary>
	public class SaveStatusService : RangerViolationService
    {
		protected const string METHOD_URL_SEGMENT = "saveStatus";

		public SaveStatusService()
		{
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[SaveStatusService:SaveStatusService]");
						
			MethodUrlSegment = METHOD_URL_SEGMENT;
		}
    }
}
