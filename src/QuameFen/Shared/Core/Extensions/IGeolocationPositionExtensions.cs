/*
 * Formats a position's latitude and longitude as hemisphere-prefixed strings through
 * DegreesConverter, and returns "" for a null position. For example, latitude -33.5 gives "S
 * 33.5".
 */
using QuameFen.Shared.Core.Geolocation;
using BririDex.Shared.Core.Geolocation;

namespace QuameFen.Shared.Core.Extensions
{
    public static class IGeolocationPositionExtensions
    {
        public static string ToOTALatitude(this IGeolocationPosition oPosition)
        {
            return oPosition == null ? "" : DegreesConverter.ToOTALatitude(oPosition.Latitude);
        }

        public static string ToOTALongitude(this IGeolocationPosition oPosition)
        {
            return oPosition == null ? "" : DegreesConverter.ToOTALongitude(oPosition.Longitude);
        }
    }
}
