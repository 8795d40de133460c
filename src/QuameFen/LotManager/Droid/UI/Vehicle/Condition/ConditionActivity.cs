/*
 * Hosts the vehicle condition screen as an activity built on BaseFragmentActivity's screen hooks.
 * Only the initialize hook does work: it sets the action bar title from the string resource also
 * used as the activity label, then inflates the condition form layout. The populate, pause and
 * cleanup hooks only write trace entries.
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
    /// Listing orientation and screen size here means Android keeps this activity alive on rotation
    /// instead of recreating it, and AdjustResize shrinks the window when the soft keyboard opens.
    /// </summary>
    [Activity(Label = "@string/vehicle_condition_activity_title", WindowSoftInputMode = SoftInput.AdjustResize, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class ConditionActivity : BaseFragmentActivity
    {
        public override void UfInitializeScreen(Android.OS.Bundle oBundle)
        {
            Logger.Trace("[ConditionActivity:UfInitializeScreen]");

            ActionBar.Title = Resources.GetString(Resource.String.vehicle_condition_activity_title);

            SetContentView(Resource.Layout.Vehicle_Condition_Form);
        }

        /// <summary>
        /// There is no await, so the returned task is already complete when the method returns.
        /// </summary>
        public override async Task UfPopulateScreen()
        {
            Logger.Trace("[ConditionActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[ConditionActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[CategoryActivity:UfCleanupScreen]");
        }
    
    }
}
