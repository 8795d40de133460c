/*
 * Body of getTowStatus, sent as "req": the session and the single tow job whose dropped and
 * cleared times are requested.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.GetTowStatus
{
    public class GetTowStatusRequestPayload : RangerRequestPayload
    {
        public long SessionID { get; set; }
        public long JobID { get; set; }


        public GetTowStatusRequestPayload()
            : base()
        {
            Logger.Trace("[GetTowStatusRequestPayload:GetTowStatusRequestPayload]");
        }
    }
}
