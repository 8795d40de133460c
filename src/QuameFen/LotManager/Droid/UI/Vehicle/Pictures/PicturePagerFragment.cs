/*
 * Declares no members of its own. Every page behavior is inherited from
 * RangerPicturePagerFragment, and this type only gives that base a concrete class in the vehicle
 * pictures namespace.
 */
using Android.Content;
using Android.OS;

using AndroidX.Fragment.App;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI; // PagerFragmentFragmentStatePagerAdapter
using BririDex.Shared.Droid.UI.ViewPaging; // AdapterManager, etc.

using QuameFen.Shared.CloudStorage.Common;
using QuameFen.Shared.CloudStorage.Common.FileSystem;
using QuameFen.Shared.Core.Models.LotManager; // GetSelectedVehicle()
using QuameFen.Shared.Droid.UI.Common;
using QuameFen.Shared.Core.Models.Common.Pictures;
using QuameFen.Shared.Droid.UI.Common.Pictures;

using TinyIoC; // Resolve, IsRegistered

using Color = Android.Graphics.Color;

namespace QuameFen.LotManager.Droid.UI.Vehicle.Pictures
{
  public class PicturePagerFragment : QuameFen.Shared.Droid.UI.Common.Pictures.RangerPicturePagerFragment
  {
  } // [ PicturePagerFragment ]
} // [ QuameFen.LotManager.Droid.UI.Vehicle.Pictures ]
