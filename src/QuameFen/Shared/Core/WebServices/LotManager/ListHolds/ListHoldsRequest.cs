using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListHolds
{
    /// <summary>
    /// Typed request for listHolds: the holds placed on a job.
    /// </summary>
    public class ListHoldsRequest : RangerRequest<ListHoldsRequestPayload>
    {
        // Convenience property
        public ListHoldsRequestPayload req { get { return Payload; } }


        public ListHoldsRequest()
            : base()
        {
            Logger.Trace("[ListHoldsRequest:ListHoldsRequest]");
        }
    }
}
