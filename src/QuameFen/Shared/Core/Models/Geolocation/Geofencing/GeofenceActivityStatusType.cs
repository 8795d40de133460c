/*
 * Geofence check results; Active is 0, so a value never set reads as Active.
 */
namespace QuameFen.Shared.Core.Models.Geolocation.Geofencing
{
    public enum GeofenceActivityStatusType
    {
        Active,
        Complete,
        Error
    }
}
