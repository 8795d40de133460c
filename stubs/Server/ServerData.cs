// Replacement of the lot-service host: the seed data read from the data file (data.json).
using System;
using System.Collections.Generic;

namespace LotManager.Server
{
    /// <summary>
    /// The data file as a whole. Member names match the file's (case-insensitive).
    /// </summary>
    public class ServerData
    {
        public CompanyData Company { get; set; } = new CompanyData();
        public List<UserData> Users { get; set; } = new List<UserData>();
        public List<LotData> Lots { get; set; } = new List<LotData>();
        public List<MakeAndModelData> MakesAndModels { get; set; } = new List<MakeAndModelData>();

        /// <summary>
        /// Tow jobs: pending ones (towed in, not yet admitted), stored and discharged vehicles.
        /// </summary>
        public List<JobData> Jobs { get; set; } = new List<JobData>();
    }

    public class CompanyData
    {
        public int ID { get; set; }
        public string Name { get; set; } = "";
        public string ShortName { get; set; } = "";
    }

    public class UserData
    {
        public string UserName { get; set; } = "";
        public string Password { get; set; } = "";
    }

    public class LotData
    {
        public long ID { get; set; }
        public string Description { get; set; } = "";
    }

    public class MakeAndModelData
    {
        public string Make { get; set; } = "";
        public string Model { get; set; } = "";
    }

    /// <summary>
    /// Status values of a job.
    /// </summary>
    public static class JobStatus
    {
        public const string PENDING = "pending";
        public const string STORED = "stored";
        public const string DISCHARGED = "discharged";
    }

    /// <summary>
    /// One tow job / stored vehicle: the record every lot-manager endpoint works on. Times are
    /// local times of the lot; null where none.
    /// </summary>
    public class JobData
    {
        public long JobID { get; set; }

        /// <summary>
        /// pending, stored or discharged (JobStatus).
        /// </summary>
        public string Status { get; set; } = JobStatus.PENDING;

        public int VehicleYear { get; set; }
        public string VehicleColor { get; set; } = "";
        public string VehicleMake { get; set; } = "";
        public string VehicleModel { get; set; } = "";
        public string VehicleVIN { get; set; } = "";
        public string VehicleLicense { get; set; } = "";
        public string VehicleLicenseState { get; set; } = "";
        public string Barcode { get; set; } = "";
        public string Description { get; set; } = "";

        public long LotID { get; set; }
        public string LotRow { get; set; } = "";
        public string LotSlot { get; set; } = "";

        /// <summary>
        /// Tow status: when the vehicle was dropped at the lot and when the tow was cleared.
        /// </summary>
        public DateTime? DroppedTime { get; set; }
        public DateTime? ClearedTime { get; set; }

        /// <summary>
        /// Admission: the storage start time and which time it was taken from (NOW, DROP, CLR).
        /// </summary>
        public DateTime? AdmitStartTime { get; set; }
        public string AdmitStartTimeType { get; set; } = "";
        public DateTime? StorageStartDate { get; set; }

        /// <summary>
        /// Condition summary: damage level 0-100 (steps of 25), drivable YES / NO / DK.
        /// </summary>
        public long OverallDamageLevel { get; set; }
        public string DrivableType { get; set; } = "DK";
        public bool DetailedAssessmentCompleteFlag { get; set; }

        public string DischargeComment { get; set; } = "";
        public DateTime? DischargeTime { get; set; }

        public List<HistoryData> History { get; set; } = new List<HistoryData>();
        public List<NoteData> Notes { get; set; } = new List<NoteData>();
        public List<HoldData> Holds { get; set; } = new List<HoldData>();
        public List<ConditionItemData> ConditionItems { get; set; } = new List<ConditionItemData>();
    }

    /// <summary>
    /// One history event of a job.
    /// </summary>
    public class HistoryData
    {
        public long MessageID { get; set; }
        public string TransactionDescription { get; set; } = "";
        public DateTime Timestamp { get; set; }
    }

    public class NoteData
    {
        public long ID { get; set; }
        public string Text { get; set; } = "";
        public string CreatedBy { get; set; } = "";
        public DateTime Timestamp { get; set; }
    }

    /// <summary>
    /// One condition item of a job: a damaged section (a VehicleSection name), its damage level
    /// code ("10".."50") and notes.
    /// </summary>
    public class ConditionItemData
    {
        public long ID { get; set; }
        public string Section { get; set; } = "";
        public string DamageLevel { get; set; } = "";
        public string Notes { get; set; } = "";
        public DateTime CreatedTime { get; set; }
        public string LastModifiedBy { get; set; } = "";
    }

    public class HoldData
    {
        public string AccountCode { get; set; } = "";
        public string Type { get; set; } = "";
        public string Status { get; set; } = "";
        public string CreateName { get; set; } = "";
        public string CreateComments { get; set; } = "";
        public string ReleaseComments { get; set; } = "";
        public DateTime CreateTimestamp { get; set; }
    }
}
