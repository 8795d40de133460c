/*
 * Request wrapper for the violation save call; req exposes the inherited Payload as
 * SaveRequestPayload for callers to fill.
 */
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Save {

	/// <summary>
	/// Saves (create/update) the given violation.
	/// </summary>
	public class SaveRequest : RangerRequest<SaveRequestPayload>	    {

		public SaveRequestPayload req {
			get {
				return Payload;
			}
		}

		public SaveRequest() {
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[SaveRequest:SaveRequest]");
		}
	    }
}
