using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;
using Newtonsoft.Json;
using BririDex.Shared.Core.WebServices;
using System;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Cancel {

	/// <summary>
	/// <code>
	/// {
	///     "JobID": 15,
	///     "Version": "<string>",
	///     "Reason":"testing",
	///     "Username": "<string>",
	/// }
	/// 
	/// Notes:
	///  - If a PropertyKey is supplied, on success the service will notify all connected users of the property
	///  
	/// </code>
	/// </summary>
    public class CancelRequestPayload : RangerRequestPayload    {

        /// <summary>
        /// Never set in the constructor, so an unset JobID is sent as 0.
        /// </summary>
        [JsonProperty(PropertyName = "JobID")]
	    public long JobID { get; set; }

        [JsonProperty(PropertyName = "Reason")]
        public string Reason { get; set; }

        [JsonProperty(PropertyName = "Username")]
        public string Username { get; set; }

	    public CancelRequestPayload( ) {
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[CancelRequestPayload:CancelRequestPayload]");
	    }
	}
}
