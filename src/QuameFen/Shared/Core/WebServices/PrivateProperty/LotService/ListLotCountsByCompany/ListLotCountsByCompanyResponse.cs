/*
 * Binds the shared response type to ListLotCountsByCompanyResponsePayload, so a lot-counts reply
 * is read through that class.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotCountsByCompany
{
	public class ListLotCountsByCompanyResponse : RangerResponse<ListLotCountsByCompanyResponsePayload>
	{
		public ListLotCountsByCompanyResponse()
			: base()
		{
			Logger.Trace ("[ListLotCountsByCompanyResponse:ListLotCountsByCompanyResponse]");
		}
	}
}
