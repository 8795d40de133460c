/*
 * Endpoint class for the violation save call: after the RangerViolationService constructor sets
 * the base URL, this one sets MethodUrlSegment to "save". The separate "update" method segment is
 * set in UpdateService.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using BririDex.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.Common;

using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Save
{
	/// <summary>
	/// Saves the given violation.
	/// </summary>
	public class SaveService : RangerViolationService
    {
		protected const string METHOD_URL_SEGMENT = "save";

		public SaveService()
		{
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[SaveService:SaveService]");
						
			MethodUrlSegment = METHOD_URL_SEGMENT;
		}
    }
}
