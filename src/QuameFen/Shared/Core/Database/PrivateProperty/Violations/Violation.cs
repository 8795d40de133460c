/*
 * Holds one violation record stored as a SQLite row, with the vehicle, location, approval and
 * tow-job data for it, including a first and a second tow job. Formatting helpers turn the stored
 * strings into display text and fall back to a caller-supplied default when the parts are blank.
 * Predicates classify the record. IsBootingOutcome and the open-job checks feed IsBootingCall and
 * IsUnbootingCall, which the GetActive getters use to choose between first and second tow-job
 * fields. Each booting and tow-job predicate writes its result through Logger.Trace, so a single
 * getter call can log several lines.
 */
using SQLite;
using System;
using System.Text;
using BririDex.Shared.Core.Database;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.Core.Database.PrivateProperty.Common;

namespace QuameFen.Shared.Core.Database.PrivateProperty.Violations
{
    /// <summary>
    /// Each instance maps to one table row through the SQLite attributes on its properties;
    /// INVALID_VIOLATION_ID is the ViolationID value that marks a row as offline.
    /// </summary>
    public class Violation : BaseTable, ILastAlertDateTime
    {
        //http://sqlite.org/rowidtable.html
        public const long INVALID_VIOLATION_ID = 0;

        /// <summary>
        /// Local row key that SQLite assigns on insert; it is kept separate from ViolationID, which
        /// can still be INVALID_VIOLATION_ID for an offline row.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ViolationInternalID { get; set; }
        /// <summary>
        /// Zero (INVALID_VIOLATION_ID) makes IsOfflineViolation return true; the index speeds
        /// lookups by this value.
        /// </summary>
        [SQLite.Indexed]
        public long ViolationID { get; set; }
        /// <summary>
        /// Indexed so rows can be found by this identifier.
        /// </summary>
        [SQLite.Indexed]
        public string OfflineID { get; set; }
        public string HistoricalOfflineID { get; set; }
        public DateTime LastAlertDateTime { get; set; }

        /// <summary>
        /// IsHookedTowStatusWithDroppedFee compares this against 1005; GetActiveTowJobStatusID
        /// returns it unless the record is an unbooting call.
        /// </summary>
        public long TowJobStatusID { get; set; }

        public DateTime TowJobStatusTime { get; set; }

        public long TowJobLotID { get; set; }

        public string TowJobDriverNotes { get; set; }

        public DateTime? LastApprovedSignatureDateTime { get; set; }

        /// <summary>
        /// Stored without a currency sign; GetFormattedDroppedFee adds the "$".
        /// </summary>
        public string TowJobDroppedFee { get; set; }

        public string TowJobTicketNumber { get; set; }

        public long ViolationTypeID { get; set; }

