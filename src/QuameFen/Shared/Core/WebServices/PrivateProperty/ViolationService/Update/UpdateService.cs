/*
 * Endpoint class for the violation update call: the RangerViolationService constructor sets the
 * base URL first, then this constructor sets MethodUrlSegment to "update", separate from
 * SaveService's "save".
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using BririDex.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.Common;

using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Update
{
	/// <summary>
	/// Saves the given violation.
	/// </summary>
	public class UpdateService : RangerViolationService
    {
		protected const string METHOD_URL_SEGMENT = "update";

		public UpdateService()
		{
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[UpdateService:UpdateService]");
						
			MethodUrlSegment = METHOD_URL_SEGMENT;
		}
    }
}
