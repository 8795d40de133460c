/*
 * Body of closeAllInventoryChecks, sent as "req". Only the session is given, so no individual
 * check or lot is named in the call.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.CloseAllInventoryChecks
{
    public class CloseAllInventoryChecksRequestPayload : RangerRequestPayload
    {
        public long SessionID { get; set; }


        public CloseAllInventoryChecksRequestPayload()
            : base()
        {
            Logger.Trace("[CloseAllInventoryChecksRequestPayload:CloseAllInventoryChecksRequestPayload]");
        }
    }
}
