/*
 * Hosts the logout screen and reads from the launching intent whether the logout was forced,
 * logging the result. The fragment on this screen reads the same extra to pick its message and its
 * logout path. The back button exits through NavigateUp with the Exit type.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;
using QuameFen.Shared.Core.Models.Session;
using QuameFen.Shared.Droid.UI.Common;

namespace QuameFen.Shared.Droid.UI.Logout
{
    public class RangerLogoutActivity : BririDex.Shared.Droid.UI.BaseFragmentActivity

    {
        // FORCED Logout
        public const string INTENT_FORCED_LOGOUT = "ForcedLogout";
        
        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[RangerLogoutActivity:UfInitializeScreen]");
            ActionBar.Title = Resources.GetString(Resource.String.ranger_activity_logout);

            SetContentView(Resource.Layout.ranger_activity_logout);

            // A missing extra reads as false, so a launch without it is treated as an ordinary,
            // non-forced logout.
            bool bForcedLogout = (this.Intent.GetBooleanExtra(INTENT_FORCED_LOGOUT, false));
            Logger.Trace("[RangerLogoutActivity:UfInitializeScreen] bForcedLogout=" + bForcedLogout);

        }

        public override async Task UfPopulateScreen()
        {
            Logger.Trace("[RangerLogoutActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[RangerLogoutActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[RangerLogoutActivity:UfCleanupScreen]");
        }

        /// <summary>
        /// Back goes through NavigateUp with the Exit type, the same call the fragment's Exit
        /// button makes.
        /// </summary>
        public override void OnBackPressed()
        {
            this.NavigateUp(NavigateUpTypeEnum.Exit);
        }

    }
}
