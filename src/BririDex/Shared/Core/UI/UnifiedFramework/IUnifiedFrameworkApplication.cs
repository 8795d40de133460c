/*
 * Application-level setup hook that returns a bool.
 */
namespace BririDex.Shared.Core.UI.UnifiedFramework
{
    public interface IUnifiedFrameworkApplication
    {
        bool UfInitializeApplication();
    }
}
