/*
 * Typed wrapper pairing listPending replies with their payload class, adding no members beyond a
 * constructor that traces its creation.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListPending
{
    /// <summary>
    /// Typed response for listPending.
    /// </summary>
    public class ListPendingResponse : RangerResponse<ListPendingResponsePayload>
    {
        public ListPendingResponse()
            : base()
        {
            Logger.Trace("[ListPendingResponse:ListPendingResponse]");
        }
    }
}
