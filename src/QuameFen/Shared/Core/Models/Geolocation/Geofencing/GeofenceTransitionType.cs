/*
 * Geofence transition stages; WaitingForEntry is 0, so it is the default.
 */
namespace QuameFen.Shared.Core.Models.Geolocation.Geofencing
{
    public enum GeofenceTransitionType
    {
        WaitingForEntry,
        WaitingForExit,
        Complete
    }
}
