/*
 * Session event kinds: Unknown, which is 0 and the default, Login or Logout.
 */
namespace QuameFen.Shared.Core.Messenger
{
    public enum SessionEvent
    {
        Unknown,
        Login,
        Logout
    }
}
