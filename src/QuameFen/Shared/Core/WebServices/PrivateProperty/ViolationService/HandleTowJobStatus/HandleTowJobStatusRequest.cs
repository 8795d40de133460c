using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.HandleTowJobStatus {

	/// <summary>
	/// Saves the tow job status of the given violation.
	/// </summary>
	public class HandleTowJobStatusRequest : RangerRequest<HandleTowJobStatusRequestPayload>	    {

		/// <summary>
		/// Exposes the payload as req for serialization.
		/// </summary>
		public HandleTowJobStatusRequestPayload req {
			get {
				return Payload;
			}
		}

		public HandleTowJobStatusRequest() {
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[HandleTowJobStatusRequest:HandleTowJobStatusRequest]");
		}
	    }
}
