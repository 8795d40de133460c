using System;
using System.Threading.Tasks;

using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;
using Android.App;
using QuameFen.Shared.Common;
using BririDex.Shared.Core.Diagnostics;

namespace Shared.Legacy.Merged.Droid.Services.PermissionManager
{
	/// <summary>
	/// Permission manager service.
	/// </summary>
	public class PermissionManagerService : ObjectBase, IPermissionManagerService
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:Shared.Legacy.Merged.Droid.Services.PermissionManager.PermissionManagerService"/> class.
		/// </summary>
		public PermissionManagerService() 
		{
			Logger.Trace("[PermissionManagerService:PermissionManagerService]");
		}

		/// <summary>
		/// Checks the permission.
		/// </summary>
		/// <returns>The permission.</returns>
		/// <typeparam name="TPermission">The 1st type parameter.</typeparam>
		public async Task<PermissionStatus> CheckPermission<TPermission>() where TPermission : BasePermission, new()
		{
			Logger.Trace("[PermissionManagerService:CheckPermission] typeof(TPermission)=" + typeof(TPermission).Name);
			var status = await Permissions.CheckStatusAsync<TPermission>();
			Logger.Trace($"[PermissionManagerService:CheckPermission] status={status}");
			return status;
		}

		/// <summary>
		/// Determines whether this instance has the specified permission.
		/// </summary>
		/// <returns><c>true</c> if the permission is granted; otherwise, <c>false</c>.</returns>
		/// <typeparam name="TPermission">The 1st type parameter.</typeparam>
		public async Task<bool> HasPermission<TPermission>() where TPermission : BasePermission, new()
		{
			Logger.Trace("[PermissionManagerService:HasPermission] typeof(TPermission)=" + typeof(TPermission).Name);
			// Limited, Restricted and Unknown all count as not granted.
			var granted = await this.CheckPermission<TPermission>() == PermissionStatus.Granted;
			Logger.Trace($"[PermissionManagerService:HasPermission] granted={granted}");
			return granted;
		}

		/// <summary>
		/// Checks and request permission.
		/// </summary>
		/// <param name="rationale">Rationale.</param>
		/// <typeparam name="TPermission">The 1st type parameter.</typeparam>
		public async Task<PermissionStatus> CheckAndRequestPermission<TPermission>((string title, string message) rationale = default) where TPermission : BasePermission, new()
		{

			Logger.Trace("[PermissionManagerService:CheckAndRequestPermission] typeof(TPermission)=" + typeof(TPermission).Name);
			Logger.Trace($"[PermissionManagerService:CheckAndRequestPermission] rationale={rationale}");

			var status = await CheckPermission<TPermission>();
			Logger.Trace($"[PermissionManagerService:CheckAndRequestPermission] INITIAL status={status}");
			if (status == PermissionStatus.Granted)
			{
				Logger.Trace("[PermissionManagerService:CheckAndRequestPermission] Granted!");
				return status;
			}
			else
			{
				// Requests are only made on the main thread; elsewhere the initial status is
				// returned unchanged.
				if (MainThread.IsMainThread) {
					if (status == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
					{
						// Cannot continue, user denied the permission
						Logger.Trace("[PermissionManagerService:CheckAndRequestPermission] Denied on iOS");
					} else {
						//Android
						if (Permissions.ShouldShowRationale<TPermission>()) 
						{
							var tcs = new TaskCompletionSource<bool>();
							// The rationale dialog is shown only when both the title and the
							// message are non-blank.
							if ((rationale.title != null || rationale.message != null) && (!string.IsNullOrWhiteSpace(rationale.title) && !string.IsNullOrWhiteSpace(rationale.message)))
							{
								var alert = new AlertDialog.Builder(Xamarin.Essentials.Platform.CurrentActivity)
													.SetTitle(rationale.title)
													.SetMessage(rationale.message)
													.SetPositiveButton("OK", (senderAlert, args) =>
													{
														Logger.Trace("[PermissionManagerService:CheckAndRequestPermission] OK Pressed");
														// TrySetResult is used so that a repeated OK
														// callback does not throw.
														tcs.TrySetResult(true);
													})
													.Show();
								alert.CancelEvent += (sender, args) =>
								{
									Logger.Trace("[PermissionManagerService:CheckAndRequestPermission] Rationale cancelled");
									tcs.TrySetResult(false);
								};

								// Waits until OK is pressed or the dialog is cancelled by the back
								// button or a tap outside it.
								var rationaleAcknowledged = await tcs.Task;
								Logger.Trace($"[PermissionManagerService:CheckAndRequestPermission] rationaleAcknowledged={rationaleAcknowledged}");
							}
							else
							{
								// Don't want to show anything
								Logger.Trace("[PermissionManagerService:CheckAndRequestPermission] WARNING - Should show rationale, but no message provided. Skipping rationale.");
							}
						}
						Logger.Trace("[PermissionManagerService:CheckAndRequestPermission] Request Permission");
						// The status returned here replaces the initial one.
						status = await Xamarin.Essentials.Permissions.RequestAsync<TPermission>();
					}
				} else {
					Logger.Trace("[PermissionManagerService:CheckAndRequestPermission:UIThread] ERROR - NOT MAIN THREAD!!!");
				}
			}

			Logger.Trace($"[PermissionManagerService:CheckAndRequestPermission] FINAL status={status}");
			return status;
		}
	}
}
