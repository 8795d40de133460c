/*
 * Maps one violation record onto properties that are camelCase except GPS. The record holds ID
 * links to company, lot, vehicle, patrol job and tow jobs. It also holds location and vehicle
 * text, rule flags and times, and the state of a first and a second tow job. The constructor
 * assigns GPS, so it is not null right after construction.
 */
using System;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.Common
{
    /// <summary>
    /// One violation or opportunity as sent by the host, with its vehicle, rule flags and up to two
    /// tow jobs. statusTime and createdDate are not nullable, so the reply must send dates for
    /// them; the other times may be null.
    /// </summary>
    public class ViolationDataObject : BaseJsonObject
    {
        public long violationID { get; set; }
        public string clientToken { get; set; }
        public long violationTypeID { get; set; }
        public long patrolJobID { get; set; }
        public long companyID { get; set; }
        public long companyLotID { get; set; }
        public long vehicleID { get; set; }
        public long sessionID { get; set; }
        public string username { get; set; }
        public string space { get; set; }
        /// <summary>
        /// A non-nullable DateTime starts as DateTime.MinValue until something assigns it.
        /// </summary>
        public DateTime statusTime { get; set; }
        public string category { get; set; }
        public string driverNotes { get; set; }
        public GPSDataObject GPS { get; set; }
        public string address1 { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string zip { get; set; }
        public string vehicleYear { get; set; }
        public string vehicleColor { get; set; }
        public string vehicleMake { get; set; }
        public string vehicleModel { get; set; }
        public string vin { get; set; }
        public string license { get; set; }
        public string licenseState { get; set; }
        public long disallowmentRuleID { get; set; }
        public string status { get; set; }
        public bool warningTagRequiredFlag { get; set; }
        public bool userEntryFlag { get; set; }
        public bool preapprovalRequiredFlag { get; set; }
        public bool attendanceRequiredFlag { get; set; }
        /// <summary>
        /// Stored as text, not as a TimeSpan, so any arithmetic with it needs parsing first.
        /// </summary>
        public string gracePeriod { get; set; }
        public bool documentsAvailableFlag { get; set; }
        public DateTime? warningTagTime { get; set; }
        public string preapprovalUsername { get; set; }
        public DateTime? preapprovalTime { get; set; }
        public DateTime? lastApprovalNoticeTime { get; set; }
        public DateTime createdDate { get; set; }
        public DateTime? opportunityTime { get; set; }
        /// <summary>
        /// A text value that sits beside the nullable opportunityTime; neither one is derived from
        /// the other in this class.
        /// </summary>
        public string opportunityTimeCalculated { get; set; }
        public DateTime? cancelledTime { get; set; }
        /// <summary>
        /// towJobID through towJobAssignedTruckNumber, together with towJobIsDeleted, describe the
        /// first tow job. The fields with the towJobSecond prefix describe the second one.
        /// </summary>
        public long towJobID { get; set; }
        /// <summary>
        /// The status is given both as an int ID and as text in towJobStatus; the same pairing is
        /// used for the second tow job.
        /// </summary>
        public int towJobStatusID { get; set; }
        public string towJobStatus { get; set; }
        public string towJobAssignedDriverNumber { get; set; }
        public string towJobAssignedDriverName { get; set; }
        public string towJobAssignedTruckNumber { get; set; }
        /// <summary>
        /// Marks the violation itself; towJobIsDeleted and towJobSecondIsDeleted mark each tow job
        /// separately.
        /// </summary>
        public bool isDeleted { get; set; }
        public string lotName { get; set; }
        public string violationDescription { get; set; }
        public string jobStatus { get; set; }
        public string driverUsername { get; set; }
        public string vehicleDescription { get; set; }
        public string caseNumber { get; set; }
        public DateTime? caseNumberTime { get; set; }
        public bool isTowNow { get; set; }
        public bool outcomeBootingFlag { get; set; }
        public string bootID { get; set; }
        public bool towJobIsDeleted { get; set; }
        /// <summary>
        /// Like any long, this is 0 until assigned.
        /// </summary>
        public long towJobSecondID { get; set; }
        public int towJobSecondStatusID { get; set; }
        public string towJobSecondStatus { get; set; }
        public bool towJobSecondIsDeleted { get; set; }
        public bool warningTaggedFlag { get; set; }


        public ViolationDataObject()
            : base()
        {
            Logger.Trace("[ViolationDataObject:ViolationDataObject]");

            // The converter reads GPS without a null check, so a reply without GPS still gives an
            // empty position.
            GPS = new GPSDataObject();
        }
    }
}
