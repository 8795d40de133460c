using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListHistory
{
    /// <summary>
    /// Typed request for listHistory: the recorded events of a job.
    /// </summary>
    public class ListHistoryRequest : RangerRequest<ListHistoryRequestPayload>
    {
        // Convenience property
        public ListHistoryRequestPayload req { get { return Payload; } }


        public ListHistoryRequest()
            : base()
        {
            Logger.Trace("[ListHistoryRequest:ListHistoryRequest]");
        }
    }
}
