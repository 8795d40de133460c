using System;

namespace QuameFen.Shared.Core.Extensions
{
    public static class DateTimeExtensions
    {
        public static string ToOTADateTimeWithTimeZone(this DateTime dateTime)
        {
            // ToLocalTime treats an Unspecified kind as UTC. Because the result is Local, K writes
            // the local offset, for example "...T09:45:07+02:00".
            return dateTime.ToLocalTime().ToString("yyyy-MM-ddTHH:mm:ssK");
        }

        /// <summary>
        /// No conversion and no offset: the value is written in whatever kind it already has. No
        /// culture is passed, so the current culture applies.
        /// </summary>
        public static string ToOTADate(this DateTime oDateTime)
        {
            return oDateTime.ToString("yyyy-MM-ddTHH:mm:ss");
        }

        public static DateTime? ToNullableLocalTime(this DateTime? oDateTime)
        {
            // Null passes through unchanged.
            return oDateTime == null ? oDateTime : oDateTime.Value.ToLocalTime();
        }

        //http://blog.dreamfactory.com/working-with-c-sharp-datetime-format-strings/
        //d - Short date pattern e.g. "6/15/2009" (en-US)
        //D - Long date pattern e.g. "Monday, June 15, 2009" (en-US)
        //t - Short time pattern e.g. "9:45 PM" (en-US)
        //T - Long time pattern e.g. "9:45:07 PM" (en-US)
        //f - Full date/time pattern (short time) e.g. "Monday, June 15, 2009 9:45 PM" (en-US)
        //F - Full date/time pattern (long time) e.g. "Monday, June 15, 2009 9:45:07 PM" (en-US)
        //g - General date/time pattern (short time) e.g. "6/15/2009 9:45 PM" (en-US)
        //G - General date/time pattern (long time) e.g. "6/15/2009 9:45:07 PM" (en-US)

        public static string ToDateAndTimeString(this DateTime dateTime)
        {
            // The "d", "g" and "t" patterns below follow the current culture, so the output
            // differs between devices.
            return dateTime.ToString("g");
        }

        /// <summary>
        /// The nullable overloads return defaultValue (empty by default) instead of formatting when
        /// the value is null.
        /// </summary>
        public static string ToDateAndTimeString(this DateTime? dateTime, string defaultValue="")
        {
            return dateTime == null ? defaultValue : ToDateAndTimeString(dateTime.Value);
        }

        public static string ToDateString(this DateTime dateTime)
        {
            return dateTime.ToString("d");
        }

        public static string ToDateString(this DateTime? dateTime, string defaultValue="")
        {
            return dateTime == null ? defaultValue : ToDateString(dateTime.Value);
        }

        public static string ToTimeString(this DateTime dateTime)
        {
            return dateTime.ToString("t");
        }

        public static string ToTimeString(this DateTime? dateTime, string defaultValue="")
        {
            return dateTime == null ? defaultValue : ToTimeString(dateTime.Value);
        }
    }
}
