/*
 * Typed wrapper pairing saveConditionItem replies with their payload class; the constructor runs
 * base first, then writes a trace entry.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveConditionItem
{
    /// <summary>
    /// Typed response for saveConditionItem.
    /// </summary>
    public class SaveConditionItemResponse : RangerResponse<SaveConditionItemResponsePayload>
    {
        public SaveConditionItemResponse()
            : base()
        {
            Logger.Trace("[SaveConditionItemResponse:SaveConditionItemResponse]");
        }
    }
}
