/*
 * Binds the shared response type to GetPlateStatusResponsePayload, so a plate-status reply is read
 * through that payload class.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.GetPlateStatus
{
	public class GetPlateStatusResponse : RangerResponse<GetPlateStatusResponsePayload>
	{
		public GetPlateStatusResponse()
			: base()
		{
			Logger.Trace ("[GetPlateStatusResponse:GetPlateStatusResponse]");
		}
	}
}
