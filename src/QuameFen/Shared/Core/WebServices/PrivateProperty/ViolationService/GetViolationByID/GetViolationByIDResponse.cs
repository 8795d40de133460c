/*
 * Response wrapper for the get-violation-by-ID call, typed to GetViolationByIDResponsePayload,
 * which holds the list of violations read from the reply.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;
using Newtonsoft.Json;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.GetViolationByID
{
	/// <summary>
	/// Response - Gets the violations by ID.
	/// </summary>
	public class GetViolationByIDResponse : RangerResponse<GetViolationByIDResponsePayload>
    {
		public GetViolationByIDResponse()
		{
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[GetViolationByIDResponse:GetViolationByIDResponse]");
		}
    }
}
