/*
 * Defines the key strings that callers pass to configuration lookups. For example,
 * AppEventModel.RemoteLog reads COMPANY_ID as an int through GetConfigurationValue. The class adds
 * only constants to BaseConfigurationDataModel.
 */
using BririDex.Shared.Core.Database.Configuration;

namespace QuameFen.Shared.Core.Database
{
    /// <summary>
    /// Lookups match on the string values, not on the constant names. No two values here repeat,
    /// and editing a value's text points every caller at a different key.
    /// </summary>
    public class ConfigurationDataModel : BaseConfigurationDataModel
    {
        public const string APP_UUID = "AppUUID";
        public const string SESSION_ID = "SessionID";
        public const string COMPANY_ID = "CompanyID";
        public const string COMPANY_NAME = "CompanyName";
        public const string USER_NAME = "UserName";
        public const string SESSION_CREATED_DATETIME = "SessionCreatedDateTime";
        public const string DRIVER_NUMBER = "DriverNumber";
        public const string TRUCK_NUMBER = "TruckNumber";
        public const string SESSION_CREDENTIALS_TYPE = "SessionCredentialsType";
        public const string STORAGE_JOB_ID = "StorageJobID";
        public const string MASTER_JOB_ID = "MasterJobID";
        public const string TOW_JOB_ID = "TowJobID";
        public const string PP_PATROL_JOB_ID = "PPPatrolJobID";
        public const string PP_COMPANY_LOT_ID = "PPCompanyLotID";
        public const string PP_VIOLATION_ID = "PPViolationID";
        public const string PP_OFFLINE_ID = "PPOfflineID";
        public const string CLOUD_STORAGE_TYPE = "CloudStorageType";
        public const string CLOUD_STORAGE_KEY = "CloudStorageKey";
        public const string CLOUD_STORAGE_SECRET = "CloudStorageSecret";
        public const string CLOUD_STORAGE_REFRESH_TOKEN = "CloudStorageRefreshToken";
        public const string LOT_LIST = "LotList";
        /// <summary>
        /// The two inventory keys shorten their values to "Inv", so a value does not always spell
        /// out its constant's name; callers should use the constants instead of retyping the text.
        /// </summary>
        public const string INVENTORY_VEHICLE_SELECTED = "InvVehicleSelected";
        public const string INVENTORY_CHECK_SELECTED = "InvCheckSelected";
        public const string SIGNALR_MESSAGEIDS = "SignalRMessageIDs";
        /// <summary>
        /// This value ends in "Asc" while the constant ends in ASCENDING, another case where name
        /// and value differ.
        /// </summary>
        public const string PP_VIOLATION_LIST_SORT_ASCENDING = "PPViolationListSortAsc";
        public const string PP_ASSIGNED_SPACE_LIST_SORT_ORDER = "PPAssignedSpaceListSortOrder";
        public const string PP_PATROL_LIST_SORT_ORDER = "PPPatrolListSortOrder";
    }
}
