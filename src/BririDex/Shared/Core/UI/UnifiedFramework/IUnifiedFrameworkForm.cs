/*
 * Android form steps: UfPrepareForm returns a View from an inflater, a container and a Bundle,
 * UfInitializeForm takes a View and a Bundle, and populate and refresh run as Tasks.
 */
using Android.OS;
using Android.Views;
using System.Threading.Tasks;

namespace BririDex.Shared.Core.UI.UnifiedFramework
{
    public interface IUnifiedFrameworkForm
    {
        View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle);
        void UfInitializeForm(View oView, Bundle oBundle);
        Task UfPopulateForm();
        Task UfRefreshForm();
    }
}
