/*
 * Typed wrapper tying listHistory replies to their payload class; its constructor calls the base
 * constructor first and then writes a trace line.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListHistory
{
    /// <summary>
    /// Typed response for listHistory.
    /// </summary>
    public class ListHistoryResponse : RangerResponse<ListHistoryResponsePayload>
    {
        public ListHistoryResponse()
            : base()
        {
            Logger.Trace("[ListHistoryResponse:ListHistoryResponse]");
        }
    }
}
