/*
 * Ties the generic response wrapper to the dischargeable payload type and adds nothing beyond a
 * constructor that traces its creation.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListDischargeable
{
    /// <summary>
    /// Typed response for listDischargeable.
    /// </summary>
    public class ListDischargeableResponse : RangerResponse<ListDischargeableResponsePayload>
    {
        public ListDischargeableResponse()
            : base()
        {
            Logger.Trace("[ListDischargeableResponse:ListDischargeableResponse]");
        }
    }
}
