/*
 * Reply body of the get-violation-by-ID call: a list of ViolationDataObject under the key
 * "Violations", so a lookup can come back with zero or more entries.
 */
using System.Collections.Generic;
using BririDex.Shared.Core.Collections;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using QuameFen.Shared.Core.WebServices.PrivateProperty.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.GetViolationByID
{
	/// <summary>
	/// <code>
	/// {
	///   Violations: <array[]>ViolationDataObject
	/// }
	/// </code>
	/// </summary>
	public class GetViolationByIDResponsePayload : RangerResponsePayload
    {
		/// <summary>
		/// The constructor does not initialize this list, so it is null when the reply omits the
		/// key.
		/// </summary>
		[JsonProperty(PropertyName = "Violations")]
		public List<ViolationDataObject> Violations { get; set; }
		
		public GetViolationByIDResponsePayload()
		{
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[GetViolationByIDResponsePayload:GetViolationByIDResponsePayload]");
	    }
    }
}
