// Replacement of the lot-service host: lm/lotManagerService.asmx/updateLocation.
using System.Text.Json.Nodes;

namespace LotManager.Server.Handlers
{
    /// <summary>
    /// req {SessionID, JobID, LotID, Row, Slot, Barcode} -> d {}: moves the stored vehicle to the lot,
    /// row and slot, and records a history event.
    /// </summary>
    public static class UpdateLocationHandler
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
            LotData oLot = oState.FindLot(Envelope.GetLong(oReq, "LotID"));
            if (oLot == null)
            {
                return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "Unknown lot " + Envelope.GetLong(oReq, "LotID"));
            }

            oJob.LotID = oLot.ID;
            oJob.LotRow = (Envelope.GetString(oReq, "Row") ?? "").Trim();
            oJob.LotSlot = (Envelope.GetString(oReq, "Slot") ?? "").Trim();
            oState.AddHistory(oJob, "Location set to " + oLot.Description + " row " + oJob.LotRow + " slot " + oJob.LotSlot + " by " + oSession.UserName);

            return new JsonObject();
        }
    }
}
