/*
 * Hosts the add-vehicle screen. Its initialization hook sets the action bar title from the same
 * string resource used as the activity label, then inflates the add-vehicle activity layout. The
 * populate, pause and cleanup hooks only write trace lines. Orientation and screen-size changes
 * are declared as handled by the activity, so Android does not recreate it on rotation. The soft
 * keyboard pans the window instead of resizing it.
 */
using Android.App;

using BririDex.Shared.Core.Diagnostics;

using BririDex.Shared.Droid.UI;


using Android.Content.PM; // ConfigChanges
using Android.Views; // WindowsSoftInputModes

namespace QuameFen.LotManager.Droid.UI.Admit
{
  [Activity(Label = "@string/admit_addvehicle_activity_title", WindowSoftInputMode = SoftInput.AdjustPan, ConfigurationChanges = (ConfigChanges.Orientation | ConfigChanges.ScreenSize))]
  public class AddVehicleActivity : BaseFragmentActivity
  {
    #region --- OVERRIDE BASE FRAGMENT ACTIVITY --- //
    // --- SYNCHRONOUS INITIALIZATION --- //
    public override void UfInitializeScreen(Android.OS.Bundle oBundle)
    {
      Logger.Trace("[Admit.AddVehicleActivity:UfInitializeScreen]");

      // INIT STATIC GRAPHICS
      ActionBar.Title = Resources.GetString(Resource.String.admit_addvehicle_activity_title);

      SetContentView(Resource.Layout.admit_addvehicle_activity);
    }

    // --- NEW THREAD POPULATION INDICATING TYPE OF POPULATING CALLER DESIRES --- //
    public override async System.Threading.Tasks.Task UfPopulateScreen()
    {
      Logger.Trace("[Admit.AddVehicleActivity:UfPopulateScreen]");
    } // [ PopulateData() ]

    // --- SYNCHRONOUS PAUSE --- //
    public override void UfPauseScreen()
    {
      Logger.Trace("[Admit.AddVehicleActivity:UfPauseScreen]");
    } // [ PauseData() ]

    // --- SYNCHRONOUS DE-INITIALIZATION --- //
    public override void UfCleanupScreen()
    {
      Logger.Trace("[Admit.AddVehicleActivity:UfCleanupScreen]");
    } // [ Cleanup ]
    #endregion --- OVERRIDE BASE FRAGMENT ACTIVITY --- //

  } // [ AddVehicleActivity ]
  
} // [ QuameFen.LotManager.Droid.UI.Admit ]
