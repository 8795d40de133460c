/*
 * Holds one location fix as plain settable values and measures distances to other positions
 * through Xamarin.Essentials. DistanceInMeters returns null whenever either side fails IsValid.
 * DistanceInMiles builds on it, so that null passes through both. ToString gives the JSON form
 * that appears in trace output.
 */
using System;

using Newtonsoft.Json;
using Xamarin.Essentials;

namespace BririDex.Shared.Core.Geolocation.XamarinEssentials
{
    public class GeolocationPosition : IGeolocationPosition
    {
        public double Accuracy
        {
            get;
            set;
        }
 
        public double Altitude
        {
            get;
            set;
        }
 
        public double AltitudeAccuracy
        {
            get;
            set;
        }
 
        public double Heading
        {
            get;
            set;
        }

        public double Latitude
        {
            get;
            set;
        }
 
        public double Longitude
        {
            get;
            set;
        }
 
        public double Speed
        {
            get;
            set;
        }

        public DateTimeOffset Timestamp
        {
            get;
            set;
        }

        public GeolocationPosition()
        {

        }

        /// <summary>
        /// A position is valid only if both latitude and longitude are non-zero. A fix exactly on
        /// the equator or the prime meridian, such as latitude 0, longitude 10, is therefore
        /// treated as invalid and yields no distance.
        /// </summary>
        public virtual bool IsValid
        {
            get
            {
                return ((Latitude != 0.0d) && (Longitude != 0.0d));
            }
        }

        public double? DistanceInMeters(IGeolocationPosition position)
        {
            double? dDistanceInMeters = default(double?);

            if (this.IsValid && (position != null) && position.IsValid)
            {
                global::Xamarin.Essentials.Location oThisLocation = new global::Xamarin.Essentials.Location(this.Latitude, this.Longitude);
                global::Xamarin.Essentials.Location oAnotherLocation = new global::Xamarin.Essentials.Location(position.Latitude, position.Longitude);
                // The distance comes back in kilometers and is scaled to meters; for example 1.5
                // km becomes 1500.0.
                double dDistance = global::Xamarin.Essentials.Location.CalculateDistance(this.Latitude, this.Longitude, position.Latitude, position.Longitude, DistanceUnits.Kilometers);

                dDistanceInMeters = dDistance * 1000.0d;
            }
            else
            {
                BririDex.Shared.Core.Diagnostics.Logger.Trace("[GeolocationPosition:DistanceInMeters] WARNDING - Invalid IGeolocationPosition");
            }

            BririDex.Shared.Core.Diagnostics.Logger.Trace(String.Format("[GeolocationPosition:DistanceInMeters] distanceInMeters={0}", dDistanceInMeters));
            return dDistanceInMeters;
        }

        public double? DistanceInMiles(IGeolocationPosition position)
        {
            double? dDistanceInMiles = default(double?);

            double? dDistanceInMeters = this.DistanceInMeters(position);

            if (dDistanceInMeters.HasValue)
            {
                // One meter is about 0.000621 miles, so 1500 meters gives about 0.932 miles. A
                // null from DistanceInMeters stays null.
                dDistanceInMiles = (dDistanceInMeters * 0.0006213711922);
            }

            return dDistanceInMiles;
        }

        public override string ToString()
        {
            // Newtonsoft serializes every readable public property, so the output includes IsValid
            // alongside the stored values.
            return JsonConvert.SerializeObject(this);
        }
    }
}
