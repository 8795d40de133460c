/*
 * Request body for the batch cancel call: a list of job IDs under the key "Int".
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;
using Newtonsoft.Json;
using BririDex.Shared.Core.WebServices;
using System.Collections.Generic;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.CancelJobs {
	public class CancelJobsRequestPayload : RangerRequestPayload    {

		[JsonProperty(PropertyName = "Int")]
		public List<long> Int { get; set; }

		public CancelJobsRequestPayload() {
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[CancelJobsRequestPayload:CancelJobsRequestPayload]");
			
			// Starting with an empty list lets callers Add IDs without a null check, and an
			// untouched payload carries an empty list.
			Int = new List<long>();
	    }
	}
}
