// Replacement of the lot-service host: lm/lotManagerService.asmx/discharge.
using System;
using System.Text.Json.Nodes;

namespace LotManager.Server.Handlers
{
    /// <summary>
    /// req {SessionID, JobID, Comment} -> d {JobID}: records the comment and time of discharge,
    /// takes the stored vehicle out of its lot and records a discharge history event; the job
    /// leaves the dischargeable list.
    /// </summary>
    public static class DischargeHandler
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
                return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "Unknown storage job " + Envelope.GetLong(oReq, "JobID"));
            }
            if (oJob.Status != JobStatus.STORED)
            {
                return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "Storage job " + oJob.JobID + " is not stored in a lot");
            }

            LotData oLot = oState.FindLot(oJob.LotID);
            oJob.Status = JobStatus.DISCHARGED;
            oJob.DischargeComment = Envelope.GetString(oReq, "Comment") ?? "";
            oJob.DischargeTime = DateTime.Now;
            oJob.LotID = 0;
            oJob.LotRow = "";
            oJob.LotSlot = "";
            oState.AddHistory(oJob, "Vehicle discharged from " + (oLot?.Description ?? "the lot") + " by " + oSession.UserName
                + (oJob.DischargeComment.Length > 0 ? ": " + oJob.DischargeComment : ""));

            return new JsonObject { ["JobID"] = oJob.JobID };
        }
    }
}
