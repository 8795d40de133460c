/*
 * Computes the great-circle distance between two positions with the spherical law of cosines,
 * first in miles and then scaled into a requested unit through UnitOfLength. It also defines the
 * argument type that carries a position in position-changed events. DistanceTo never throws: any
 * exception is traced and 0 is returned.
 */
using System;

namespace BririDex.Shared.Core.Geolocation
{
    public class GeolocationPositionChangedEventArgs : EventArgs
    {
        public IGeolocationPosition Position
        {
            get;
            set;
        }
    }

    public static class IGeolocationPositionExtensions
    {
        /// <summary>
        /// Worked example: two points on the equator one degree of longitude apart give an arc of
        /// 1°. That is 60 × 1.1515 = 69.09 miles, or about 111.2 km with Kilometers.
        /// </summary>
        public static double DistanceTo(this IGeolocationPosition baseCoordinates, IGeolocationPosition targetCoordinates, UnitOfLength unitOfLength)
        {
            double dDistance = 0.0d;

            try
            {
                double dRadiansBaseLatitude = Math.PI * baseCoordinates.Latitude / 180;
                double dRadiansTargetLatitude = Math.PI * targetCoordinates.Latitude / 180;
                double theta = baseCoordinates.Longitude - targetCoordinates.Longitude;
                double radtheta = Math.PI * theta / 180;
                double dist = Math.Sin(dRadiansBaseLatitude) * Math.Sin(dRadiansTargetLatitude) + Math.Cos(dRadiansBaseLatitude) * Math.Cos(dRadiansTargetLatitude) * Math.Cos(radtheta);
                // Rounding can push the cosine slightly past ±1, for example for two identical
                // points, and Acos would then yield NaN. Clamping keeps identical points at a
                // distance of 0.
                dist = Math.Acos(Math.Max(-1.0d, Math.Min(1.0d, dist)));
                dist = dist * 180 / Math.PI;
                // Degrees of arc times 60 gives nautical miles, and times 1.1515 turns those into
                // statute miles.
                dist = dist * 60 * 1.1515;

                // Convert from miles to the desired unit
                dDistance = unitOfLength.ConvertFromMiles(dist);
            }
            catch (Exception E)
            {
                Diagnostics.Logger.Trace("[IGeolocationPositionExtensions:DistanceTo] EXCEPTION E=" + E);
            }

            return dDistance;
        }
    }

    /// <summary>
    /// The private constructor limits units to the four static instances below. Each stores how
    /// many target units make one mile.
    /// </summary>
    public class UnitOfLength
    {
        private readonly double _fromMilesFactor;

        private UnitOfLength(double fromMilesFactor)
        {
            _fromMilesFactor = fromMilesFactor;
        }

        public double ConvertFromMiles(double input)
        {
            return input * _fromMilesFactor;
        }

        public static UnitOfLength Meters = new UnitOfLength(1609.344);
        public static UnitOfLength Kilometers = new UnitOfLength(1.609344);
        public static UnitOfLength NauticalMiles = new UnitOfLength(0.8684);
        public static UnitOfLength Miles = new UnitOfLength(1);
    }
}
