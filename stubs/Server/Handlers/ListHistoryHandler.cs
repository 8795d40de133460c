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
