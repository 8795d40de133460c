/*
 * Binds the generic response wrapper to the condition-item payload type; the constructor only runs
 * the base constructor and then logs a trace entry.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListConditionItems
{
    /// <summary>
    /// Typed response for listConditionItems.
    /// </summary>
    public class ListConditionItemsResponse : RangerResponse<ListConditionItemsResponsePayload>
    {
        public ListConditionItemsResponse()
            : base()
        {
            Logger.Trace("[ListConditionItemsResponse:ListConditionItemsResponse]");
        }
    }
}
