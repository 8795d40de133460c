using BririDex.Shared.Core.Diagnostics;
using Newtonsoft.Json;

namespace QuameFen.Shared.Core.WebServices.Common
{
    /// <summary>
    /// Request envelope. Payload itself is not serialized; every subclass exposes it as "req", so
    /// the body sent is {"req": {...payload fields...}}.
    /// </summary>
    public class RangerRequest<TPayload> where TPayload : RangerRequestPayload
    {
        [JsonIgnore]
        public TPayload Payload { get; set; }


        public RangerRequest()
        {
            Logger.Trace("[RangerRequest:RangerRequest]");
        }
    }
}
