/*
 * Named geofence with a validity flag that checks a position asynchronously and returns a
 * GeofenceActivityStatusType.
 */
using System.Threading.Tasks;
using BririDex.Shared.Core.Geolocation;

namespace QuameFen.Shared.Core.Models.Geolocation.Geofencing
{
    public interface IGeofence
    {
        string Name { get; }

        bool IsValid { get; }

        Task<GeofenceActivityStatusType> CheckPosition(IGeolocationPosition oPosition);
    }
}
