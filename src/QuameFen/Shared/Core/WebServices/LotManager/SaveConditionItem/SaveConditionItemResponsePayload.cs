/*
 * Response payload for saveConditionItem that adds no fields, so a reply is read only through the
 * members inherited from RangerResponsePayload.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveConditionItem
{
    public class SaveConditionItemResponsePayload : RangerResponsePayload
    {
        public SaveConditionItemResponsePayload()
            : base()
        {
            Logger.Trace("[SaveConditionItemResponsePayload:SaveConditionItemResponsePayload]");
        }
    }
}
