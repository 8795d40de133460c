// Replacement of the lot-service host: lm/lotManagerService.asmx/search.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace LotManager.Server.Handlers
{
    /// <summary>
    /// req {SessionID, JobID, VehicleBarcode, VehicleDescription, VehicleLicense, VehicleVINLast4,
    /// VehicleVIN, ShowActive, ShowPending} -> d {Jobs [StorageJobSummary]}: the stored vehicles
    /// matching every given field (case-insensitive; VIN last four matches the VIN's end). A JobID
    /// above 0 answers that one job (the app's refresh of the selected vehicle).
    /// </summary>
    public static class SearchHandler
    {
        public static JsonObject Handle(ServerState oState, JsonObject oReq)
        {
            Session oSession;
            JsonObject oError = Envelope.CheckSession(oState, oReq, out oSession);
            if (oError != null)
            {
                return oError;
            }

            IEnumerable<JobData> oJobs;
            long lJobID = Envelope.GetLong(oReq, "JobID");
            if (lJobID > 0)
            {
                oJobs = oState.Jobs.Where(j => j.JobID == lJobID);
            }
            else
            {
                string sBarcode = Given(oReq, "VehicleBarcode");
                string sDescription = Given(oReq, "VehicleDescription");
                string sLicense = Given(oReq, "VehicleLicense");
                string sVINLast4 = Given(oReq, "VehicleVINLast4");
                string sVIN = Given(oReq, "VehicleVIN");

                oJobs = oState.StoredJobs().Where(j =>
                    Contains(j.Barcode, sBarcode)
                    && Contains(j.Description + " " + j.VehicleYear + " " + j.VehicleColor + " " + j.VehicleMake + " " + j.VehicleModel, sDescription)
                    && Contains(j.VehicleLicense, sLicense)
                    && (sVINLast4 == null || (j.VehicleVIN ?? "").EndsWith(sVINLast4, StringComparison.OrdinalIgnoreCase))
                    && Contains(j.VehicleVIN, sVIN));
            }

            return new JsonObject { ["Jobs"] = new JsonArray(oJobs.Select(j => (JsonNode)oState.JobSummary(j)).ToArray()) };
        }

        private static string Given(JsonObject oReq, string sName)
        {
            string sValue = Envelope.GetString(oReq, sName)?.Trim();

            return string.IsNullOrEmpty(sValue) ? null : sValue;
        }

        private static bool Contains(string sText, string sWanted)
        {
            return (sWanted == null) || (sText ?? "").IndexOf(sWanted, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
