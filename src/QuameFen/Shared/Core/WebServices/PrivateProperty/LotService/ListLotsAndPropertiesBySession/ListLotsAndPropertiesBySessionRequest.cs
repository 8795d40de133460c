/*
 * Wraps a lots-and-properties-by-session payload in the shared request type; req returns the
 * inherited Payload, so callers can write request.req.SessionID.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotsAndPropertiesBySession
{
	public class ListLotsAndPropertiesBySessionRequest : RangerRequest<ListLotsAndPropertiesBySessionRequestPayload>
	{
		// Convenience property
		public ListLotsAndPropertiesBySessionRequestPayload req { get { return Payload; } }
		

		public ListLotsAndPropertiesBySessionRequest()
			: base()
		{
			Logger.Trace ("[ListLotsAndPropertiesBySessionRequest:ListLotsAndPropertiesBySessionRequest]");
		}
	}
}
