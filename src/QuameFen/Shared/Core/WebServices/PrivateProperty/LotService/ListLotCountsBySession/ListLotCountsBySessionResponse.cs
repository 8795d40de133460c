/*
 * Binds the shared response type to ListLotCountsBySessionResponsePayload, so a by-session
 * lot-counts reply is read through that class.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotCountsBySession
{
	public class ListLotCountsBySessionResponse : RangerResponse<ListLotCountsBySessionResponsePayload>
	{
		public ListLotCountsBySessionResponse()
			: base()
		{
			Logger.Trace ("[ListLotCountsBySessionResponse:ListLotCountsBySessionResponse]");
		}
	}
}
