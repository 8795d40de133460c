namespace BririDex.Shared.Core.UI.Alert
{
    /// <summary>
    /// Raises alerts that carry a title, a message, a priority and a navigation value of type T;
    /// one overload adds an audible flag.
    /// </summary>
    public interface IAlertManager<T>
    {
        bool Refresh();
        bool Notify(string sTitle, string sMessage, T eNavigation, AlertPriority ePriority);
        bool Notify(string sTitle, string sMessage, T eNavigation, AlertPriority ePriority, bool bAudible);
    }
}
