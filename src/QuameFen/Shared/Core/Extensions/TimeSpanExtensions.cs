/*
 * Turns an elapsed TimeSpan into text. Spans under 60 seconds give "now"; longer ones give
 * Humanizer units from minutes up to years, followed by " ago".
 */
using System;
using Humanizer;
using Humanizer.Localisation;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.Extensions
{
    public static class TimeSpanExtensions
    {
        public static string DefaultHumanize(this TimeSpan timeSpan, int precision = 2)
        {
            string result = null;
            
            // Negative spans also fall under 60 seconds and give "now".
            if(timeSpan.TotalSeconds <60)
            {
                result = "now";
            }
            else
            {
                // precision caps the number of units, so 90 minutes with precision 2 gives "1
                // hour, 30 minutes ago".
                result = $"{timeSpan.Humanize(precision, maxUnit: TimeUnit.Year, minUnit: TimeUnit.Minute)} ago";
            }
            
            Logger.Trace($"[StringExtensions:ToDecimal] humanzied={result}");
            return result;
        }
    }
}
