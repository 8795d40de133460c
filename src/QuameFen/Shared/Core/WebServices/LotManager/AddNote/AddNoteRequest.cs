using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.AddNote
{
    /// <summary>
    /// Typed request for addNote: adds a note to a job.
    /// </summary>
    public class AddNoteRequest : RangerRequest<AddNoteRequestPayload>
    {
        // Convenience property
        public AddNoteRequestPayload req { get { return Payload; } }


        public AddNoteRequest()
            : base()
        {
            Logger.Trace("[AddNoteRequest:AddNoteRequest]");
        }
    }
}
