/*
 * Hosts the main screen. Initialization titles the action bar, makes this activity the home
 * activity, marks the application's root activity as initialized and inflates the main layout. The
 * other lifecycle stages only trace, and back finishes the activity.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Extensions;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.Lists;
using QuameFen.Shared.Core.Models.Session;
using QuameFen.Shared.Droid.UI.Common;
using QuameFen.Shared.Droid.UI.Json;
using QuameFen.Shared.Droid.UI.Maps;

namespace QuameFen.Shared.Droid.UI.Main
{
    public class RangerMainActivity : BaseFragmentActivity
    {
        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[RangerMainActivity:UfInitializeScreen]");
            ActionBar.Title = Resources.GetString(Resource.String.ranger_activity_main);

            HomeActivity = GetType();

            // The flag applies only when the application derives from BaseApplication.
            if (Application is BririDex.Shared.Droid.App.BaseApplication oBaseApplication)
            {
                oBaseApplication.IsRootActivityInitialized = true;
            }

            SetContentView(Resource.Layout.ranger_activity_main);
        }

        public override async Task UfPopulateScreen()
        {
            Logger.Trace("[RangerMainActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[RangerMainActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[RangerMainActivity:UfCleanupScreen]");
        }

        /// <summary>
        /// Back calls Finish directly, unlike the logout screen, which exits through NavigateUp.
        /// </summary>
        public override void OnBackPressed()
        {
            Finish();
        }
    }
}
