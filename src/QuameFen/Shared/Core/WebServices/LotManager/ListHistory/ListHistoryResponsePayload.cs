/*
 * Carries the job's history results as a single list added to the shared response payload.
 */
using System.Collections.Generic;
using QuameFen.Shared.Core.Models.LotManager.Vehicle.History;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListHistory
{
    /// <summary>
    /// The recorded events of the job, oldest first.
    /// </summary>
    public class ListHistoryResponsePayload : RangerResponsePayload
    {
        /// <summary>
        /// This class never sorts or allocates the list; a new instance holds null.
        /// </summary>
        public List<HistoryResult> History { get; set; }


        public ListHistoryResponsePayload()
            : base()
        {
            Logger.Trace("[ListHistoryResponsePayload:ListHistoryResponsePayload]");
        }
    }
}
