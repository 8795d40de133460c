/*
 * Query fields for the lot manager search call: the session, a job ID, two flags named for active
 * and pending jobs, and text filters on barcode, description, licence, and the full VIN or its
 * last four characters.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Search
{
    public class SearchRequestPayload : RangerRequestPayload
    {
        public long SessionID { get; set; }
        public long JobID { get; set; }
        public bool ShowActive { get; set; }
        public bool ShowPending { get; set; }
        public string VehicleBarcode { get; set; }
        public string VehicleDescription { get; set; }
        public string VehicleLicense { get; set; }
        public string VehicleVINLast4 { get; set; }
        public string VehicleVIN { get; set; }


        public SearchRequestPayload()
            : base()
        {
            Logger.Trace("[SearchRequestPayload:SearchRequestPayload]");
        }
    }
}
