/*
 * One position fix with accuracy, altitude, heading, speed, coordinates, a timestamp and a
 * validity flag, plus its distance to another fix in meters or miles.
 */
using System;

namespace BririDex.Shared.Core.Geolocation
{
    public interface IGeolocationPosition
    {
        double Accuracy { get; }
        double Altitude { get; }
        double AltitudeAccuracy { get; }
        double Heading { get; }
        double Latitude { get; }
        double Longitude { get; }
        double Speed { get; }
        DateTimeOffset Timestamp { get; }
        bool IsValid { get; }

        /// <summary>
        /// Both distance methods return double?, so a caller must handle null as well as a number.
        /// </summary>
        double? DistanceInMeters(IGeolocationPosition position);
        double? DistanceInMiles(IGeolocationPosition position);
    }
}
