/*
 * Wraps a lots-and-properties-by-company payload in the shared request type; req returns the
 * inherited Payload, so callers can write request.req.id.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotsAndPropertiesByCompany
{
	public class ListLotsAndPropertiesByCompanyRequest : RangerRequest<ListLotsAndPropertiesByCompanyRequestPayload>
	{
		// Convenience property
		public ListLotsAndPropertiesByCompanyRequestPayload req { get { return Payload; } }
		

		public ListLotsAndPropertiesByCompanyRequest()
			: base()
		{
			Logger.Trace ("[ListLotsAndPropertiesByCompanyRequest:ListLotsAndPropertiesByCompanyRequest]");
		}
	}
}
