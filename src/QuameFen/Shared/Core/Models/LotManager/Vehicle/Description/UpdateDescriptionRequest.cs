using System;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.Models.LotManager.Vehicle.Description
{
    /// <summary>
    /// A stored vehicle's new description, as the edit screen reads it; Validate refuses what the
    /// host cannot take.
    /// </summary>
    public class UpdateDescriptionRequest
    {
        #region Members
        public long JobID { get; set; }
        public string LotID { get; set; }
        public string Year { get; set; }
        public string Color { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public string LicensePlate { get; set; }
        public string LicensePlateState { get; set; }
        public string VIN { get; set; }
        public string Barcode { get; set; }
        #endregion

        /// <summary>
        /// Throws ArgumentException, with a message for the user, when the barcode is missing or
        /// the year is not a year.
        /// </summary>
        public void Validate()
        {
            Logger.Trace("[UpdateDescriptionRequest:Validate]");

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
        }

        public override string ToString()
        {
            return "JobID=" + JobID + " LotID=" + LotID + " Year=" + Year + " Color=" + Color + " Make=" + Make + " Model=" + Model
                + " LicensePlate=" + LicensePlate + " LicensePlateState=" + LicensePlateState + " VIN=" + VIN + " Barcode=" + Barcode;
        }
    }
}
