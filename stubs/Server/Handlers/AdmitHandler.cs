// Replacement of the lot-service host: lm/lotManagerService.asmx/admit.
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace LotManager.Server.Handlers
{
    /// <summary>
    /// req {SessionID, JobID, LotID, Barcode, Year, Color, Make, Model, VIN, LicensePlate,
    /// LicensePlateState, AdmitStartTimestamp, AdmitStartTimeType (NOW/DROP/CLR)} -> d {JobID}:
    /// stores the pending job's vehicle in the lot with its barcode and storage start time and
    /// records an admit history event; the job leaves the pending list.
    /// </summary>
    public static class AdmitHandler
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
            if (oJob.Status != JobStatus.PENDING)
            {
                return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "Tow job " + oJob.JobID + " is already admitted");
            }
            LotData oLot = oState.FindLot(Envelope.GetLong(oReq, "LotID"));
            if (oLot == null)
            {
                return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "Unknown lot " + Envelope.GetLong(oReq, "LotID"));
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

            string sStartType = (Envelope.GetString(oReq, "AdmitStartTimeType") ?? "NOW").ToUpperInvariant();
            DateTime oStart;
            switch (sStartType)
            {
                case "DROP":
                    if (!oJob.DroppedTime.HasValue)
                    {
                        return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "The tow has no dropped time");
                    }
                    oStart = oJob.DroppedTime.Value;
                    break;
                case "CLR":
                    if (!oJob.ClearedTime.HasValue)
                    {
                        return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "The tow has no cleared time");
                    }
                    oStart = oJob.ClearedTime.Value;
                    break;
                default:
                    sStartType = "NOW";
                    oStart = ParseTime(Envelope.GetString(oReq, "AdmitStartTimestamp")) ?? DateTime.Now;
                    break;
            }

            ApplyVehicle(oJob, oReq);
            oJob.Status = JobStatus.STORED;
            oJob.LotID = oLot.ID;
            oJob.Barcode = sBarcode;
            oJob.AdmitStartTime = oStart;
            oJob.AdmitStartTimeType = sStartType;
            oJob.StorageStartDate = oStart;
            oState.AddHistory(oJob, "Vehicle admitted to " + oLot.Description + " by " + oSession.UserName + ", barcode " + sBarcode);

            return new JsonObject { ["JobID"] = oJob.JobID };
        }

        /// <summary>
        /// Copies the vehicle members of the request that are given (not empty) onto the job.
        /// </summary>
        public static void ApplyVehicle(JobData oJob, JsonObject oReq)
        {
            int iYear;
            if (int.TryParse(Envelope.GetString(oReq, "Year"), out iYear))
            {
                oJob.VehicleYear = iYear;
            }
            oJob.VehicleColor = Given(oReq, "Color") ?? oJob.VehicleColor;
            oJob.VehicleMake = Given(oReq, "Make") ?? oJob.VehicleMake;
            oJob.VehicleModel = Given(oReq, "Model") ?? oJob.VehicleModel;
            oJob.VehicleVIN = Given(oReq, "VIN") ?? oJob.VehicleVIN;
            oJob.VehicleLicense = Given(oReq, "LicensePlate") ?? oJob.VehicleLicense;
            oJob.VehicleLicenseState = Given(oReq, "LicensePlateState") ?? oJob.VehicleLicenseState;
        }

        private static string Given(JsonObject oReq, string sName)
        {
            string sValue = Envelope.GetString(oReq, sName)?.Trim();

            return string.IsNullOrEmpty(sValue) ? null : sValue;
        }

        /// <summary>
        /// An ISO time from the app, as local time of the lot; null when absent or unset.
        /// </summary>
        public static DateTime? ParseTime(string sTime)
        {
            DateTimeOffset oTime;
            if (!string.IsNullOrEmpty(sTime) && DateTimeOffset.TryParse(sTime, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out oTime) && oTime.Year > 1)
            {
                return oTime.LocalDateTime;
            }

            return null;
        }
    }
}
