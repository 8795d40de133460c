/*
 * A SQLite table row for one patrol job, carrying its status, scheduling, assignment, physical
 * address and a copy of lot and account attributes. The auto-increment PatrolInternalID is the
 * primary key. PatrolJobID, CompanyLotID and LotID are indexed so rows can be found by any of
 * them. CreateTime and ScheduledDate are nullable, so rows may hold no value for them.
 */
using System;
using QuameFen.Shared.Core.Database.PrivateProperty.Common;
using SQLite;

using BririDex.Shared.Core.Database;

namespace QuameFen.Shared.Core.Database.PrivateProperty.Patrols
{
    /// <summary>
    /// The ICompanyLotID and ILastAlertDateTime interfaces let shared code read CompanyLotID and
    /// LastAlertDateTime without knowing the concrete table type.
    /// </summary>
    public class Patrol : BaseTable, ICompanyLotID, ILastAlertDateTime
    {
        // Original
        #region Public Properties

        [PrimaryKey, AutoIncrement]
        public int PatrolInternalID { get; set; }

        /// <summary>
        /// The Indexed attribute makes sqlite-net create an index on this column, which speeds up
        /// lookups by job ID.
        /// </summary>
        [Indexed]
        public long PatrolJobID { get; set; }

        /// <summary>
        /// CompanyLotID is indexed separately from LotID, so either one can be used as a lookup
        /// key.
        /// </summary>
        [Indexed]
        public long CompanyLotID { get; set; }

        // v1.9.7
        [Indexed]
        public long LotID { get; set; }

        public DateTime ReceivedDate { get; set; }

        public string Status { get; set; }
        /// <summary>
        /// StatusTime is nullable, so a status can be stored without a time.
        /// </summary>
        public DateTime? StatusTime { get; set; }

        // Last patrol - This is the last status that is not "1".
        public DateTime LastAlertDateTime { get; set; }

        public int CompanyID { get; set; }

        // Public Properties
        
        // v1.9.1  CreatTime --> CreateTime
        // v2.0.1  Added ? to make nullable  (Patrols v1.03)
        public DateTime? CreateTime { get; set; }
        
        public string JobDescription { get; set; }

        public string Reason { get; set; }

        public string Notes { get; set; }

        // v1.9.1  ScheduleDate --> ScheduledDate
        // v2.0.1  Added ? to make nullable  (Patrols v1.03)
        public DateTime? ScheduledDate { get; set; }
        
        public string AssignmentStatus { get; set; }

        public string AssignedUsername { get; set; }
                
        /// <summary>
        /// AssignedSessionID is nullable, so a patrol with no session holds null here rather than
        /// zero.
        /// </summary>
        public int? AssignedSessionID { get; set; }
                
        public bool IsDeleted { get; set; }
        
        // PhysicalAdd1 --> PhysicalAddress
        public string PhysicalAddress { get; set; }
        
        // New
        public string PhysicalAddress1 { get; set; }
        public string PhysicalCity { get; set; }
        public string PhysicalState { get; set; }
        public string PhysicalZip { get; set; }
        public string PhysicalPhone { get; set; }
        
        /// <summary>
        /// Coordinates are stored as text here, unlike the double columns on Space, so callers must
        /// parse them before doing any numeric work.
        /// </summary>
        public string PhysicalLatitude { get; set; }
        public string PhysicalLongitude { get; set; }
        // Public Properties

        // v2.0.1
        #region v2.0.1 (Patrols v1.0.3)

        // v2.0.1
        public string LotName { get; set; }

        // v2.0.1
        public string PropertyName { get; set; }

        public int AcctID { get; set; }

        public string AccountCode { get; set; }

        public string AccountName { get; set; }

        public bool PatrolFlag { get; set; }

        // v2.0.7
        public int PatrolPriority { get; set; }

        public string Zone { get; set; }
        public bool ParkingGarageFlag { get; set; }
        /// <summary>
        /// The garage height is split into feet and inches, and both parts are nullable so an
        /// unknown height can be stored.
        /// </summary>
        public int? ParkingGarageHeightFeet { get; set; }
        public int? ParkingGarageHeightInches { get; set; }
        public bool PermitsRequiredFlag { get; set; }
        public bool LotSecurityFlag { get; set; }
        public string TruckEntryPreferredStreet { get; set; }
        public string CustomerPickupPreferredLot { get; set; }
        public string PoliceJurisdiction { get; set; }
        public string PoliceJurisdictionPhone { get; set; }
        public bool NumberedSpacesFlag { get; set; }
        public int? NumberOfSpaces { get; set; }
        public int? NumberOfVehicles { get; set; }
        public string LotNotes { get; set; }

        // v2.0.1 (Patrols v1.0.3)
        public bool MappingAvailableFlag { get; set; }        

        #endregion v2.0.1 (Patrols v1.0.3)
        
        // v2.0.3 (for isDefault, "Assigned to:" text)
        public string Username { get; set; }

        // v2.0.3
        public bool IsUnassignmentRequested { get; set; }

        #endregion Public Properties
    }
}
