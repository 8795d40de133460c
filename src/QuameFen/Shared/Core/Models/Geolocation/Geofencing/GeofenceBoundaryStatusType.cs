/*
 * Position relative to a geofence; Inside is 0, so a default value reads as Inside rather than
 * Unknown.
 */
namespace QuameFen.Shared.Core.Models.Geolocation.Geofencing
{
    public enum GeofenceBoundaryStatusType
    {
        Inside,
        Outside,
        Unknown,
        Error,
        
    }


}
