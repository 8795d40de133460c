using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListConditionItems
{
    /// <summary>
    /// Typed request for listConditionItems: the condition items recorded on a job.
    /// </summary>
    public class ListConditionItemsRequest : RangerRequest<ListConditionItemsRequestPayload>
    {
        // Convenience property
        public ListConditionItemsRequestPayload req { get { return Payload; } }


        public ListConditionItemsRequest()
            : base()
        {
            Logger.Trace("[ListConditionItemsRequest:ListConditionItemsRequest]");
        }
    }
}
