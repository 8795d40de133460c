/*
 * Hosts the screen for saving one condition item, following the same hook pattern as the other
 * condition activities. The initialize hook sets the action bar title from the label's string
 * resource and inflates the item-save layout. The populate, pause and cleanup hooks only trace.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using Android.Widget;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;

using System.Threading.Tasks;

using Xamarin.Essentials;

namespace QuameFen.LotManager.Droid.UI.Vehicle.Condition
{
    /// <summary>
    /// Handling orientation and screen-size changes here keeps the activity, and any form state in
    /// it, alive across rotation, and AdjustResize keeps the form above the soft keyboard.
    /// </summary>
    [Activity(Label = "@string/vehicle_condition_items_save_activity_title", WindowSoftInputMode = SoftInput.AdjustResize, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class ConditionItemSaveActivity : BaseFragmentActivity
    {
        public override void UfInitializeScreen(Android.OS.Bundle oBundle)
        {
            Logger.Trace("[ConditionItemSaveActivity:UfInitializeScreen]");

            ActionBar.Title = Resources.GetString(Resource.String.vehicle_condition_items_save_activity_title);

            // The title is set before the content view; both come from resources, so this hook
            // needs no bundle data.
            SetContentView(Resource.Layout.Vehicle_Condition_Item_Save);
        }

        /// <summary>
        /// This hook has nothing to load, so its task completes immediately.
        /// </summary>
        public override async Task UfPopulateScreen()
        {
            Logger.Trace("[ConditionItemSaveActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[ConditionItemSaveActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[ConditionItemSaveActivity:UfCleanupScreen]");
        }
    }
}
