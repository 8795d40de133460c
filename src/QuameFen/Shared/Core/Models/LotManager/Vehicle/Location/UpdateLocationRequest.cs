using System;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.Models.LotManager.Vehicle.Location
{
    /// <summary>
    /// A stored vehicle's new place: lot, row and slot. Validate refuses what the host cannot take.
    /// </summary>
    public class UpdateLocationRequest
    {
        #region Members
        public long JobID { get; set; }
        public long LotID { get; set; }
        public string Row { get; set; }
        public string Slot { get; set; }
        public string Barcode { get; set; }
        #endregion

        /// <summary>
        /// Throws ArgumentException, with a message for the user, when no lot is chosen.
        /// </summary>
        public void Validate()
        {
            Logger.Trace("[UpdateLocationRequest:Validate]");

            if (LotID <= 0)
            {
                throw new ArgumentException("Please select a lot.");
            }
        }

        public override string ToString()
        {
            return "JobID=" + JobID + " LotID=" + LotID + " Row=" + Row + " Slot=" + Slot + " Barcode=" + Barcode;
        }
    }
}
