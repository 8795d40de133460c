/*
 * Sets up the lot service base for the listLotCountsByCompany method by storing that name in
 * MethodUrlSegment once the base constructor has finished.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotCountsByCompany
{
	public class ListLotCountsByCompanyService : RangerLotService
	{
		protected const string METHOD_URL_SEGMENT = @"listLotCountsByCompany";
		

		public ListLotCountsByCompanyService()
			: base()
		{
			Logger.Trace ("[ListLotCountsByCompanyService:ListLotCountsByCompanyService]");

			MethodUrlSegment = METHOD_URL_SEGMENT;
		}
	}
}
