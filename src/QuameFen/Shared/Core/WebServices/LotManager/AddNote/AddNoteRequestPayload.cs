/*
 * Body fields of addNote. AddNoteRequest exposes this object as "req", its only property not
 * ignored for JSON, so each property here becomes one field of that object.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.AddNote
{
    public class AddNoteRequestPayload : RangerRequestPayload
    {
        public long SessionID { get; set; }
        public long JobID { get; set; }
        public string Note { get; set; }


        public AddNoteRequestPayload()
            : base()
        {
            Logger.Trace("[AddNoteRequestPayload:AddNoteRequestPayload]");
        }
    }
}
