/*
 * Activity for the vehicle pictures grid. CategoryFragment starts it when no main_content_frame is
 * present. Its only override is the initialization hook, which inflates the vehicle pictures
 * layout; every other behavior comes from RangerPictureGridActivity.
 */
using Android.App;
using Android.Content; // Intent
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;


using BririDex.Shared.Core.Diagnostics; // Logger


using BririDex.Shared.Droid.UI; // BaseFragmentActivity

namespace QuameFen.LotManager.Droid.UI.Vehicle.Pictures
{
  [Activity(Label = "Pictures", WindowSoftInputMode = Android.Views.SoftInput.AdjustPan, ConfigurationChanges = (Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize))]
  public class PictureGridActivity : QuameFen.Shared.Droid.UI.Common.Pictures.RangerPictureGridActivity
  {
    #region --- OVERRIDE BASE FRAGMENT ACTIVITY --- //
    // --- SYNCHRONOUS INITIALIZATION --- //
    public override void UfInitializeScreen(Android.OS.Bundle oBundle)
    {
      Logger.Trace("[PictureGridActivity:UfInitializeScreen]");

      SetContentView(Resource.Layout.vehicle_pictures_activity);
    } // [ UfInitializeScreen() ]
    #endregion --- OVERRIDE BASE FRAGMENT ACTIVITY --- //
  } // [ PictureGridActivity ]

} // [ QuameFen.LotManager.Droid.UI.Vehicle.Pictures ]
