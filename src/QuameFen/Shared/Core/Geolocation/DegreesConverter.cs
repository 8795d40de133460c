/*
 * Converts signed decimal degrees to and from text that starts with a two-character hemisphere
 * prefix, N/S for latitude and E/W for longitude. The To methods pick the prefix from the sign and
 * write the absolute value. The From methods read the first two characters, negate only on the
 * negative prefix, and parse the rest. Missing or unparsable input gives "" or null instead of an
 * exception.
 */
using BririDex.Shared.Core.Diagnostics;
using System;

namespace QuameFen.Shared.Core.Geolocation
{
    public class DegreesConverter
    {
        protected const string NORTH_PREFIX = "N ";
        protected const string SOUTH_PREFIX = "S ";
        protected const string EAST_PREFIX = "E ";
        protected const string WEST_PREFIX = "W ";

        /// <summary>
        /// A missing latitude gives "" and is never sent to ToOTADegrees.
        /// </summary>
        public static string ToOTALatitude(double? dLatitude)
        {
            if (!dLatitude.HasValue)
                return "";

            return DegreesConverter.ToOTADegrees(dLatitude.Value, NORTH_PREFIX, SOUTH_PREFIX);
        }

        public static string ToOTALongitude(double? dLongitude)
        {
            if (!dLongitude.HasValue)
                return "";

            return DegreesConverter.ToOTADegrees(dLongitude.Value, EAST_PREFIX, WEST_PREFIX);
        }

        protected static string ToOTADegrees(double dDegrees, string sPositive, string sNegative)
        {
            string sDegrees = "";
            // Zero takes the positive prefix, so 0 becomes "N 0" or "E 0". Both this ToString and
            // the Double.TryParse below follow the current culture.
            if (dDegrees >= 0)
                sDegrees = sPositive + dDegrees.ToString();           // Positive; so degree prefix is 'N' or 'E' as appropriate for Latitude/Longitude
            else
                sDegrees = sNegative + Math.Abs(dDegrees).ToString();   // Negative; so degree prefix is  'S' or 'W' as appropriate for Latitude/Longitude
            Logger.Trace("[DegreesConverter:ToOTADegrees] sDegrees=" + (sDegrees != null ? sDegrees : "NULL"));

            return sDegrees;
        }

        public static double? FromOTALatitude(string sLatitude)
        {
            return DegreesConverter.FromOTADegrees(sLatitude, NORTH_PREFIX, SOUTH_PREFIX);
        }

        public static double? FromOTALongitude(string sLongitude)
        {
            return DegreesConverter.FromOTADegrees(sLongitude, EAST_PREFIX, WEST_PREFIX);
        }

        protected static double? FromOTADegrees(string sDegrees, string sPositive, string sNegative)
        {
            double? dDegrees = null;

            // Three characters is the minimum: two for the prefix and at least one for the number.
            if (sDegrees != null && sDegrees.Length >= 3)
            {
                string sPrefix = sDegrees.Substring(0, 2);
                // The prefix is always the first two characters, so the space matters: "S 12.5"
                // splits into "S " and "12.5" and gives -12.5.
                string sDegreesAsString = sDegrees.Substring(2, sDegrees.Length - 2);
                double dPrefixValue = 1.0;

                // ToUpper lets "s " match "S ". Any other prefix, including an unrecognised one,
                // leaves the value positive.
                if (sPrefix.ToUpper().Equals(sNegative))
                    dPrefixValue = -1.0;

                double dTempDegrees;
                // Unparsable digits leave dDegrees null, whatever the prefix was.
                if (Double.TryParse(sDegreesAsString, out dTempDegrees))
                    dDegrees = dTempDegrees * dPrefixValue;
            }
            Logger.Trace("[DegreesConverter:FromOTADegrees] dDegrees=" + (dDegrees.HasValue ? dDegrees.Value.ToString() : "NULL"));

            return dDegrees;
        }
    }
}
