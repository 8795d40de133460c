/*
 * Binds the generic response wrapper to the notes payload type; the constructor only calls base
 * and logs a trace.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListNotes
{
    /// <summary>
    /// Typed response for listNotes.
    /// </summary>
    public class ListNotesResponse : RangerResponse<ListNotesResponsePayload>
    {
        public ListNotesResponse()
            : base()
        {
            Logger.Trace("[ListNotesResponse:ListNotesResponse]");
        }
    }
}
