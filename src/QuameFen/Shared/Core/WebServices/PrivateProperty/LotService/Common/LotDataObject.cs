/*
 * Carries one lot record. It holds IDs linking the lot to company, property, business unit and
 * corporation, plus patrol settings, temporary holds, garage clearance, security and access notes.
 * It also holds the physical address with coordinates as strings, and three approval flags.
 * Several groups pair a bool flag with the detail fields that go with it.
 */
using System;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common
{
    /// <summary>
    /// One lot with its property, business unit and corporation as sent by the lot service. Unlike
    /// PatrolDataObject, numberOfSpaces and numberOfVehicles are strings here.
    /// </summary>
    public class LotDataObject : BaseJsonObject
    {
        /// <summary>
        /// A separate value from companyLotID. ViolationDataObject and
        /// LotWithWaitingCountDataObject refer to lots by companyLotID.
        /// </summary>
        public long id { get; set; }
        public long companyLotID { get; set; }
        public long companyID { get; set; }
        public long propertyID { get; set; }
        public int priority { get; set; }
        public string name { get; set; }
        public int acctID { get; set; }
        public bool patrolFlag { get; set; }
        public int patrolPriority { get; set; }
        public string zone { get; set; }
        public bool temporaryHoldFlag { get; set; }
        /// <summary>
        /// Both hold dates are nullable, so a lot can have temporaryHoldFlag set with either date
        /// missing.
        /// </summary>
        public DateTime? temporaryHoldStartDate { get; set; }
        public DateTime? temporaryHoldEndDate { get; set; }
        public bool parkingGarageFlag { get; set; }
        /// <summary>
        /// Clearance is split into feet and inches, both nullable; 7 ft 6 in would be 7 and 6.
        /// </summary>
        public int? parkingGarageHeightFeet { get; set; }
        public int? parkingGarageHeightInches { get; set; }
        public bool permitsRequiredFlag { get; set; }
        public bool lotSecurityFlag { get; set; }
        public bool camerasFlag { get; set; }
        public bool guardedFlag { get; set; }
        public bool gatedFlag { get; set; }
        public string gateCode { get; set; }
        public bool otherSecurityFlag { get; set; }
        public string truckEntryPreferredStreet { get; set; }
        public string customerPickupPreferredLot { get; set; }
        public string policeJurisdiction { get; set; }
        public string policeJurisdictionPhone { get; set; }
        /// <summary>
        /// numberedSpacesFlag is a bool, but the two counts after it are strings and need parsing
        /// before arithmetic.
        /// </summary>
        public bool numberedSpacesFlag { get; set; }
        public string numberOfSpaces { get; set; }
        public string numberOfVehicles { get; set; }
        public string notes { get; set; }
        public bool mappingAvailableFlag { get; set; }
        /// <summary>
        /// Both schedule fields are free text, not structured day or time values.
        /// </summary>
        public string scheduleDaysOfWeek { get; set; }
        public string schedulePeriod { get; set; }
        public string physicalAddress { get; set; }
        public string physicalAddress1 { get; set; }
        public string physicalCity { get; set; }
        public string physicalState { get; set; }
        public string physicalZip { get; set; }
        public string physicalPhone { get; set; }
        /// <summary>
        /// Coordinates are strings, not numbers, so they must be parsed before any distance or map
        /// use.
        /// </summary>
        public string physicalLatitude { get; set; }
        public string physicalLongitude { get; set; }
        public bool corporateApprovalFlag { get; set; }
        public bool businessUnitApprovalFlag { get; set; }
        public bool propertyApprovalFlag { get; set; }
        public string propertyName { get; set; }
        /// <summary>
        /// The business unit and corporation IDs are ints, while propertyID and companyID are
        /// longs.
        /// </summary>
        public int businessUnitID { get; set; }
        public string businessUnitName { get; set; }
        public int corporationID { get; set; }
        public string corporationName { get; set; }


        public LotDataObject()
            : base()
        {
            Logger.Trace("[LotDataObject:LotDataObject]");
        }
    }
}
