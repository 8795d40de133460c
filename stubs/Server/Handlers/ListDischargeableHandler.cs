// Replacement of the lot-service host: lm/lotManagerService.asmx/listDischargeable.
using System.Linq;
using System.Text.Json.Nodes;

namespace LotManager.Server.Handlers
{
    /// <summary>
    /// req {SessionID} -> d {Jobs [StorageJobSummary]}: the vehicles stored in a lot and not yet
    /// discharged, longest stored first.
    /// </summary>
    public static class ListDischargeableHandler
    {
        public static JsonObject Handle(ServerState oState, JsonObject oReq)
        {
            Session oSession;
            JsonObject oError = Envelope.CheckSession(oState, oReq, out oSession);
            if (oError != null)
            {
                return oError;
            }

            JsonArray oJobs = new JsonArray(oState.StoredJobs()
                .OrderBy(j => j.StorageStartDate ?? System.DateTime.MaxValue)
                .Select(j => (JsonNode)oState.JobSummary(j))
                .ToArray());

            return new JsonObject { ["Jobs"] = oJobs };
        }
    }
}
