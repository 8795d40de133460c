// Replacement of the lot-service host: lm/lotManagerService.asmx/listHistory.
using System.Linq;
using System.Text.Json.Nodes;

namespace LotManager.Server.Handlers
{
    /// <summary>
    /// req {SessionID, JobID} -> d {History [{MessageID, TransactionDescription, Timestamp}]}: the
    /// job's recorded events, oldest first.
    /// </summary>
    public static class ListHistoryHandler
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
                ["History"] = new JsonArray(oJob.History.OrderBy(h => h.Timestamp).Select(h => (JsonNode)new JsonObject
                {
                    ["MessageID"] = h.MessageID,
                    ["TransactionDescription"] = h.TransactionDescription,
                    ["Timestamp"] = ServerState.WireDate(h.Timestamp)
                }).ToArray())
            };
        }
    }
}
