/*
 * Reply payload of addNote. It adds no fields, so a caller learns the outcome only from the
 * inherited ErrorInfo.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.AddNote
{
    public class AddNoteResponsePayload : RangerResponsePayload
    {
        public AddNoteResponsePayload()
            : base()
        {
            Logger.Trace("[AddNoteResponsePayload:AddNoteResponsePayload]");
        }
    }
}
