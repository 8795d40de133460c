/*
 * Body fields of admit, sent as "req" by AdmitRequest: the session, the pending job, the lot it
 * goes into, the vehicle details, and when storage began.
 */
using System;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Admit
{
    public class AdmitRequestPayload : RangerRequestPayload
    {
        public long SessionID { get; set; }
        public long JobID { get; set; }
        public long LotID { get; set; }
        public string Barcode { get; set; }
        public string Year { get; set; }
        public string Color { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public string VIN { get; set; }
        public string LicensePlate { get; set; }
        public string LicensePlateState { get; set; }
        /// <summary>
        /// As a non-nullable DateTime it always carries a value, DateTime.MinValue if never
        /// assigned; set it together with AdmitStartTimeType below so the two agree.
        /// </summary>
        public DateTime AdmitStartTimestamp { get; set; }

        /// <summary>
        /// NOW, DROP or CLR: which time AdmitStartTimestamp was taken from.
        /// </summary>
        public string AdmitStartTimeType { get; set; }


        public AdmitRequestPayload()
            : base()
        {
            Logger.Trace("[AdmitRequestPayload:AdmitRequestPayload]");
        }
    }
}
