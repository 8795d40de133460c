/*
 * Reply payload of discharge, passed to onSuccess only when ErrorInfo is absent or has Code 0.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Discharge
{
    /// <summary>
    /// The job now discharged.
    /// </summary>
    public class DischargeResponsePayload : RangerResponsePayload
    {
        /// <summary>
        /// Keeps its default of 0 when the reply omits it.
        /// </summary>
        public long JobID { get; set; }


        public DischargeResponsePayload()
            : base()
        {
            Logger.Trace("[DischargeResponsePayload:DischargeResponsePayload]");
        }
    }
}
