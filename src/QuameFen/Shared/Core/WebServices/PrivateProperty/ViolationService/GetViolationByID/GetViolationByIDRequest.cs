/*
 * Request wrapper for the get-violation-by-ID call; req returns the inherited Payload, typed as
 * GetViolationByIDRequestPayload, where callers set the ID.
 */
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.GetViolationByID {
	/// <summary>
	/// Gets the violations by ID.
	/// </summary>
	public class GetViolationByIDRequest : RangerRequest<GetViolationByIDRequestPayload>	    {
		public GetViolationByIDRequestPayload req {
			get {
				return Payload;
			}
		}

		public GetViolationByIDRequest() {
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[GetViolationByIDRequest:GetViolationByIDRequest]");
		}
	    }
}
