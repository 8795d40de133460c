/*
 * Names, by session and job, the job whose holds listHolds returns.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListHolds
{
    public class ListHoldsRequestPayload : RangerRequestPayload
    {
        public long SessionID { get; set; }
        /// <summary>
        /// An unset JobID is sent as the long default 0.
        /// </summary>
        public long JobID { get; set; }


        public ListHoldsRequestPayload()
            : base()
        {
            Logger.Trace("[ListHoldsRequestPayload:ListHoldsRequestPayload]");
        }
    }
}
