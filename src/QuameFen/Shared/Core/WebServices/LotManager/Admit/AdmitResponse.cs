/*
 * Binds the admit reply: the host's "d" object is read into an AdmitResponsePayload holding the
 * stored JobID and the shared ErrorInfo.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Admit
{
    /// <summary>
    /// Typed response for admit.
    /// </summary>
    public class AdmitResponse : RangerResponse<AdmitResponsePayload>
    {
        public AdmitResponse()
            : base()
        {
            Logger.Trace("[AdmitResponse:AdmitResponse]");
        }
    }
}
