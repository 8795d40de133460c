/*
 * Carries the one numeric id that a lot-counts-by-company request sends.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotCountsByCompany
{
	public class ListLotCountsByCompanyRequestPayload : RangerRequestPayload
	{
		public long id { get; set; }


		public ListLotCountsByCompanyRequestPayload()
			: base()
		{
			Logger.Trace ("[ListLotCountsByCompanyRequestPayload:ListLotCountsByCompanyRequestPayload]");
			
			// Set explicitly to 0, the long default, until the caller assigns it.
			id = 0;
		}
	}
}
