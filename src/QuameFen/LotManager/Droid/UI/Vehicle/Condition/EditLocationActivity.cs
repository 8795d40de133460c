/*
 * Hosts the vehicle location editing screen by overriding BaseFragmentActivity's screen hooks. The
 * initialize hook sets the action bar title from the same string resource as the activity label
 * and inflates the location-edit container layout. The populate, pause and cleanup hooks only
 * write trace entries, so everything else is left to whatever that layout holds.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;
using System;
using System.Threading.Tasks;

namespace QuameFen.LotManager.Droid.UI.Vehicle.Condition
{
    /// <summary>
    /// Declaring orientation and screen-size changes keeps this activity from being recreated on
    /// rotation, and AdjustResize resizes the window for the soft keyboard.
    /// </summary>
    [Activity(Label = "@string/vehicle_location_edit_activity_title", WindowSoftInputMode = SoftInput.AdjustResize, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class EditLocationActivity : BaseFragmentActivity
    {
        public override void UfInitializeScreen(Android.OS.Bundle oBundle)
        {
            Logger.Trace("[EditLocationActivity:UfInitializeScreen]");

            ActionBar.Title = Resources.GetString(Resource.String.vehicle_location_edit_activity_title);

            // This layout is a container, unlike the form layouts set by the other condition
            // activities.
            SetContentView(Resource.Layout.vehicle_location_edit_container);
        }

        /// <summary>
        /// This hook has no await, so it finishes synchronously with an already completed task.
        /// </summary>
        public override async Task UfPopulateScreen()
        {
            Logger.Trace("[EditLocationActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[EditLocationActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[EditLocationActivity:UfCleanupScreen]");
        }
    }
}
