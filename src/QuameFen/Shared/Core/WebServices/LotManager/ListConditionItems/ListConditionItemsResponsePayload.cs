/*
 * Holds the list of condition results returned for a job, adding one list field to the shared
 * response payload.
 */
using System.Collections.Generic;
using QuameFen.Shared.Core.Models.LotManager.Vehicle.Condition;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListConditionItems
{
    /// <summary>
    /// The condition items recorded on the job.
    /// </summary>
    public class ListConditionItemsResponsePayload : RangerResponsePayload
    {
        /// <summary>
        /// Starts null, since nothing here allocates it, so readers check for null before
        /// iterating.
        /// </summary>
        public List<ConditionResult> Items { get; set; }


        public ListConditionItemsResponsePayload()
            : base()
        {
            Logger.Trace("[ListConditionItemsResponsePayload:ListConditionItemsResponsePayload]");
        }
    }
}
