/*
 * Job event kinds: Unknown, which is 0 and the default, or Selected.
 */
namespace QuameFen.Shared.Core.Messenger
{
    public enum JobEvent
    {
        Unknown,
        Selected
    }
}
