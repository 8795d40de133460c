/*
 * Fields for updateDescription. The session, job and lot IDs identify the stored vehicle. Year,
 * colour, make, model, plate, plate state, VIN and barcode are all strings, so Year is sent as
 * text and not as a number.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.UpdateDescription
{
    public class UpdateDescriptionRequestPayload : RangerRequestPayload
    {
        public long SessionID { get; set; }
        public long JobID { get; set; }
        public long LotID { get; set; }
        public string Year { get; set; }
        public string Color { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public string LicensePlate { get; set; }
        public string LicensePlateState { get; set; }
        public string VIN { get; set; }
        public string Barcode { get; set; }


        public UpdateDescriptionRequestPayload()
            : base()
        {
            Logger.Trace("[UpdateDescriptionRequestPayload:UpdateDescriptionRequestPayload]");
        }
    }
}
