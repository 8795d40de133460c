/*
 * Carries only the session id; unlike the job-level lists, no job id is sent for
 * listDischargeable.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListDischargeable
{
    public class ListDischargeableRequestPayload : RangerRequestPayload
    {
        /// <summary>
        /// A new payload holds 0 until the caller assigns the session.
        /// </summary>
        public long SessionID { get; set; }


        public ListDischargeableRequestPayload()
            : base()
        {
            Logger.Trace("[ListDischargeableRequestPayload:ListDischargeableRequestPayload]");
        }
    }
}
