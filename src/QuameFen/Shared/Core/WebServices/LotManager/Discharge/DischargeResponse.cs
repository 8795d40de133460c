/*
 * Binds the discharge reply: the host's "d" object is read into a DischargeResponsePayload holding
 * the discharged JobID and the shared ErrorInfo.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Discharge
{
    /// <summary>
    /// Typed response for discharge.
    /// </summary>
    public class DischargeResponse : RangerResponse<DischargeResponsePayload>
    {
        public DischargeResponse()
            : base()
        {
            Logger.Trace("[DischargeResponse:DischargeResponse]");
        }
    }
}
