/*
 * Request wrapper for the save-from-session call; req is a read-only view of the inherited
 * Payload, typed as SaveFromSessionRequestPayload, and callers fill the body through it.
 */
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveFromSession {

	/// <summary>
	/// Saves a patrol schedule to a job.
	/// </summary>
	public class SaveFromSessionRequest : RangerRequest<SaveFromSessionRequestPayload>	    {

		public SaveFromSessionRequestPayload req {
			get {
				return Payload;
			}
		}

		public SaveFromSessionRequest() {
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[SaveFromSessionRequest:SaveFromSessionRequest]");
		}
	    }
}
