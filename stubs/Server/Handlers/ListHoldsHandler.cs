// Replacement of the lot-service host: lm/lotManagerService.asmx/listHolds.
using System.Linq;
using System.Text.Json.Nodes;

namespace LotManager.Server.Handlers
{
    /// <summary>
    /// req {SessionID, JobID} -> d {Holds [{AccountCode, JobID, Type, Status, CreateName,
    /// CreateComments, ReleaseComments, CreateTimestamp}]}: the holds placed on the job.
    /// </summary>
    public static class ListHoldsHandler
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
                ["Holds"] = new JsonArray(oJob.Holds.Select(h => (JsonNode)new JsonObject
                {
                    ["AccountCode"] = h.AccountCode,
                    ["JobID"] = oJob.JobID,
                    ["Type"] = h.Type,
                    ["Status"] = h.Status,
                    ["CreateName"] = h.CreateName,
                    ["CreateComments"] = h.CreateComments,
                    ["ReleaseComments"] = h.ReleaseComments,
                    ["CreateTimestamp"] = ServerState.WireDate(h.CreateTimestamp)
                }).ToArray())
            };
        }
    }
}
