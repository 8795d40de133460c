/*
 * Hosts the inventory-check confirmation screen through the BaseFragmentActivity lifecycle hooks.
 * UfInitializeScreen sets the action bar title from a string resource and then inflates the
 * confirm layout. The populate, pause and cleanup hooks only write trace lines, so this activity
 * keeps no state of its own between those calls.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;


namespace QuameFen.LotManager.Droid.UI.InventoryCheck
{
    [Activity(Label = "@string/inventorycheck_confirm_activity_title", WindowSoftInputMode = SoftInput.AdjustResize, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class ConfirmActivity : BaseFragmentActivity
    {
        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[InventoryCheck.ConfirmActivity:UfInitializeScreen]");

            // Must set window title here, before SetContentView is called
            ActionBar.Title = Resources.GetString(Resource.String.inventorycheck_confirm_activity_title);

            // Now SetContentView()
            SetContentView(Resource.Layout.InventoryCheckConfirmLayout);
        }

        /// <summary>
        /// Marked async but awaits nothing, so the returned task is already complete once the trace
        /// line is written.
        /// </summary>
        public override async Task UfPopulateScreen()
        {
            Logger.Trace("[InventoryCheck.ConfirmActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[InventoryCheck.ConfirmActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[InventoryCheck.ConfirmActivity:UfCleanupScreen]");
        }
    }
}
