/*
 * Sets up the lot service base for listLotsAndPropertiesBySession by storing that name in
 * MethodUrlSegment after the base constructor has run.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotsAndPropertiesBySession
{
	public class ListLotsAndPropertiesBySessionService : RangerLotService
	{
		protected const string METHOD_URL_SEGMENT = @"listLotsAndPropertiesBySession";
		

		public ListLotsAndPropertiesBySessionService()
			: base()
		{
			Logger.Trace ("[ListLotsAndPropertiesBySessionService:ListLotsAndPropertiesBySessionService]");

			MethodUrlSegment = METHOD_URL_SEGMENT;
		}
	}
}
