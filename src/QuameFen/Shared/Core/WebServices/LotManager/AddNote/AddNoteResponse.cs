/*
 * Binds the addNote reply: the host's "d" object is read into an AddNoteResponsePayload, whose
 * only content is the shared ErrorInfo status.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.AddNote
{
    /// <summary>
    /// Typed response for addNote.
    /// </summary>
    public class AddNoteResponse : RangerResponse<AddNoteResponsePayload>
    {
        public AddNoteResponse()
            : base()
        {
            Logger.Trace("[AddNoteResponse:AddNoteResponse]");
        }
    }
}
