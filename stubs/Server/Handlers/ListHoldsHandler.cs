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
