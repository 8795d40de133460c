// Replacement of the lot-service host: lm/lotManagerService.asmx/addNote.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace LotManager.Server.Handlers
{
    /// <summary>
    /// req {SessionID, JobID, Note} -> d {}: keeps the note on the job and records a history event.
    /// </summary>
    public static class AddNoteHandler
    {
        public static JsonObject Handle(ServerState oState, JsonObject oReq)
        {
            Session oSession;
            JobData oJob;
            JsonObject oError = Envelope.CheckJob(oState, oReq, out oSession, out oJob);
            if (oError != null)
            {
                return oError;
            }
            string sNote = Envelope.GetString(oReq, "Note") ?? "";
            if (sNote.Trim().Length == 0)
            {
                return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "The note is empty");
            }

            long lNextID = oState.Jobs.SelectMany(j => j.Notes).Select(n => n.ID).DefaultIfEmpty(0).Max() + 1;
            oJob.Notes.Add(new NoteData { ID = lNextID, Text = sNote, CreatedBy = oSession.UserName, Timestamp = DateTime.Now });
            oState.AddHistory(oJob, "Note added by " + oSession.UserName);

            return new JsonObject();
        }
    }
}
