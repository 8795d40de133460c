/*
 * Opens from the picture grid with the tapped index in its intent, sets the app name as title,
 * reads and logs that index and shows the pager layout; populate, pause and cleanup only log.
 */
using Android.App;
using Android.Content;
using Android.OS;
using System.Threading.Tasks;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;

using QuameFen.Shared.Droid.UI.Common.Pictures.UIL;

namespace QuameFen.Shared.Droid.UI.Common.Pictures
{
    public class RangerPicturePagerActivity : BaseFragmentActivity
    {
        /// <summary>
        /// RangerPictureGridFragment.LaunchPagerActivity puts the grid position under this key.
        /// </summary>
        public const string INTENT_EXTRA_IMAGE_INDEX = "IEImageIndex";

        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[RangerPicturePagerActivity:UfInitializeScreen]");
            ActionBar.Title = this.Resources.GetString(Resource.String.app_name);

            // Defaults to 0, the first picture, when the extra is missing.
            int iIndex = Intent.GetIntExtra(INTENT_EXTRA_IMAGE_INDEX, 0);
            Logger.Trace("[RangerPicturePagerActivity:UfInitializeScreen] iIndex=" + iIndex);

            SetContentView(Resource.Layout.c_ranger_picture_pager);
        }

        public override async Task UfPopulateScreen()
        {
            Logger.Trace("[RangerPicturePagerActivity:UfPopulateScreen]");

        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[RangerPicturePagerActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[RangerPicturePagerActivity:UfCleanupScreen]");
        }
    }
}
