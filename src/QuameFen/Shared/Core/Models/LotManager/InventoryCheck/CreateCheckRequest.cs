using System;
using System.Collections.Generic;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.Models.LotManager.InventoryCheck
{
    /// <summary>
    /// A new inventory check: a description and the IDs of the lots it covers. Validate refuses
    /// what the host cannot take.
    /// </summary>
    public class CreateCheckRequest
    {
        #region Members
        public string Description { get; set; }
        public List<long> Lots { get; set; }
        #endregion

        /// <summary>
        /// Throws ArgumentException, with a message for the user, when the description is empty or
        /// no lot is chosen.
        /// </summary>
        public void Validate()
        {
            Logger.Trace("[CreateCheckRequest:Validate]");

            if (string.IsNullOrWhiteSpace(Description))
            {
                throw new ArgumentException("Please enter a description.");
            }
            if (Lots == null || Lots.Count == 0)
            {
                throw new ArgumentException("Please select at least one lot.");
            }
        }

        public override string ToString()
        {
            return "Description=" + Description + " Lots=" + (Lots == null ? "" : string.Join(",", Lots));
        }
    }
}
