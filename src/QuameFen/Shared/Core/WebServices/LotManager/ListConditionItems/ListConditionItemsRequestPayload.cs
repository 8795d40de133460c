/*
 * Carries the session and job identifiers that select whose condition items a listConditionItems
 * request returns.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListConditionItems
{
    public class ListConditionItemsRequestPayload : RangerRequestPayload
    {
        /// <summary>
        /// Both ids are plain longs, so an unassigned one is sent as 0.
        /// </summary>
        public long SessionID { get; set; }
        public long JobID { get; set; }


        public ListConditionItemsRequestPayload()
            : base()
        {
            Logger.Trace("[ListConditionItemsRequestPayload:ListConditionItemsRequestPayload]");
        }
    }
}
