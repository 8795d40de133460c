/*
 * Reply body for the patrol-job save-status call; it holds the patrol jobs read from the
 * "PatrolJobs" key.
 */
using System.Collections.Generic;
using BririDex.Shared.Core.Collections;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveStatus
{
	/// <summary>
	/// <code>
	/// {
	///     "status": {
	///         "PatrolJobs": <array[]>PatrolJobDataObject
	///     }
	/// }
	/// </code>
	/// </summary>
	public class SaveStatusResponsePayload : RangerResponsePayload
    {
		/// <summary>
		/// The constructor does not create this list, so it is null rather than empty when the
		/// reply lacks a PatrolJobs key; check for null before iterating.
		/// </summary>
		[JsonProperty(PropertyName = "PatrolJobs")]
		public List<PatrolDataObject> PatrolJobs { get; set; }
		
		public SaveStatusResponsePayload()
		{
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[SaveStatusResponsePayload:SaveStatusResponsePayload]");
	    }
    }
}
