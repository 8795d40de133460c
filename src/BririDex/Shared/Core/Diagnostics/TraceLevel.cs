/*
 * Trace severities in rising order; Info is 0, so it is the default.
 */
namespace BririDex.Shared.Core.Diagnostics
{
    public enum TraceLevel
    {
        Info,
        Warning,
        Error
    }
}
