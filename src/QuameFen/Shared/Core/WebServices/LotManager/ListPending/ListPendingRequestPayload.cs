/*
 * Sends only the session id for listPending; no job or lot is chosen here.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListPending
{
    public class ListPendingRequestPayload : RangerRequestPayload
    {
        /// <summary>
        /// Defaults to 0 until assigned.
        /// </summary>
        public long SessionID { get; set; }


        public ListPendingRequestPayload()
            : base()
        {
            Logger.Trace("[ListPendingRequestPayload:ListPendingRequestPayload]");
        }
    }
}
