/*
 * View kinds numbered from 1, so the default value 0 matches no member.
 */
namespace BririDex.Shared.Core.UI.ViewCoordination
{
    public enum CoordinatedViewType
    {
        Content     = 1,
        Activity    = 2,
        Success     = 3,
        Failure     = 4
    }
}
