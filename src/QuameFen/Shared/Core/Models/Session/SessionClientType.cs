/*
 * Session client kinds; Unknown is 0, so it is the default.
 */
namespace QuameFen.Shared.Core.Models.Session
{
    public enum SessionClientType
    {
        Unknown,
        LotManager,
        PrivateProperty
    }
}
