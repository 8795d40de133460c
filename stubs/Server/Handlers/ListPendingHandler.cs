// Replacement of the lot-service host: lm/lotManagerService.asmx/listPending.
using System.Linq;
using System.Text.Json.Nodes;

namespace LotManager.Server.Handlers
{
    /// <summary>
    /// req {SessionID} -> d {Jobs [StorageJobSummary]}: the tow jobs not yet admitted, oldest drop first.
    /// </summary>
    public static class ListPendingHandler
    {
        public static JsonObject Handle(ServerState oState, JsonObject oReq)
        {
            Session oSession;
            JsonObject oError = Envelope.CheckSession(oState, oReq, out oSession);
            if (oError != null)
            {
                return oError;
            }

            JsonArray oJobs = new JsonArray(oState.PendingJobs()
                .OrderBy(j => j.DroppedTime ?? System.DateTime.MaxValue)
                .Select(j => (JsonNode)oState.JobSummary(j))
                .ToArray());

            return new JsonObject { ["Jobs"] = oJobs };
        }
    }
}
