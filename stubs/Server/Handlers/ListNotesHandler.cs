// Replacement of the lot-service host: lm/lotManagerService.asmx/listNotes.
using System.Linq;
using System.Text.Json.Nodes;

namespace LotManager.Server.Handlers
{
    /// <summary>
    /// req {SessionID, JobID} -> d {Notes [{ID, Excerpt, Timestamp}]}: the job's notes, newest first.
    /// </summary>
    public static class ListNotesHandler
    {
        public static JsonObject Handle(ServerState oState, JsonObject oReq)
        {
            Session oSession;
            JsonObject oError = Envelope.CheckSession(oState, oReq, out oSession);
            if (oError != null)
            {
                return oError;
            }

            JobData oJob = oState.FindJob(Envelope.GetLong(oReq, "JobID"));
            if (oJob == null)
            {
                return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "Unknown vehicle " + Envelope.GetLong(oReq, "JobID"));
            }

            return new JsonObject
            {
                ["Notes"] = new JsonArray(oJob.Notes.OrderByDescending(n => n.Timestamp).Select(n => (JsonNode)new JsonObject
                {
                    ["ID"] = n.ID,
                    ["Excerpt"] = n.Text,
                    ["Timestamp"] = ServerState.WireDate(n.Timestamp)
                }).ToArray())
            };
        }
    }
}
