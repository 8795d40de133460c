using System.Threading.Tasks;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Geolocation;
using BririDex.Shared.Core.Geolocation.XamarinEssentials;

using QuameFen.Shared.Core.Database.PrivateProperty.Patrols;
using QuameFen.Shared.Core.Geolocation;
using QuameFen.Shared.Core.Models.Geolocation.Geofencing;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Patrols
{
    /// <summary>
    /// A circle of the given radius (meters) around the patrol's lot. It waits for the device to
    /// enter, then to leave; leaving completes it. Valid only for a patrol whose physical latitude
    /// and longitude (host format, e.g. "N 12.3") parse.
    /// </summary>
    public class PatrolGeofence : IGeofence
    {
        private readonly GeolocationPosition m_oCenter;
        private readonly double m_dRadiusInMeters;
        private GeofenceTransitionType m_eTransition = GeofenceTransitionType.WaitingForEntry;

        public string Name { get; private set; }

        public bool IsValid { get; private set; }

        public PatrolGeofence(Patrol oPatrol, double dRadiusInMeters)
        {
            m_dRadiusInMeters = dRadiusInMeters;
            Name = "Patrol " + ((oPatrol != null) ? oPatrol.PatrolJobID.ToString() : "NULL");

            if (oPatrol != null)
            {
                double? dLatitude = DegreesConverter.FromOTALatitude(oPatrol.PhysicalLatitude);
                double? dLongitude = DegreesConverter.FromOTALongitude(oPatrol.PhysicalLongitude);

                if (dLatitude.HasValue && dLongitude.HasValue)
                {
                    m_oCenter = new GeolocationPosition() { Latitude = dLatitude.Value, Longitude = dLongitude.Value };
                    IsValid = m_oCenter.IsValid && (dRadiusInMeters > 0);
                }
            }
            Logger.Trace("[PatrolGeofence:PatrolGeofence] Name=" + Name + " IsValid=" + IsValid.ToString());
        }

        /// <summary>
        /// Error for an invalid fence or a position that gives no distance; Complete once the
        /// device left the circle after entering it; otherwise Active.
        /// </summary>
        public Task<GeofenceActivityStatusType> CheckPosition(IGeolocationPosition oPosition)
        {
            GeofenceActivityStatusType eStatus = GeofenceActivityStatusType.Error;

            double? dDistance = (IsValid && (oPosition != null)) ? m_oCenter.DistanceInMeters(oPosition) : null;

            if (dDistance.HasValue)
            {
                bool bInside = dDistance.Value <= m_dRadiusInMeters;

                if ((m_eTransition == GeofenceTransitionType.WaitingForEntry) && bInside)
                {
                    m_eTransition = GeofenceTransitionType.WaitingForExit;
                }
                else if ((m_eTransition == GeofenceTransitionType.WaitingForExit) && !bInside)
                {
                    m_eTransition = GeofenceTransitionType.Complete;
                }
                eStatus = (m_eTransition == GeofenceTransitionType.Complete) ? GeofenceActivityStatusType.Complete : GeofenceActivityStatusType.Active;
            }

            Logger.Trace("[PatrolGeofence:CheckPosition] Name=" + Name + " dDistance=" + (dDistance.HasValue ? dDistance.Value.ToString() : "NULL") + " eStatus=" + eStatus.ToString());
            return Task.FromResult(eStatus);
        }
    }
}
