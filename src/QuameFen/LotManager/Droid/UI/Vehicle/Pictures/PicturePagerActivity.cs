/*
 * Full-screen pager activity for vehicle pictures, started by PictureGridFragment with the tapped
 * index as an intent extra. Its initialization hook reads that index and logs it, then inflates
 * the pager layout; the rest is inherited from RangerPicturePagerActivity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;


using BririDex.Shared.Core.Diagnostics; // Logger


using BririDex.Shared.Droid.UI; // BaseFragmentActivity

namespace QuameFen.LotManager.Droid.UI.Vehicle.Pictures
{
  [Activity(Label = "Pictures", WindowSoftInputMode = Android.Views.SoftInput.AdjustPan, ConfigurationChanges = (Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize))]
  public class PicturePagerActivity : QuameFen.Shared.Droid.UI.Common.Pictures.RangerPicturePagerActivity
  {
    /// <summary>
    /// The intent-extra key under which PictureGridFragment stores the picture index and under
    /// which UfInitializeScreen reads it back.
    /// </summary>
    public const string INTENT_EXTRA_IMAGE_INDEX = "IEImageIndex";

    #region --- OVERRIDE BASE FRAGMENT ACTIVITY --- //
    // --- SYNCHRONOUS INITIALIZATION --- //
    public override void UfInitializeScreen(Android.OS.Bundle oBundle)
    {
      Logger.Trace("[PicturePagerActivity:UfInitializeScreen]");

      // Falls back to 0 when the intent carries no index extra.
      int iIndex = Intent.GetIntExtra(INTENT_EXTRA_IMAGE_INDEX, 0);
      Logger.Trace("[PicturePagerActivity:UfInitializeScreen] iIndex=" + iIndex.ToString());

      SetContentView(Resource.Layout.vehicle_pictures_pager_activity);
    } // [ UfInitializeScreen() ]
    #endregion --- OVERRIDE BASE FRAGMENT ACTIVITY --- //
  } // [ PicturePagerActivity ]

} // [ QuameFen.LotManager.Droid.UI.Vehicle.Pictures ]
