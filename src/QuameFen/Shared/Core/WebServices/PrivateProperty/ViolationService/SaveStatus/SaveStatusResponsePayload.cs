/*
 * Reply body of the violation status save call: ViolationContextDataObject under "Context" and
 * display strings under "Display", unlike the patrol-job version, which returns a PatrolJobs list.
 */
using System.Collections.Generic;
using BririDex.Shared.Core.Collections;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveStatus
{
	/// <summary>
	/// <code>
	/// {
	///   Context: ViolationContextDataObject,
	///   Display: <array[]>
	/// }
	/// </code>
	/// </summary>
	public class SaveStatusResponsePayload : RangerResponsePayload
    {
    	/// <summary>
    	/// The constructor sets neither member, so each is null when its key is absent from the
    	/// reply.
    	/// </summary>
    	[JsonProperty(PropertyName = "Context")]
    	public ViolationContextDataObject Context { get; set; }
    	
		[JsonProperty(PropertyName = "Display")]
		public List<string> Display { get; set; }
		
		public SaveStatusResponsePayload()
		{
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[SaveStatusResponsePayload:SaveStatusResponsePayload]");
	    }
    }
}
