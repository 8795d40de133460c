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
            JobData oJob;
            JsonObject oError = Envelope.CheckJob(oState, oReq, out oSession, out oJob);
            if (oError != null)
            {
                return oError;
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
