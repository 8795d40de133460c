/*
 * Request wrapper for the violation status save call; req returns the inherited Payload typed as
 * this namespace's SaveStatusRequestPayload, not the patrol-job class of the same name.
 */
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveStatus {

	/// <summary>
	/// Saves the status of the given violation.
	/// </summary>
	public class SaveStatusRequest : RangerRequest<SaveStatusRequestPayload>	    {

		public SaveStatusRequestPayload req {
			get {
				return Payload;
			}
		}

		public SaveStatusRequest() {
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[SaveStatusRequest:SaveStatusRequest]");
		}
	    }
}
