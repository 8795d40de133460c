using BririDex.Shared.Core.Diagnostics;
using Newtonsoft.Json;

namespace QuameFen.Shared.Core.WebServices.Common
{
    /// <summary>
    /// Response envelope. The host wraps the payload in "d", as ASMX script services do:
    /// {"d": {...payload fields..., "ErrorInfo": {"Code": 0, "Description": ""}}}.
    /// </summary>
    public class RangerResponse<TPayload> where TPayload : RangerResponsePayload
    {
        [JsonProperty(PropertyName = "d")]
        public TPayload Payload { get; set; }


        public RangerResponse()
        {
            Logger.Trace("[RangerResponse:RangerResponse]");
        }
    }
}
