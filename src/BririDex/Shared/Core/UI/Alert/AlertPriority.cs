/*
 * Alert levels in rising order from Trace, which is 0 and the default, up to Highest.
 */
namespace BririDex.Shared.Core.UI.Alert
{
    public enum AlertPriority
    {
        Trace,
        Lowest,
        Low,
        Normal,
        High,
        Highest,
    }
}
