/*
 * Start and stop contract for an audible alert, each call returning a bool.
 */
namespace BririDex.Shared.Core.UI.Alert
{
    public interface IAudibleAlertTask
    {
        bool Start();
        bool PleaseStop();
    }
}
