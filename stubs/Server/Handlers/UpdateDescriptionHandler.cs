// Replacement of the lot-service host: lm/lotManagerService.asmx/updateDescription.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace LotManager.Server.Handlers
{
    /// <summary>
    /// req {SessionID, JobID, LotID, Year, Color, Make, Model, LicensePlate, LicensePlateState, VIN,
    /// Barcode} -> d {}: changes the stored vehicle's description (the given members) and barcode,
    /// and records a history event.
    /// </summary>
    public static class UpdateDescriptionHandler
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
            string sBarcode = (Envelope.GetString(oReq, "Barcode") ?? "").Trim();
            if (sBarcode.Length == 0)
            {
                return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "Barcode is required");
            }
            if (oState.Jobs.Any(j => j != oJob && j.Status == JobStatus.STORED && string.Equals(j.Barcode, sBarcode, StringComparison.OrdinalIgnoreCase)))
            {
                return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "Barcode " + sBarcode + " is already in use");
            }

            AdmitHandler.ApplyVehicle(oJob, oReq);
            oJob.Barcode = sBarcode;
            oState.AddHistory(oJob, "Description updated by " + oSession.UserName + ": " + oJob.VehicleYear + " " + oJob.VehicleColor + " "
                + oJob.VehicleMake + " " + oJob.VehicleModel + ", plate " + oJob.VehicleLicense + " " + oJob.VehicleLicenseState + ", VIN " + oJob.VehicleVIN + ", barcode " + sBarcode);

            return new JsonObject();
        }
    }
}
