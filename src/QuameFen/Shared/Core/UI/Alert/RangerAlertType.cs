/*
 * Ranger alert kinds; None is 0, so it is the default.
 */
namespace QuameFen.Shared.Core.UI.Alert
{
    public enum RangerAlertType
    {
        None,
        Ping,
        NewPatrol,
        UpdatedPatrol,
        Home,
        Timed,
        TimedAndLogged
    }
}
