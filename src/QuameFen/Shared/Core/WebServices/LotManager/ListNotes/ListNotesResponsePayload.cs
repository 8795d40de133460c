/*
 * Returns the job's note results as one list on top of the shared response payload.
 */
using System.Collections.Generic;
using QuameFen.Shared.Core.Models.LotManager.Vehicle.Note;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListNotes
{
    /// <summary>
    /// The notes of the job, newest first.
    /// </summary>
    public class ListNotesResponsePayload : RangerResponsePayload
    {
        /// <summary>
        /// This class neither sorts nor allocates the list; a new instance holds null.
        /// </summary>
        public List<NoteResult> Notes { get; set; }


        public ListNotesResponsePayload()
            : base()
        {
            Logger.Trace("[ListNotesResponsePayload:ListNotesResponsePayload]");
        }
    }
}
