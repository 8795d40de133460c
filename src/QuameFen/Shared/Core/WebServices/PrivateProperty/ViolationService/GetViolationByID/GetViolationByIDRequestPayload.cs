/*
 * Request body for fetching violations by ID: one ID under the key "ID".
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;
using Newtonsoft.Json;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.GetViolationByID {

	/// <summary>
	/// <code>
	/// {
	///   ID: <long>,
	/// }
	/// </code>
	/// </summary>
	public class GetViolationByIDRequestPayload : RangerRequestPayload    {
		[JsonProperty(PropertyName = "ID")]
		public long ID { get; set; }
		
		/// <summary>
		/// ID stays at the long default of 0, and this constructor does not check that a real ID
		/// was set.
		/// </summary>
		public GetViolationByIDRequestPayload() {
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[GetViolationByIDRequestPayload:GetViolationByIDRequestPayload]");
	    }
	}
}
