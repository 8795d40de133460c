/*
 * Session credential kinds; Unknown is 0, so it is the default.
 */
namespace QuameFen.Shared.Core.Models.Session
{
    public enum SessionCredentialsType
    {
        Unknown,
        Driver,
        User
    }
}
