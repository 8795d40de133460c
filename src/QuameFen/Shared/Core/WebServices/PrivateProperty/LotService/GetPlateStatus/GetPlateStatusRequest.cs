/*
 * Wraps a GetPlateStatusRequestPayload in the shared request type and adds a short req property
 * that returns the inherited Payload.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.GetPlateStatus
{
	public class GetPlateStatusRequest : RangerRequest<GetPlateStatusRequestPayload>
	{
		// Convenience property
		public GetPlateStatusRequestPayload req { get { return Payload; } }
		

		public GetPlateStatusRequest()
			: base()
		{
			Logger.Trace ("[GetPlateStatusRequest:GetPlateStatusRequest]");
		}
	}
}
