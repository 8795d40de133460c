// Replacement of the lot-service host: lm/lotManagerService.asmx/addVehicle.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace LotManager.Server.Handlers
{
    /// <summary>
    /// req {SessionID, LotID, Barcode, Year, Color, Make, Model, VIN, LicensePlate,
    /// LicensePlateState, Notes} -> d {JobID}: creates a stored vehicle (a new job) in the lot,
    /// storage starting now, with the notes as its first note and an add history event.
    /// </summary>
    public static class AddVehicleHandler
    {
        public static JsonObject Handle(ServerState oState, JsonObject oReq)
        {
            Session oSession;
            JsonObject oError = Envelope.CheckSession(oState, oReq, out oSession);
            if (oError != null)
            {
                return oError;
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
            if (oState.Jobs.Any(j => j.Status == JobStatus.STORED && string.Equals(j.Barcode, sBarcode, StringComparison.OrdinalIgnoreCase)))
            {
                return Envelope.Error(Envelope.CODE_INVALID_REQUEST, "Barcode " + sBarcode + " is already in use");
            }

            DateTime oNow = DateTime.Now;
            JobData oJob = new JobData
            {
                JobID = oState.NextJobID(),
                Status = JobStatus.STORED,
                LotID = oLot.ID,
                Barcode = sBarcode,
                AdmitStartTime = oNow,
                AdmitStartTimeType = "NOW",
                StorageStartDate = oNow
            };
            AdmitHandler.ApplyVehicle(oJob, oReq);

            string sNotes = (Envelope.GetString(oReq, "Notes") ?? "").Trim();
            if (sNotes.Length > 0)
            {
                long lNoteID = oState.Jobs.SelectMany(j => j.Notes).Select(n => n.ID).DefaultIfEmpty(0).Max() + 1;
                oJob.Notes.Add(new NoteData { ID = lNoteID, Text = sNotes, CreatedBy = oSession.UserName, Timestamp = oNow });
            }

            oState.Jobs.Add(oJob);
            oState.AddHistory(oJob, "Vehicle added to " + oLot.Description + " by " + oSession.UserName + ", barcode " + sBarcode);

            return new JsonObject { ["JobID"] = oJob.JobID };
        }
    }
}
