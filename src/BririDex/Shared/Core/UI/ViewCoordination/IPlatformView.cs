/*
 * Shows, hides and compares platform views, with each call returning a bool.
 */
namespace BririDex.Shared.Core.UI.ViewCoordination
{
    public interface IPlatformView
    {
        bool Show();
        bool Hide( );
        bool SamePlatformView(IPlatformView oView);
    }
}
