// Replacement of the lot-service host: lm/lotManagerService.asmx/saveConditionSummary.
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace LotManager.Server.Handlers
{
    /// <summary>
    /// req {SessionID, JobID, DetailedAssessmentComplete, DrivableType, OverallDamageLevel} -> d {}:
    /// keeps the job's condition summary and records a history event.
    /// </summary>
    public static class SaveConditionSummaryHandler
    {
        private static readonly string[] s_aDrivableTypes = { "YES", "NO", "DK" };

        public static JsonObject Handle(ServerState oState, JsonObject oReq)
        {
            Session oSession;
            JobData oJob;
            JsonObject oError = Envelope.CheckJob(oState, oReq, out oSession, out oJob);
            if (oError != null)
            {
                return oError;
            }
            string sDrivable = (Envelope.GetString(oReq, "DrivableType") ?? "").Trim().ToUpperInvariant();
            if (!s_aDrivableTypes.Contains(sDrivable))
            {
                return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "Unknown drivable type " + sDrivable);
            }
            long lDamageLevel = Envelope.GetLong(oReq, "OverallDamageLevel");
            if (lDamageLevel < 0 || lDamageLevel > 100)
            {
                return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "Damage level out of range " + lDamageLevel);
            }

            oJob.DetailedAssessmentCompleteFlag = (oReq["DetailedAssessmentComplete"] as JsonValue)?.GetValueKind() == JsonValueKind.True;
            oJob.DrivableType = sDrivable;
            oJob.OverallDamageLevel = lDamageLevel;
            oState.AddHistory(oJob, "Condition summary updated by " + oSession.UserName);

            return new JsonObject();
        }
    }
}
