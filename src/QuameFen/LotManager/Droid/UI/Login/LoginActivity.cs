/*
 * Login screen for the lot manager app, built on the shared login activity, that lets the app
 * proceed only when it has location-when-in-use, storage read and storage write permissions. The
 * overridden CheckPermissions reports true only when all three are granted.
 */
using Android.App;
using Android.OS;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Droid.UI.AppEvents;
using QuameFen.Shared.Droid.UI.Common;
using QuameFen.Shared.Droid.UI.Login;

namespace QuameFen.LotManager.Droid.UI.Login
{
  [Activity(Label = "@string/lotmanager_launcher_name",
    WindowSoftInputMode = Android.Views.SoftInput.AdjustResize,
    ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
  public class LoginActivity : RangerLoginActivity
  {
    //================================================================================================
    public LoginActivity()
    {
      Logger.Trace("[LoginActivity:LoginActivity]");
    }

    //================================================================================================
    protected override void OnResume()
    {
      base.OnResume();
    }

    //================================================================================================
    protected override async System.Threading.Tasks.Task<bool> CheckPermissions()
    {
      // Each permission call is awaited before the next one starts, so the three run in sequence
      // and CheckAndRequestPermission runs for all three even if an earlier one comes back false.
      bool locationWhenInUse = await CheckAndRequestPermission<Xamarin.Essentials.Permissions.LocationWhenInUse>();
      bool storageRead = await CheckAndRequestPermission<Xamarin.Essentials.Permissions.StorageRead>();
      bool storageWrite = await CheckAndRequestPermission<Xamarin.Essentials.Permissions.StorageWrite>();

      Logger.Trace(string.Format("[LoginActivity:CheckPermissions] locationWhenInUse={0}, storageRead={1}, storageWrite={2}",
        locationWhenInUse, storageRead, storageWrite));

      // The results are combined only after all three awaits, so a single refusal makes the result
      // false; for example, true, false, true gives false.
      bool bResult =
        locationWhenInUse &&
        storageRead &&
        storageWrite;

      Logger.Trace(string.Format("[LoginActivity:CheckPermissions] result={0}", bResult));
      return bResult;
    }
  }
}
