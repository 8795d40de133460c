namespace QuameFen.Shared.Core.Database.Common
{
    /// <summary>
    /// Configuration keys used by name (nameof(PersistenceKeys.X)); each name equals the key
    /// string of the matching ConfigurationDataModel constant.
    /// </summary>
    public enum PersistenceKeys
    {
        SessionID,
        SessionCredentialsType,
        CompanyID,
        DriverNumber,
        TruckNumber,
        PPCompanyLotID,
        PPPatrolJobID,
        PPViolationID,
        PPOfflineID,
        PPViolationListSortAsc
    }
}
