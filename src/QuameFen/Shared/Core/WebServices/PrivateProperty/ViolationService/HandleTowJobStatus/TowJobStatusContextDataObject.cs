/*
 * Context block of a tow-job status reply; it holds a thread ID and a session ID as longs, each 0
 * when the reply omits it.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using Newtonsoft.Json;
using BririDex.Shared.Core.Tasks;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.HandleTowJobStatus
{
	public class TowJobStatusContextDataObject : BaseJsonObject
	{
        [JsonProperty(PropertyName = "ThreadID")]
        public long ThreadID { get; set; }

        [JsonProperty(PropertyName = "SessionID")]
        public long SessionID { get; set; }
    }
}
