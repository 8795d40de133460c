/*
 * Body of discharge, sent as "req": the session, the stored job and a comment.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Discharge
{
    public class DischargeRequestPayload : RangerRequestPayload
    {
        public long SessionID { get; set; }
        /// <summary>
        /// Identifies the stored job; the reply returns the discharged job's JobID.
        /// </summary>
        public long JobID { get; set; }
        public string Comment { get; set; }


        public DischargeRequestPayload()
            : base()
        {
            Logger.Trace("[DischargeRequestPayload:DischargeRequestPayload]");
        }
    }
}
