using System;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.Models.LotManager
{
    /// <summary>
    /// A vehicle to put into a lot: a pending tow job to admit (JobID set) or a vehicle to add
    /// (no JobID). The screens fill it from the form; Validate refuses what the host cannot take.
    /// </summary>
    public class PendingVehicle
    {
        #region Types
        /// <summary>
        /// Which time the storage starts from: now, the tow's drop time or its cleared time.
        /// </summary>
        public enum StartTimeType
        {
            NOW,
            DROP,
            CLR
        }
        #endregion

        #region Members
        public string JobID { get; set; }
        public string LotID { get; set; }
        public string Barcode { get; set; }
        public string Year { get; set; }
        public string Color { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public string VIN { get; set; }
        public string LicensePlate { get; set; }
        public string LicensePlateState { get; set; }
        public string Notes { get; set; }
        public DateTime AdmitStartTimestamp { get; set; } = DateTime.Now;
        public StartTimeType AdmitStartTimeType { get; set; } = StartTimeType.NOW;
        #endregion

        #region Validation
        /// <summary>
        /// Throws ArgumentException, with a message for the user, when the lot or barcode is
        /// missing, the year is not a year, or a chosen start time is unknown.
        /// </summary>
        public void Validate()
        {
            Logger.Trace("[PendingVehicle:Validate]");

            long lLotID;
            if (string.IsNullOrWhiteSpace(LotID) || !long.TryParse(LotID, out lLotID) || lLotID <= 0)
            {
                throw new ArgumentException("Please select a lot.");
            }

            if (string.IsNullOrWhiteSpace(Barcode))
            {
                throw new ArgumentException("Please enter or scan a barcode.");
            }

            if (!string.IsNullOrWhiteSpace(Year))
            {
                int iYear;
                if (!int.TryParse(Year.Trim(), out iYear) || iYear < 1900 || iYear > DateTime.Now.Year + 1)
                {
                    throw new ArgumentException("The year must be a 4-digit year between 1900 and " + (DateTime.Now.Year + 1) + ".");
                }
            }

            if (!string.IsNullOrWhiteSpace(JobID))
            {
                long lJobID;
                if (!long.TryParse(JobID, out lJobID) || lJobID <= 0)
                {
                    throw new ArgumentException("The tow job is not valid.");
                }
            }

            if (AdmitStartTimeType != StartTimeType.NOW && AdmitStartTimestamp == DateTime.MinValue)
            {
                throw new ArgumentException("The tow has no " + (AdmitStartTimeType == StartTimeType.DROP ? "dropped" : "cleared") + " time; choose another start time.");
            }
        }
        #endregion

        public override string ToString()
        {
            return "JobID=" + JobID + " LotID=" + LotID + " Barcode=" + Barcode + " " + Year + " " + Color + " " + Make + " " + Model
                + " VIN=" + VIN + " Plate=" + LicensePlate + " " + LicensePlateState + " Start=" + AdmitStartTimeType + " " + AdmitStartTimestamp.ToString("g");
        }
    }
}
