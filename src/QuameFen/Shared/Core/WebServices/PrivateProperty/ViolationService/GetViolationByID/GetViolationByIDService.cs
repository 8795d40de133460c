/*
 * Endpoint class for the get-violation-by-ID call: the RangerViolationService constructor sets the
 * violation service base URL first, then this constructor sets MethodUrlSegment to
 * "getViolationByID".
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using BririDex.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.Common;

using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.GetViolationByID
{
	/// <summary>
	/// Gets the violations by their given ID's.
	/// </summary>
	public class GetViolationByIDService : RangerViolationService
    {
		protected const string METHOD_URL_SEGMENT = "getViolationByID";

		public GetViolationByIDService()
		{
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[GetViolationByIDService:GetViolationByIDService]");
						
			MethodUrlSegment = METHOD_URL_SEGMENT;
		}
    }
}
