/*
 * Selects by session and job which history entries listHistory returns.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListHistory
{
    public class ListHistoryRequestPayload : RangerRequestPayload
    {
        public long SessionID { get; set; }
        /// <summary>
        /// Left unassigned, JobID goes out as 0, the long default.
        /// </summary>
        public long JobID { get; set; }


        public ListHistoryRequestPayload()
            : base()
        {
            Logger.Trace("[ListHistoryRequestPayload:ListHistoryRequestPayload]");
        }
    }
}
