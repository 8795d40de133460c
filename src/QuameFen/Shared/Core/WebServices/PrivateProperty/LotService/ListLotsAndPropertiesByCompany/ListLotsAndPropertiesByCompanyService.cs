/*
 * Sets up the lot service base for listLotsAndPropertiesByCompany by storing that name in
 * MethodUrlSegment once the base constructor has run.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotsAndPropertiesByCompany
{
	public class ListLotsAndPropertiesByCompanyService : RangerLotService
	{
		protected const string METHOD_URL_SEGMENT = @"listLotsAndPropertiesByCompany";
		

		public ListLotsAndPropertiesByCompanyService()
			: base()
		{
			Logger.Trace ("[ListLotsAndPropertiesByCompanyService:ListLotsAndPropertiesByCompanyService]");

			MethodUrlSegment = METHOD_URL_SEGMENT;
		}
	}
}
