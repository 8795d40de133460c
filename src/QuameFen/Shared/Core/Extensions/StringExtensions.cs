/*
 * Converts strings into a nullable decimal or a nullable DateTime, and substitutes a fallback for
 * empty strings. Each method hands back a default (null, or the caller's value) instead of
 * throwing on bad input.
 */
using QuameFen.Shared.Core.Utilities;
using BririDex.Shared.Core.Diagnostics;
using System;
using System.Globalization;

namespace QuameFen.Shared.Core.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// This is the same pattern DateTimeExtensions.ToOTADate writes, so its output parses back
        /// here; text with an offset or fractional seconds fails the exact match.
        /// </summary>
        private const string OTA_DATETIME_FORMAT = "yyyy-MM-ddTHH:mm:ss";
        /// <summary>
        /// decimal.TryParse uses the current culture. Null, whitespace or unparsable text returns
        /// defaultValue, so "abc" with a default of 0 gives 0, and with no default it gives null.
        /// </summary>
        public static decimal? ToDecimal(this string decimalString, decimal? defaultValue = null)
        {
            decimal? returnValue = defaultValue;

            decimal d;
            if(!string.IsNullOrWhiteSpace(decimalString) && decimal.TryParse(decimalString, out d))
            {
                returnValue = d;
            }

            Logger.Trace(string.Format("[StringExtensions:ToDecimal] {0}={1}", decimalString, returnValue));
            return returnValue;
        }

        /// <summary>
        /// Returns another string if this string is empty or null
        /// </summary>
        /// <param name="source"></param>
        /// <param name="defaultValue"></param>
        /// <param name="ignoreEmptyAndWhitespace">Treat string with only empty and whitespace as empty?.</param>
        /// <returns></returns>
        public static string OrDefault(this string source, string defaultValue, bool ignoreEmptyAndWhitespace = true)
        {
            bool returnDefault = false;
            // With the default true, "  " returns defaultValue; with false, only null does, and "
            // " comes back unchanged.
            if (ignoreEmptyAndWhitespace)
            {
                returnDefault = string.IsNullOrWhiteSpace(source);
            }
            else
            {
                returnDefault = source == null;
            }

            return returnDefault ? defaultValue : source;
        }

        public static DateTime? FromOTADateTimeFormat(this string datetimeAsString)
        {
            DateTime? returnValue = null;

            // The parse uses the invariant culture and DateTimeStyles.None, so a parsed value has
            // Kind Unspecified and no time zone conversion is applied.
            if (datetimeAsString != null && DateTime.TryParseExact(datetimeAsString, OTA_DATETIME_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsedDatetime))
                returnValue = parsedDatetime;

            return returnValue;
        }
    }
}
