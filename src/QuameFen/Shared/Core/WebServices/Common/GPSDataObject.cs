using System;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Geolocation;
using QuameFen.Shared.Core.Extensions;

namespace QuameFen.Shared.Core.WebServices.Common
{
    /// <summary>
    /// Device position sent with a request: latitude and longitude as "N 33.1" / "W 117.2" and the
    /// fix time as yyyy-MM-ddTHH:mm:ss with time zone. Empty strings when no position is known.
    /// </summary>
    public class GPSDataObject
    {
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string GpsTime { get; set; }


        /// <summary>
        /// Used by deserialization; leaves the fields empty.
        /// </summary>
        public GPSDataObject()
        {
            Logger.Trace("[GPSDataObject:GPSDataObject]");

            Latitude = "";
            Longitude = "";
            GpsTime = "";
        }

        /// <summary>
        /// With bPopulate true the fields are filled from the last position of the registered
        /// geolocation manager.
        /// </summary>
        public GPSDataObject(bool bPopulate)
            : this()
        {
            Logger.Trace("[GPSDataObject:GPSDataObject] bPopulate=" + bPopulate);

            if (bPopulate)
            {
                IGeolocationManager oGeolocationManager;
                if (TinyIoC.TinyIoCContainer.Current.TryResolve<IGeolocationManager>(out oGeolocationManager) && (oGeolocationManager != null))
                {
                    IGeolocationPosition oPosition = oGeolocationManager.LastPosition;
                    if (oPosition != null)
                    {
                        Latitude = oPosition.ToOTALatitude();
                        Longitude = oPosition.ToOTALongitude();
                        GpsTime = oPosition.Timestamp.UtcDateTime.ToOTADateTimeWithTimeZone();
                    }
                }
            }
        }
    }
}
