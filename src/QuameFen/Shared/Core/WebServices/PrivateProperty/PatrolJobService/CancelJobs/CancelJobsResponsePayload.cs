/*
 * Payload for the batch cancel reply. It declares no properties beyond RangerResponsePayload, so
 * no per-job results are read from the body.
 */
using BririDex.Shared.Core.Collections;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.CancelJobs
{
	public class CancelJobsResponsePayload : RangerResponsePayload
    {
		public CancelJobsResponsePayload()
		{
			BririDex.Shared.Core.Diagnostics.Logger.Trace("[CancelJobsResponsePayload:CancelJobsResponsePayload]");
	    }
    }
}
