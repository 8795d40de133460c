/*
 * Reply body of the tow-job status call: a Context with thread and session IDs and a Status with
 * the status ID and its time, each read from its named key.
 */
using BririDex.Shared.Core.Collections;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.HandleTowJobStatus
{
	/// <summary>
	/// <code>
	/// {
	///   Context: TowJobStatusContextDataObject,
	///   Status: TowJobStatusStatusDataObject
	/// }
	/// </code>
	/// </summary>
	public class HandleTowJobStatusResponsePayload : RangerResponsePayload
    {
    	/// <summary>
    	/// The constructor creates neither block, so each one is null when the reply omits its key.
    	/// </summary>
    	[JsonProperty(PropertyName = "Context")]
    	public TowJobStatusContextDataObject Context { get; set; }

        [JsonProperty(PropertyName = "Status")]
        public TowJobStatusStatusDataObject Status { get; set; }
		
		public HandleTowJobStatusResponsePayload()
		{
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[HandleTowJobStatusResponsePayload:HandleTowJobStatusResponsePayload]");
	    }
    }
}
