using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveStatus {

	/// <summary>
	/// Saves the status on the given patrol job.
	/// </summary>
	public class SaveStatusRequest : RangerRequest<SaveStatusRequestPayload>	    {

		/// <summary>
		/// Exposes the payload as req for serialization.
		/// </summary>
		public SaveStatusRequestPayload req {
			get { return Payload; }
		}

		public SaveStatusRequest( ) {
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[SaveStatusRequest:SaveStatusRequest]");
		}
	}
}
