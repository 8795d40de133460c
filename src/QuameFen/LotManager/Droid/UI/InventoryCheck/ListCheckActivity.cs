/*
 * Hosts the inventory-check list screen through the BaseFragmentActivity lifecycle hooks.
 * UfInitializeScreen sets the action bar title and then inflates ListCheckLayout. The populate,
 * pause and cleanup hooks only write trace lines, so the activity itself holds no list data or
 * search state.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Views;
using Android.OS;
using Android.Content.PM;

using QuameFen.Shared.Core.Models.Login;
using QuameFen.LotManager.Droid.UI.Logout;
using QuameFen.LotManager.Droid.UI.Search;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.LotManager.Droid.UI.InventoryCheck
{
    [Activity(Label = "@string/inventorycheck_list_activity_title", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class ListCheckActivity : BaseFragmentActivity
    {
        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[ListCheckActivity:UfInitializeScreen]");

            // Must set window title here, before SetContentView is called
            ActionBar.Title = Resources.GetString(Resource.String.inventorycheck_list_activity_title);

            // Now SetContentView()
            SetContentView(Resource.Layout.ListCheckLayout);
        }

        /// <summary>
        /// Async with nothing awaited: the task is complete as soon as the trace is logged.
        /// </summary>
        public override async Task UfPopulateScreen()
        {
            Logger.Trace("[ListCheckActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[ListCheckActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[ListCheckActivity:UfCleanupScreen]");
        }
    }
}
