using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.Common
{
    /// <summary>
    /// Base of every response payload; carries the host status of the call. A reply without
    /// ErrorInfo counts as a success.
    /// </summary>
    public class RangerResponsePayload
    {
        public ErrorInfoDataObject ErrorInfo { get; set; }


        public RangerResponsePayload()
        {
            Logger.Trace("[RangerResponsePayload:RangerResponsePayload]");
        }
    }
}
