/*
 * Request body for the save-from-session call: a session ID, a company lot ID and a flag covering
 * all lots in the property.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;
using Newtonsoft.Json;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Common;


namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveFromSession {
	/// <summary>
	/// <code>
	/// {
	///      SessionID: <long | required>,
	///      CompanyLotID: <Long | required >
	///      AllLotsInProperty: <bool | optional>
	/// }
	/// </code>
	/// </summary>
	public class SaveFromSessionRequestPayload : RangerRequestPayload    {
        [JsonProperty(PropertyName = "SessionID")]
	    public long SessionID { get; set; }

        [JsonProperty(PropertyName = "CompanyLotID")]
	    public long CompanyLotID { get; set; }

        [JsonProperty(PropertyName = "AllLotsInProperty")]
	    public bool AllLotsInProperty { get; set; }

		public SaveFromSessionRequestPayload() {
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[SaveFromSessionRequestPayload:SaveFromSessionRequestPayload]");
			
			// These assignments restate the language defaults (0, 0, false). A payload sent
			// without setting them therefore carries zero IDs and the flag off, even though the
			// summary marks both IDs as required.
			SessionID = 0;
			CompanyLotID = 0;
			AllLotsInProperty = false;
	    }
	}
}
