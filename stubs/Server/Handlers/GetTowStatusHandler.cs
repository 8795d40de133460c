// Replacement of the lot-service host: lm/lotManagerService.asmx/getTowStatus.
using System.Text.Json.Nodes;

namespace LotManager.Server.Handlers
{
    /// <summary>
    /// req {SessionID, JobID} -> d {JobID, DroppedTime, ClearedTime}: the tow's times,
    /// "0001-01-01T00:00:00Z" where it has none. An unknown job answers Code 2.
    /// </summary>
    public static class GetTowStatusHandler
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
                return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "Unknown tow job " + Envelope.GetLong(oReq, "JobID"));
            }

            return new JsonObject
            {
                ["JobID"] = oJob.JobID,
                ["DroppedTime"] = ServerState.WireDate(oJob.DroppedTime),
                ["ClearedTime"] = ServerState.WireDate(oJob.ClearedTime)
            };
        }
    }
}
