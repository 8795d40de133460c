/*
 * Root screen of the lot manager app after login, hosting the main menu in a frame layout.
 * UfInitializeScreen sets the title, registers this type as the home activity and inflates the
 * layout, and UfPopulateScreen checks the session and closes the screen if nobody is logged in. It
 * repeats the same three-permission check as the login screen, and the back button finishes the
 * activity.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.App;
using BririDex.Shared.Droid.UI;
using QuameFen.LotManager.Droid.UI.Admit;
using QuameFen.LotManager.Droid.UI.Discharge;
using QuameFen.LotManager.Droid.UI.InventoryCheck;
using QuameFen.LotManager.Droid.UI.Logout;
using QuameFen.LotManager.Droid.UI.Search;
using QuameFen.Shared.Core.Models.Session;
using QuameFen.Shared.Droid.UI.AppEvents;
using QuameFen.Shared.Droid.UI.Common;

namespace QuameFen.LotManager.Droid.UI.Main
{
  [Activity(Label = "@string/main_activity_title",
    ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
  public class MainActivity : BaseFragmentActivity
  {
    //================================================================================================ 
    public override void UfInitializeScreen(Bundle oBundle)
    {
      Logger.Trace("[MainActivity:UfInitializeScreen]");

      ActionBar.Title = Resources.GetString(Resource.String.main_activity_title);

      // Stored in a static on BaseFragmentActivity, so every activity deriving from that class
      // shares the value.
      BaseFragmentActivity.HomeActivity = GetType();

      // The flag is set only when the application object derives from BaseApplication; otherwise
      // this step is skipped without error.
      if (Application is BaseApplication)
      {
        ((BaseApplication)Application).IsRootActivityInitialized = true;
      }

      SetContentView(Resource.Layout.activity_frame);
    }

    //================================================================================================ 
    public override async Task UfPopulateScreen()
    {
      // The base population runs before the login check, so it completes even when the screen is
      // about to close.
      await base.UfPopulateScreen();

      Logger.Trace("[MainActivity:UfPopulateScreen]");

      SessionModel oModel = new SessionModel();

      if (await oModel.CheckLogin())
      {
        Logger.Trace("[MainActivity:UfPopulateScreen] User is logged in");
      }
      else
      {
        Logger.Trace("[MainActivity:UfPopulateScreen] USER IS NOT LOGGED IN - EXIT THE APP");
        // A fresh SessionModel reports no login, so this screen closes instead of showing the
        // menu.
        Finish();
      }
    }

    //================================================================================================ 
    public override void UfPauseScreen()
    {
      Logger.Trace("[MainActivity:UfPauseScreen]");
    }

    //================================================================================================ 
    public override void UfCleanupScreen()
    {
      Logger.Trace("[MainActivity:UfCleanupScreen]");
    }

    //================================================================================================ 
    protected override void OnResume()
    {
      base.OnResume();
    }

    /// <summary>
    /// Same check as LoginActivity: all three permissions are requested in turn, and the result is
    /// true only if every one is granted.
    /// </summary>
    protected override async Task<bool> CheckPermissions()
    {
      bool locationWhenInUse = await CheckAndRequestPermission<Xamarin.Essentials.Permissions.LocationWhenInUse>();
      bool storageRead = await CheckAndRequestPermission<Xamarin.Essentials.Permissions.StorageRead>();
      bool storageWrite = await CheckAndRequestPermission<Xamarin.Essentials.Permissions.StorageWrite>();

      Logger.Trace(string.Format("[MainActivity:CheckPermissions] locationWhenInUse={0}, storageRead={1}, storageWrite={2}",
        locationWhenInUse, storageRead, storageWrite));

      bool bResult =
        locationWhenInUse &&
        storageRead &&
        storageWrite;

      Logger.Trace(string.Format("[MainActivity:CheckPermissions] result={0}", bResult));
      return bResult;
    }

    //================================================================================================ trap back button
    public override void OnBackPressed()
    {
      // Back closes this activity directly instead of running the default back handling.
      Finish();
    }
  }
}
