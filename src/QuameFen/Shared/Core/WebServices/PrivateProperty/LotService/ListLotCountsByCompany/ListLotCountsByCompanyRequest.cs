/*
 * Wraps a lot-counts-by-company payload in the shared request type; req returns the inherited
 * Payload, so callers reach id in fewer steps.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotCountsByCompany
{
	public class ListLotCountsByCompanyRequest : RangerRequest<ListLotCountsByCompanyRequestPayload>
	{
		// Convenience property
		public ListLotCountsByCompanyRequestPayload req { get { return Payload; } }
		

		public ListLotCountsByCompanyRequest()
			: base()
		{
			Logger.Trace ("[ListLotCountsByCompanyRequest:ListLotCountsByCompanyRequest]");
		}
	}
}
