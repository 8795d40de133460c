/*
 * Android screen steps: initialize from a Bundle, populate and refresh as Tasks, and pause and
 * clean up synchronously.
 */
using Android.OS;
using System.Threading.Tasks;

namespace BririDex.Shared.Core.UI.UnifiedFramework
{
    public interface IUnifiedFrameworkScreen
    {
        void UfInitializeScreen(Bundle oBundle);
        Task UfPopulateScreen();
        void UfPauseScreen();
        void UfCleanupScreen();
        Task UfRefreshScreen();
    }
}
