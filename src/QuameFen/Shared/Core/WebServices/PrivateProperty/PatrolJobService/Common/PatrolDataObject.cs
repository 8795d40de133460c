/*
 * Describes one patrol job together with its lot: schedule, status and assignment, physical
 * address and contact, account, and lot details such as garage height, permits, spaces and notes.
 * Nullable members can hold no value at all, while plain int and bool members read 0 and false
 * until set.
 */
using System;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Common
{
    public class PatrolDataObject : BaseJsonObject
    {
        /// <summary>
        /// All IDs here are int, whereas the lot service objects use long for IDs.
        /// </summary>
        public int id { get; set; }
        public int companyID { get; set; }
        public int lotID { get; set; }
        public int companyLotID { get; set; }
        /// <summary>
        /// Nullable, so a job can carry no create time at all instead of DateTime.MinValue.
        /// </summary>
        public DateTime? createTime { get; set; }
        public string jobDescription { get; set; }
        public string reason { get; set; }
        public string notes { get; set; }
        public DateTime? scheduledDate { get; set; }
        public string status { get; set; }
        public string assignmentStatus { get; set; }
        public string assignedUsername { get; set; }
        /// <summary>
        /// Nullable, so "no session ID" is kept distinct from a session ID of 0.
        /// </summary>
        public int? assignedSessionID { get; set; }
        public bool isDeleted { get; set; }
        public string physicalAddress { get; set; }
        public string physicalAddress1 { get; set; }
        public string physicalCity { get; set; }
        public string physicalState { get; set; }
        public string physicalZip { get; set; }
        public string physicalPhone { get; set; }
        /// <summary>
        /// Latitude and longitude are strings, so nothing here parses or range-checks them.
        /// </summary>
        public string physicalLatitude { get; set; }
        public string physicalLongitude { get; set; }
        public string lotName { get; set; }
        public string propertyName { get; set; }
        public int acctID { get; set; }
        public string accountCode { get; set; }
        public string accountName { get; set; }
        public bool patrolFlag { get; set; }
        public int patrolPriority { get; set; }
        public string zone { get; set; }
        public bool parkingGarageFlag { get; set; }
        /// <summary>
        /// Height is split across two members; for a height of 7 ft 6 in, set 7 here and 6 in
        /// parkingGarageHeightInches. Either member may be null.
        /// </summary>
        public int? parkingGarageHeightFeet { get; set; }
        public int? parkingGarageHeightInches { get; set; }
        public bool permitsRequiredFlag { get; set; }
        public bool lotSecurityFlag { get; set; }
        public string truckEntryPreferredStreet { get; set; }
        public string customerPickupPreferredLot { get; set; }
        public string policeJurisdiction { get; set; }
        public string policeJurisdictionPhone { get; set; }
        public bool numberedSpacesFlag { get; set; }
        /// <summary>
        /// Null and 0 are distinct here: null holds no count, while 0 is a count of zero.
        /// </summary>
        public int? numberOfSpaces { get; set; }
        public int? numberOfVehicles { get; set; }
        public string lotNotes { get; set; }
        public bool mappingAvailableFlag { get; set; }
        public string username { get; set; }


        public PatrolDataObject() : base()
        {
            Logger.Trace("[PatrolDataObject:PatrolDataObject]");
        }
    }
}
