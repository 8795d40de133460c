using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListNotes
{
    /// <summary>
    /// Typed request for listNotes: the notes of a job.
    /// </summary>
    public class ListNotesRequest : RangerRequest<ListNotesRequestPayload>
    {
        // Convenience property
        public ListNotesRequestPayload req { get { return Payload; } }


        public ListNotesRequest()
            : base()
        {
            Logger.Trace("[ListNotesRequest:ListNotesRequest]");
        }
    }
}
