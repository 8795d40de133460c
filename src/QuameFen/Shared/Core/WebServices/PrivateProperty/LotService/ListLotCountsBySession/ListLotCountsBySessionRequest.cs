/*
 * Wraps a lot-counts-by-session payload in the shared request type; req returns the inherited
 * Payload so callers can set SessionID directly.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotCountsBySession
{
	public class ListLotCountsBySessionRequest : RangerRequest<ListLotCountsBySessionRequestPayload>
	{
		// Convenience property
		public ListLotCountsBySessionRequestPayload req { get { return Payload; } }
		

		public ListLotCountsBySessionRequest()
			: base()
		{
			Logger.Trace ("[ListLotCountsBySessionRequest:ListLotCountsBySessionRequest]");
		}
	}
}
