/*
 * Event priorities rising from Verbose at 10 to Critical at 30; no member is 0.
 */
namespace QuameFen.Shared.Core.Database.Common.AppEvents
{
    public enum AppEventPriorityType
    {
        Verbose = 10,
        Informative = 20,
        Critical = 30
    }
}
