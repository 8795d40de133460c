/*
 * Sends only a session id; listInventoryChecks takes no job or lot selector in this payload.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListInventoryChecks
{
    public class ListInventoryChecksRequestPayload : RangerRequestPayload
    {
        /// <summary>
        /// Holds 0 on a new instance until assigned.
        /// </summary>
        public long SessionID { get; set; }


        public ListInventoryChecksRequestPayload()
            : base()
        {
            Logger.Trace("[ListInventoryChecksRequestPayload:ListInventoryChecksRequestPayload]");
        }
    }
}
