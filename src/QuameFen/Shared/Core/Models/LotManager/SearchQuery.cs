/*
 * Holds the search screen's criteria: two switches for which vehicles to include and five text
 * filters. SearchModel.Search copies every property into its request as it is. ExecuteSearch uses
 * a fresh default query when none is set, and ExecuteRefresh sends a fresh one together with the
 * selected vehicle's JobID.
 */
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.Models.LotManager
{
    /// <summary>
    /// What the search screen asks for; empty fields are not used. Kept in SearchModel.
    /// </summary>
    public class SearchQuery
    {
        #region Members
        public bool ShowActive { get; set; }
        public bool ShowPending { get; set; }
        public string VehicleBarcode { get; set; }
        public string VehicleDescription { get; set; }
        public string VehicleLicense { get; set; }
        public string VehicleVINLast4 { get; set; }
        public string VehicleVIN { get; set; }
        #endregion

        public SearchQuery()
        {
            Logger.Trace("[SearchQuery:SearchQuery]");
        }

        public override string ToString()
        {
            return "ShowActive=" + ShowActive + " ShowPending=" + ShowPending + " VehicleBarcode=" + VehicleBarcode
                + " VehicleDescription=" + VehicleDescription + " VehicleLicense=" + VehicleLicense
                + " VehicleVINLast4=" + VehicleVINLast4 + " VehicleVIN=" + VehicleVIN;
        }
    }
}
