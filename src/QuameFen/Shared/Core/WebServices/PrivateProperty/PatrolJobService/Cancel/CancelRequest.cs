/*
 * Request wrapper for the patrol-job cancel call; req returns the inherited Payload, typed as
 * CancelRequestPayload.
 */
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Cancel {

	/// <summary>
	/// Cancels the given job.
	/// </summary>
	public class CancelRequest : RangerRequest<CancelRequestPayload>	    {

		public CancelRequestPayload req {
			get { return Payload; }
		}

		public CancelRequest( ) {
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[CancelRequest:CancelRequest]");
		}
	}
}
