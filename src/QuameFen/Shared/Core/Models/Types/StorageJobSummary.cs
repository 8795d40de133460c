using System;
using System.Text;

namespace QuameFen.Shared.Core.Models.Types
{
    /// <summary>
    /// A tow job / stored vehicle as the lot-manager service lists it (pending, search, discharge).
    /// </summary>
    public class StorageJobSummary
    {
        #region Members
        public long JobID { get; set; }

        /// <summary>
        /// pending, stored or discharged.
        /// </summary>
        public string Status { get; set; }

        public long LotID { get; set; }
        public string LotName { get; set; }
        public string LotRow { get; set; }
        public string LotSlot { get; set; }
        public string Barcode { get; set; }
        public string Description { get; set; }

        public int VehicleYear { get; set; }
        public string VehicleColor { get; set; }
        public string VehicleMake { get; set; }
        public string VehicleModel { get; set; }
        public string VehicleVIN { get; set; }
        public string VehicleLicense { get; set; }
        public string VehicleLicenseState { get; set; }

        public DateTime StorageStartDate { get; set; }
        public double StorageElapsedDays { get; set; }

        /// <summary>
        /// Damage level 0 to 100 (VehicleOverallDamageLevelCodeTable).
        /// </summary>
        public long OverallDamageLevel { get; set; }

        /// <summary>
        /// YES, NO or DK (VehicleConditionSummaryDrivableCodeTable).
        /// </summary>
        public string DrivableType { get; set; } = "";

        public bool DetailedAssessmentCompleteFlag { get; set; }

        /// <summary>
        /// The year as text; empty when unknown.
        /// </summary>
        public string VehicleYearFormatted
        {
            get { return (VehicleYear > 0) ? VehicleYear.ToString() : ""; }
        }
        #endregion

        #region Formatting
        /// <summary>
        /// Year, colour, make and model, e.g. "2015 Silver Honda Civic".
        /// </summary>
        public string GetFormattedDescription()
        {
            return Join(VehicleYearFormatted, VehicleColor, VehicleMake, VehicleModel);
        }

        /// <summary>
        /// Plate (with state) and VIN.
        /// </summary>
        public string GetFormattedDetail()
        {
            string sPlate = Join(VehicleLicense, string.IsNullOrWhiteSpace(VehicleLicenseState) ? null : "(" + VehicleLicenseState + ")");
            string sVIN = string.IsNullOrWhiteSpace(VehicleVIN) ? "" : "VIN " + VehicleVIN;

            return Join(string.IsNullOrEmpty(sPlate) ? null : "Plate " + sPlate, sVIN);
        }

        /// <summary>
        /// Lot, row and slot; the job number and description while not yet in a lot.
        /// </summary>
        public string GetFormattedLot()
        {
            if (LotID == 0)
            {
                return Join("Job " + JobID, Description);
            }

            StringBuilder oLot = new StringBuilder(string.IsNullOrEmpty(LotName) ? "Lot " + LotID : LotName);
            if (!string.IsNullOrWhiteSpace(LotRow))
            {
                oLot.Append(" Row " + LotRow);
            }
            if (!string.IsNullOrWhiteSpace(LotSlot))
            {
                oLot.Append(" Slot " + LotSlot);
            }
            if (!string.IsNullOrWhiteSpace(Barcode))
            {
                oLot.Append(" #" + Barcode);
            }

            return oLot.ToString();
        }

        public override string ToString()
        {
            return "JobID=" + JobID + " " + GetFormattedDescription() + " " + GetFormattedLot();
        }

        /// <summary>
        /// The non-blank parts, trimmed, joined by spaces.
        /// </summary>
        protected static string Join(params string[] oParts)
        {
            StringBuilder oText = new StringBuilder();
            foreach (string sPart in oParts)
            {
                if (!string.IsNullOrWhiteSpace(sPart))
                {
                    if (oText.Length > 0)
                    {
                        oText.Append(' ');
                    }
                    oText.Append(sPart.Trim());
                }
            }

            return oText.ToString();
        }
        #endregion
    }
}
