/*
 * Returns storage job summaries, the same element type that the listPending payload uses, on top
 * of the shared response payload fields.
 */
using System.Collections.Generic;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.Models.Types;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListDischargeable
{
    /// <summary>
    /// The vehicles stored in a lot and not yet discharged.
    /// </summary>
    public class ListDischargeableResponsePayload : RangerResponsePayload
    {
        /// <summary>
        /// Null on a new instance, so check before iterating.
        /// </summary>
        public List<StorageJobSummary> Jobs { get; set; }


        public ListDischargeableResponsePayload()
            : base()
        {
            Logger.Trace("[ListDischargeableResponsePayload:ListDischargeableResponsePayload]");
        }
    }
}
