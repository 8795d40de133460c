/*
 * Returns the hold results of a job as one list on top of the shared response payload.
 */
using System.Collections.Generic;
using QuameFen.Shared.Core.Models.LotManager.Vehicle.Hold;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListHolds
{
    /// <summary>
    /// The holds placed on the job.
    /// </summary>
    public class ListHoldsResponsePayload : RangerResponsePayload
    {
        /// <summary>
        /// Never allocated here, so it is null unless set; check before iterating.
        /// </summary>
        public List<HoldResult> Holds { get; set; }


        public ListHoldsResponsePayload()
            : base()
        {
            Logger.Trace("[ListHoldsResponsePayload:ListHoldsResponsePayload]");
        }
    }
}
