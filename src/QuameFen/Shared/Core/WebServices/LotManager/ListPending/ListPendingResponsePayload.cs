/*
 * Returns pending jobs as storage job summaries, the same element type as the listDischargeable
 * payload.
 */
using System.Collections.Generic;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.Models.Types;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListPending
{
    /// <summary>
    /// The tow jobs not yet admitted into a lot.
    /// </summary>
    public class ListPendingResponsePayload : RangerResponsePayload
    {
        /// <summary>
        /// Null on a new instance; nothing here fills it.
        /// </summary>
        public List<StorageJobSummary> Jobs { get; set; }


        public ListPendingResponsePayload()
            : base()
        {
            Logger.Trace("[ListPendingResponsePayload:ListPendingResponsePayload]");
        }
    }
}
