using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveConditionItem
{
    /// <summary>
    /// Typed request for saveConditionItem: adds a condition item to a job (ID 0) or changes one.
    /// </summary>
    public class SaveConditionItemRequest : RangerRequest<SaveConditionItemRequestPayload>
    {
        // Convenience property
        public SaveConditionItemRequestPayload req { get { return Payload; } }


        public SaveConditionItemRequest()
            : base()
        {
            Logger.Trace("[SaveConditionItemRequest:SaveConditionItemRequest]");
        }
    }
}
