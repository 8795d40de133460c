/*
 * Sets up the lot service base for listLotCountsBySession by storing that name in MethodUrlSegment
 * after the base constructor has finished.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotCountsBySession
{
	public class ListLotCountsBySessionService : RangerLotService
	{
		protected const string METHOD_URL_SEGMENT = @"listLotCountsBySession";
		

		public ListLotCountsBySessionService()
			: base()
		{
			Logger.Trace ("[ListLotCountsBySessionService:ListLotCountsBySessionService]");

			MethodUrlSegment = METHOD_URL_SEGMENT;
		}
	}
}
