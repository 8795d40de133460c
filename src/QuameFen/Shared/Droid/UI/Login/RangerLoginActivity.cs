/*
 * Hosts the login screen. Initialization sets the action bar title, registers this activity type
 * as the home activity, marks the application's root activity as initialized and inflates the
 * login layout. The populate, pause and cleanup stages only write trace entries.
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

namespace QuameFen.Shared.Droid.UI.Login
{
    public class RangerLoginActivity : BririDex.Shared.Droid.UI.BaseFragmentActivity

    {
        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[LoginActivity:UfInitializeScreen]");
            ActionBar.Title = Resources.GetString(Resource.String.ranger_activity_login);

            HomeActivity = GetType();

            // The flag is set only when the application object derives from BaseApplication; any
            // other application class leaves it untouched, and the screen still loads.
            if (Application is BririDex.Shared.Droid.App.BaseApplication oBaseApplication)
            {
                oBaseApplication.IsRootActivityInitialized = true;
            }

            SetContentView(Resource.Layout.ranger_activity_login);

        }

        public override async Task UfPopulateScreen()
        {
            Logger.Trace("[RangerLoginActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[RangerLoginActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[RangerLoginActivity:UfCleanupScreen]");
        }

    }
}
