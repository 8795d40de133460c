/*
 * Fields for updateLocation: the session, job and target lot IDs, with row, slot and barcode sent
 * as strings.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.UpdateLocation
{
    public class UpdateLocationRequestPayload : RangerRequestPayload
    {
        public long SessionID { get; set; }
        public long JobID { get; set; }
        public long LotID { get; set; }
        public string Row { get; set; }
        public string Slot { get; set; }
        public string Barcode { get; set; }


        public UpdateLocationRequestPayload()
            : base()
        {
            Logger.Trace("[UpdateLocationRequestPayload:UpdateLocationRequestPayload]");
        }
    }
}
