/*
 * Xamarin.Essentials permission helper, generic over any BasePermission with a parameterless
 * constructor, offering a PermissionStatus check, a bool check and a check-and-request call.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;

namespace Shared.Legacy.Merged.Droid.Services.PermissionManager
{
    public interface IPermissionManagerService
    {
        Task<PermissionStatus> CheckPermission<TPermission>() where TPermission : BasePermission, new();
        Task<bool> HasPermission<TPermission>() where TPermission : BasePermission, new();
        /// <summary>
        /// When rationale is omitted it takes its default value, so both the title and message
        /// strings are null.
        /// </summary>
        Task<PermissionStatus> CheckAndRequestPermission<TPermission>((string title, string message) rationale = default) where TPermission : BasePermission, new();
    }
}
