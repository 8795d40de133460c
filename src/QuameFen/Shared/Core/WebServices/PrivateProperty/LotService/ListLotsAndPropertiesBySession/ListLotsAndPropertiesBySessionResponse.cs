/*
 * Binds the shared response type to ListLotsAndPropertiesBySessionResponsePayload, so a by-session
 * lots-and-properties reply is read through that class.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotsAndPropertiesBySession
{
	public class ListLotsAndPropertiesBySessionResponse : RangerResponse<ListLotsAndPropertiesBySessionResponsePayload>
	{
		public ListLotsAndPropertiesBySessionResponse()
			: base()
		{
			Logger.Trace ("[ListLotsAndPropertiesBySessionResponse:ListLotsAndPropertiesBySessionResponse]");
		}
	}
}
