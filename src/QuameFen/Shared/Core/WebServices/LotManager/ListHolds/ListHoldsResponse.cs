/*
 * Binds the generic response wrapper to the hold payload; the constructor adds only a trace log
 * after base construction.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListHolds
{
    /// <summary>
    /// Typed response for listHolds.
    /// </summary>
    public class ListHoldsResponse : RangerResponse<ListHoldsResponsePayload>
    {
        public ListHoldsResponse()
            : base()
        {
            Logger.Trace("[ListHoldsResponse:ListHoldsResponse]");
        }
    }
}
