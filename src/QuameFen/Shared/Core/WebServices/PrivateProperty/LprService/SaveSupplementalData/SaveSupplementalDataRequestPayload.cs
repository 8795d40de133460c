/*
 * Carries one LPR capture for saving: IDs, session, time, GPS, the plate as entered and as read
 * with confidence scores, notes and images.
 */
using System.Collections.Generic;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LprService.SaveSupplementalData
{
    public class SaveSupplementalDataRequestPayload : RangerRequestPayload
    {
        public string ID { get; set; }
        public string GUID { get; set; }
        public long SessionID { get; set; }
        /// <summary>
        /// CreatedTime is a string rather than a DateTime, so it holds whatever text the caller
        /// writes.
        /// </summary>
        public string CreatedTime { get; set; }
        public GPSDataObject GPS { get; set; }
        public string License { get; set; }
        public string LicenseState { get; set; }
        public string Location { get; set; }
        public bool WarningTaggedFlag { get; set; }
        public string DriverNotes { get; set; }
        public string LPRLicense { get; set; }
        /// <summary>
        /// Confidence values are plain doubles, and nothing here checks their range.
        /// </summary>
        public double LPRLicenseConfidence { get; set; }
        public string LPRLicenseState { get; set; }
        public double LPRLicenseStateConfidence { get; set; }
        public int LPRImageIndex { get; set; }
        public List<string> Images { get; set; }


        public SaveSupplementalDataRequestPayload()
            : base()
        {
            Logger.Trace("[SaveSupplementalDataRequestPayload:SaveSupplementalDataRequestPayload]");

            // GPS starts as a new object so callers can set its members directly; the other
            // reference members, Images among them, start null.
            GPS = new GPSDataObject(true);
        }
    }
}
