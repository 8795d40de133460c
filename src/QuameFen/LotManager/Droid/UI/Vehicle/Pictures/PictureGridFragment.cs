/*
 * Specializes the shared picture grid for vehicles. A tapped picture index is passed to
 * PicturePagerActivity under the key that activity defines, and GetCloudFileNameType reports
 * VEHICLE as the cloud file-name type every time it is called. Everything else comes from
 * RangerPictureGridFragment.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;


using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.CloudStorage.Common.FileSystem;
using QuameFen.Shared.Core.Models.LotManager; // GetSelectedVehicle()
using QuameFen.Shared.Droid.UI.Common.Pictures;

using TinyIoC; // Resolve, IsRegistered

namespace QuameFen.LotManager.Droid.UI.Vehicle.Pictures
{
  public class PictureGridFragment : QuameFen.Shared.Droid.UI.Common.Pictures.RangerPictureGridFragment
  {
    #region --- LAUNCH PAGER --- //
    public override void LaunchPagerActivity(int iIndex)
    {
      Logger.Trace("[PictureGridFragment:LaunchPagerActivity] iIndex=" + iIndex.ToString());

      Intent oIntent = new Intent(Activity, typeof(PicturePagerActivity));
      // The key is PicturePagerActivity's own constant, so the sender and the reader cannot drift
      // apart.
      oIntent.PutExtra(PicturePagerActivity.INTENT_EXTRA_IMAGE_INDEX, iIndex);
      StartActivity(oIntent);
    } // [ LaunchPagerActivity() ]
    #endregion --- LAUNCH PAGER --- //

    #region --- GET PICTURE TYPE --- //
    public override CloudFileName.CloudFileNameTypeEnum GetCloudFileNameType()
    {
      CloudFileName.CloudFileNameTypeEnum eType = CloudFileName.CloudFileNameTypeEnum.VEHICLE;
      Logger.Trace("[PictureGridFragment:GetCloudFileNameType] eType=" + eType.ToString());
      return eType;
    } // [ GetCloudFileNameType() ]
    #endregion --- GET PICTURE TYPE --- //
  } // [ PictureGridFragment ]

} // [ QuameFen.LotManager.Droid.UI.Vehicle.Pictures ]
