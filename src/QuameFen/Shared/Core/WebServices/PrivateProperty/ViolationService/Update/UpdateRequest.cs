/*
 * Request wrapper for the violation update call; req returns the inherited Payload typed as
 * UpdateRequestPayload, which the caller fills before sending.
 */
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Update {

	/// <summary>
	/// Saves (create/update) the given violation.
	/// </summary>
	public class UpdateRequest : RangerRequest<UpdateRequestPayload>	    {

		public UpdateRequestPayload req {
			get {
				return Payload;
			}
		}

		public UpdateRequest() {
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[UpdateRequest:UpdateRequest]");
		}
	    }
}