        public long PatrolJobID { get; set; }
        public long CompanyID { get; set; }
        public long CompanyLotID { get; set; }
        public long VehicleID { get; set; }
        public long SessionID { get; set; }
        public string Username { get; set; }
        public string Space { get; set; }
        public DateTime? StatusTime { get; set; }
        public string Category { get; set; }
        public string DriverNotes { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string GpsTime { get; set; }

        public string VehicleYear { get; set; }
        public string VehicleColor { get; set; }
        public string VehicleMake { get; set; }
        public string VehicleModel { get; set; }
        public string Vin { get; set; }
        public string License { get; set; }
        public string LicenseState { get; set; }
        public long DisallowmentRuleID { get; set; }

        /// <summary>
        /// IsTowable tests this with an ordinal, case-sensitive match against "WAITING".
        /// </summary>
        public string Status { get; set; }

        public bool WarningTagRequiredFlag { get; set; }
        public bool UserEntryFlag { get; set; }
        public bool PreapprovalRequiredFlag { get; set; }
        public bool AttendanceRequiredFlag { get; set; }
        public string GracePeriod { get; set; }
        public bool DocumentsAvailableFlag { get; set; }

        public DateTime? WarningTagTime { get; set; }
        public string PreapprovalUsername { get; set; }
        public DateTime? PreapprovalTime { get; set; }

        public DateTime? LastApprovalNoticeTime { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime? OpportunityTime { get; set; }

        public string OpportunityTimeCalculated { get; set; }

        public DateTime? CancelledTime { get; set; }

        /// <summary>
        /// A value above zero counts as an existing first tow job in HasFirstTowJob.
        /// </summary>
        public long TowJobID { get; set; }
        public int TowJobHostStatusID { get; set; }
        public string TowJobHostStatusDescription { get; set; }
        public string TowJobAssignedDriverNumber { get; set; }
        public string TowJobAssignedDriverName { get; set; }
        public string TowJobAssignedTruckNumber { get; set; }
        public bool IsDeleted { get; set; }
        
        public string LotName { get; set; }
        public string ViolationDescription { get; set; }
        public string JobStatus { get; set; }
        public string DriverUsername { get; set; }
        public string VehicleDescription { get; set; }
        public string CaseNumber { get; set; }
        public DateTime? CaseNumberTime { get; set; }
        public string Address1 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public bool IsTowNow { get; set; }
        public DateTime LastTowNowAlertDateTime { get; set; }

        /// <summary>
        /// The only input to IsBootingOutcome, and so a requirement for both IsBootingCall and
        /// IsUnbootingCall.
        /// </summary>
        public bool OutcomeBootingFlag { get; set; }

        public string TowJobBootID { get; set; }
        public bool TowJobIsDeleted { get; set; }
        /// <summary>
        /// A value above zero counts as an existing second tow job in HasSecondTowJob.
        /// </summary>
        public long TowJobSecondJobID { get; set; }
        public long TowJobSecondStatusID { get; set; }
        public DateTime TowJobSecondStatusTime { get; set; }
        public int TowJobSecondHostStatusID { get; set; }
        public string TowJobSecondHostStatusDescription { get; set; }
        public bool TowJobSecondIsDeleted { get; set; }
        public string TowJobSecondUnbootingFee { get; set; }
        public string TowJobSecondDriverNotes { get; set; }
        public string TowJobSecondTicketNumber { get; set; }

        public bool WarningTaggedFlag { get; set; }

        public bool IsPinned { get; set; }

        /// <summary>
        /// A whitespace-only description is non-empty, so it is returned untrimmed instead of the
        /// default.
        /// </summary>
        public string GetFormattedVehicleDescription(string sDefault = "No Vehicle Description")
        {
            return (this.VehicleDescription != null && this.VehicleDescription.Length > 0) ? this.VehicleDescription : sDefault;
        }
        /// <summary>
        /// For example, "45.00" gives "$45.00"; null or "" gives sDefault.
        /// </summary>
        public string GetFormattedDroppedFee(string sDefault = "")
        {
            return (!string.IsNullOrEmpty(this.TowJobDroppedFee)) ? "$" + this.TowJobDroppedFee : sDefault;
        }
        public string GetFormattedUnbootingFee(string sDefault = "")
        {
            return (!string.IsNullOrEmpty(this.TowJobSecondUnbootingFee)) ? "$" + this.TowJobSecondUnbootingFee : sDefault;
        }
        /// <summary>
        /// For example, License " ABC123 " with LicenseState "TX" gives "ABC123 (TX)", state alone
        /// gives "(TX)", and license alone gives "ABC123 " with a trailing space; sDefault is used
        /// only when both are blank after trimming.
        /// </summary>
        public string GetFormattedLicensePlate(string sDefault = "No License Plate")
        {
            var sLicense = StringUtilities.ForceString(this.License).Trim();
            var sLicenseState = StringUtilities.ForceString(this.LicenseState).Trim();
            return (sLicense.Length > 0 || sLicenseState.Length > 0) ? string.Format("{0}{1}{2}{3}{4}", sLicense, ((sLicense.Length > 0) ? " " : ""), ((sLicenseState.Length > 0) ? "(" : ""), sLicenseState, ((sLicenseState.Length > 0) ? ")" : "")) : sDefault;
        }
        /// <summary>
        /// Address1 decides the result: if it is blank, sDefault is returned even when city, state
        /// or zip are set. For example, "1 Main St", "Austin", "TX", "78701" gives "1 Main
        /// St\nAustin, TX 78701", and with no city it gives "1 Main St\nTX 78701".
        /// </summary>
        public string GetFormattedAddress(string sDefault = "No Address")
        {
            var sAddress1 = StringUtilities.ForceString(this.Address1).Trim();
            var sCity = StringUtilities.ForceString(this.City).Trim();
            var sState = StringUtilities.ForceString(this.State).Trim();
            var sZip = StringUtilities.ForceString(this.Zip).Trim();
            return (sAddress1.Length > 0) ? string.Format("{0}{1}{2}{3}{4}{5}{6}", sAddress1, ((sAddress1.Length > 0) ? "\n" : ""), sCity, ((sCity.Length > 0) ? ", " : ""), sState, ((sState.Length > 0) ? " " : ""), sZip) : sDefault;
        }
        /// <summary>
        /// Builds the text from the stored year, color, make and model; it does not assign
        /// VehicleDescription.
        /// </summary>
        public string GenerateVehicleDescription()
        {
            return GenerateVehicleDescription(this.VehicleYear, this.VehicleColor, this.VehicleMake, this.VehicleModel);
        }
        /// <summary>
        /// Parts are joined in year, color, make, model order, trimmed, with single spaces, and
        /// null or blank parts are skipped. For example, ("2015", " Red ", null, "Civic") gives
        /// "2015 Red Civic". When every part is blank the result is an empty string, not a default.
        /// </summary>
        public string GenerateVehicleDescription(string sYear, string sColor, string sMake, string sModel)
        {
            var sb = new StringBuilder();
            foreach (string sDesc in new[] { sYear, sColor, sMake, sModel })
            {
                if ((sDesc != null) && (sDesc.Trim().Length > 0))
                {
                    if (sb.Length > 0) { sb.Append(" "); }
                    sb.Append(sDesc.Trim());
                }
            }
            return sb.ToString();
        }
        public bool IsOfflineViolation()
        {
            return (this.ViolationID == INVALID_VIOLATION_ID);
        }
        public bool IsTowable()
        {
            return (Status.Equals("WAITING"));
        }
        /// <summary>
        /// This uses IsNullOrWhiteSpace, while GetFormattedDroppedFee uses IsNullOrEmpty, so a
        /// whitespace-only fee fails this test but is still formatted with a "$".
        /// </summary>
        public bool IsHookedTowStatusWithDroppedFee()
        {
            return (this.TowJobStatusID == 1005 && !string.IsNullOrWhiteSpace(this.TowJobDroppedFee));
        }
        public bool IsBootingOutcome()
        {
            var isBootingOutcome = this.OutcomeBootingFlag;
            Logger.Trace(String.Format("[Violation:IsBootingOutcome] isBootingOutcome={0}", isBootingOutcome));
            return isBootingOutcome;
        }
        public bool HasFirstTowJob()
        {
            var hasFirstTowJob = (this.TowJobID > 0);
            Logger.Trace(String.Format("[Violation:HasFirstTowJob] hasFirstTowJob={0}", hasFirstTowJob));
            return hasFirstTowJob;
        }
        /// <summary>
        /// A first tow job is open when it exists and TowJobIsDeleted is false.
        /// </summary>
        public bool HasOpenFirstTowJob()
        {
            var hasOpenFirstTowJob = (HasFirstTowJob() && !this.TowJobIsDeleted);
            Logger.Trace(String.Format("[Violation:HasOpenFirstTowJob] hasOpenFirstTowJob={0}", hasOpenFirstTowJob));
            return hasOpenFirstTowJob;
        }
        public bool HasSecondTowJob()
        {
            var hasSecondTowJob = (this.TowJobSecondJobID > 0);
            Logger.Trace(String.Format("[Violation:HasSecondTowJob] hasSecondTowJob={0}", hasSecondTowJob));
            return hasSecondTowJob;
        }
        /// <summary>
        /// A second tow job is open when it exists and TowJobSecondIsDeleted is false.
        /// </summary>
        public bool HasOpenSecondTowJob()
        {
            var hasOpenSecondTowJob = (HasSecondTowJob() && !this.TowJobSecondIsDeleted);
            Logger.Trace(String.Format("[Violation:HasOpenSecondTowJob] hasOpenSecondTowJob={0}", hasOpenSecondTowJob));
            return hasOpenSecondTowJob;
        }
        public bool IsBootingCall() //aka Booting Journey / Step 2
        {
            var isBootingCall = (IsBootingOutcome() && HasOpenFirstTowJob());
            Logger.Trace(String.Format("[Violation:IsBootingCall] isBootingCall={0}", isBootingCall));
            return isBootingCall;
        }
        /// <summary>
        /// This requires the first tow job to be absent or deleted, while IsBootingCall requires it
        /// to be open, so the two can never both be true for the same field values.
        /// </summary>
        public bool IsUnbootingCall() //aka Unbooting Call
        {
            var isUnbootingCall = (IsBootingOutcome() && (!HasOpenFirstTowJob() && HasOpenSecondTowJob()));
            Logger.Trace(String.Format("[Violation:IsUnbootingCall] isUnbootingCall={0}", isUnbootingCall));
            return isUnbootingCall;
        }
        /// <summary>
        /// For example, with OutcomeBootingFlag true, TowJobID 10 deleted and TowJobSecondJobID 20
        /// not deleted, the result is 20. In every other case TowJobID is returned, even when it is
        /// 0 or the record is not a booting call.
        /// </summary>
        public long GetActiveTowJobID() //either:  1st Tow for Step 2 OR 2nd Tow for Step 3
        {
            var activeTowJobID = this.TowJobID;
            if (IsUnbootingCall())
            {
                activeTowJobID = this.TowJobSecondJobID;
            }
            Logger.Trace(String.Format("[Violation:GetActiveTowJobID] activeTowJobID={0}  (TowJobID={1}, TowJobSecondJobID={2})", activeTowJobID, this.TowJobID, this.TowJobSecondJobID));
            return activeTowJobID;
        }
        /// <summary>
        /// Makes the same choice as GetActiveTowJobID, but evaluates IsUnbootingCall again, so the
        /// ID and status stay paired only if the tow-job fields do not change between the two
        /// calls.
        /// </summary>
        public long GetActiveTowJobStatusID() //either:  1st Tow for Step 2 OR 2nd Tow for Step 3
        {
            var activeTowJobStatusID = this.TowJobStatusID;
            if (IsUnbootingCall())
            {
                activeTowJobStatusID = this.TowJobSecondStatusID;
            }
            Logger.Trace(String.Format("[Violation:GetActiveTowJobStatusID] activeTowJobStatusID={0}  (TowJobStatusID={1}, TowJobSecondStatusID={2})", activeTowJobStatusID, this.TowJobStatusID, this.TowJobSecondStatusID));
            return activeTowJobStatusID;
        }
    }
}
