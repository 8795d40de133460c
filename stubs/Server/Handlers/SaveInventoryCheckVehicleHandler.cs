// Replacement of the lot-service host: lm/lotManagerService.asmx/saveInventoryCheckVehicle.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace LotManager.Server.Handlers
{
    /// <summary>
    /// req {SessionID, InventoryCheckID, JobID, LotID, LotRow, LotSlot} -> d {}: confirms the stored
    /// vehicle in the open check at that lot, row and slot (a second confirmation replaces the
    /// first), moves the vehicle there and records a history event.
    /// </summary>
    public static class SaveInventoryCheckVehicleHandler
    {
        public static JsonObject Handle(ServerState oState, JsonObject oReq)
        {
            Session oSession;
            JsonObject oError = Envelope.CheckSession(oState, oReq, out oSession);
            if (oError != null)
            {
                return oError;
            }

            long lCheckID = Envelope.GetLong(oReq, "InventoryCheckID");
            InventoryCheckData oCheck = oState.InventoryChecks.FirstOrDefault(c => c.ID == lCheckID);
            if (oCheck == null || !oCheck.IsOpen)
            {
                return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "No open inventory check " + lCheckID);
            }
            JobData oJob = oState.FindJob(Envelope.GetLong(oReq, "JobID"));
            if (oJob == null || oJob.Status != JobStatus.STORED)
            {
                return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "No stored vehicle " + Envelope.GetLong(oReq, "JobID"));
            }
            LotData oLot = oState.FindLot(Envelope.GetLong(oReq, "LotID"));
            if (oLot == null)
            {
                return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "Unknown lot " + Envelope.GetLong(oReq, "LotID"));
            }

            InventoryCheckVehicleData oVehicle = new InventoryCheckVehicleData
            {
                JobID = oJob.JobID,
                LotID = oLot.ID,
                LotRow = (Envelope.GetString(oReq, "LotRow") ?? "").Trim(),
                LotSlot = (Envelope.GetString(oReq, "LotSlot") ?? "").Trim(),
                ConfirmedBy = oSession.UserName,
                ConfirmedDate = DateTime.Now
            };
            oCheck.Vehicles.RemoveAll(v => v.JobID == oJob.JobID);
            oCheck.Vehicles.Add(oVehicle);

            oJob.LotID = oVehicle.LotID;
            oJob.LotRow = oVehicle.LotRow;
            oJob.LotSlot = oVehicle.LotSlot;
            oState.AddHistory(oJob, "Inventory check " + oCheck.Description + ": confirmed in " + oLot.Description + " row " + oJob.LotRow
                + " slot " + oJob.LotSlot + " by " + oSession.UserName);

            return new JsonObject();
        }
    }
}
