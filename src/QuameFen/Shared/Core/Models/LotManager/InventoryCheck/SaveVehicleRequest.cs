using System;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.Models.LotManager.InventoryCheck
{
    /// <summary>
    /// A vehicle confirmed in the selected inventory check, at the lot, row and slot it was found.
    /// Validate refuses what the host cannot take.
    /// </summary>
    public class SaveVehicleRequest
    {
        #region Members
        public long JobID { get; set; }
        public long LotID { get; set; }
        public string LotRow { get; set; }
        public string LotSlot { get; set; }
        #endregion

        /// <summary>
        /// Throws ArgumentException, with a message for the user, when no vehicle or no lot is
        /// given.
        /// </summary>
        public void Validate()
        {
            Logger.Trace("[SaveVehicleRequest:Validate]");

            if (JobID <= 0)
            {
                throw new ArgumentException("No vehicle is selected.");
            }
            if (LotID <= 0)
            {
                throw new ArgumentException("Please select a lot.");
            }
        }

        public override string ToString()
        {
            return "JobID=" + JobID + " LotID=" + LotID + " LotRow=" + LotRow + " LotSlot=" + LotSlot;
        }
    }
}
