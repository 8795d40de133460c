/*
 * Binds the lot service base to the getPlateStatus method by storing that name in MethodUrlSegment
 * once the base constructor has run.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.GetPlateStatus
{
	public class GetPlateStatusService : RangerLotService
	{
		protected const string METHOD_URL_SEGMENT = @"getPlateStatus";
		

		public GetPlateStatusService()
			: base()
		{
			Logger.Trace ("[GetPlateStatusService:GetPlateStatusService]");

			MethodUrlSegment = METHOD_URL_SEGMENT;
		}
	}
}
