using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListPending
{
    /// <summary>
    /// Typed request for listPending: the tow jobs waiting to be admitted.
    /// </summary>
    public class ListPendingRequest : RangerRequest<ListPendingRequestPayload>
    {
        // Convenience property
        public ListPendingRequestPayload req { get { return Payload; } }


        public ListPendingRequest()
            : base()
        {
            Logger.Trace("[ListPendingRequest:ListPendingRequest]");
        }
    }
}
