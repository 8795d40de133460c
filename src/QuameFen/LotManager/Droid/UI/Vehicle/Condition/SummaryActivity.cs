using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;
using BririDex.Shared.Droid.UI.Lists;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.ViewCoordination;
using QuameFen.Shared.Core.Models.LotManager;
using QuameFen.LotManager.Droid.Lists;
using QuameFen.Shared.Core.CodeTables;
using QuameFen.Shared.Core.Models.LotManager.Vehicle.Condition;
using BririDex.Shared.Core.CodeTables;
using QuameFen.Shared.Core.Models.Common;
using TinyIoC;
using QuameFen.Shared.Core.Network;
using BririDex.Shared.Core.UI.Fragment.Navigation;
using System;
using BririDex.Shared.Core.Utilities;
using QuameFen.LotManager.Droid.UI.Common;

namespace QuameFen.LotManager.Droid.UI.Vehicle.Condition
{

    /// <summary>
    /// Declaring orientation and screen size changes means rotation does not recreate the activity,
    /// so in-progress screen state survives.
    /// </summary>
    [Activity(Label = "@string/vehicle_condition_summary_activity_title", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class SummaryActivity : BaseFragmentActivity
    {
        /// <summary>
        /// Called by the activity to initialize the screen.
        /// </summary>
        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[SummaryActivity:UfInitializeScreen]");

            // Set the title
            ActionBar.Title = Resources.GetString(Resource.String.vehicle_condition_summary_activity_title);

            // The layout is expected to host the SummaryFragment that shows the condition values.
            SetContentView(Resource.Layout.vehicle_condition_summary);
        }

        /// <summary>
        /// Called by the activity to populate the screen.
        /// </summary>
        public override async Task UfPopulateScreen()
        {
            // Nothing to load here; the hosted fragment fetches the selected vehicle itself.
            Logger.Trace("[SummaryActivity:UfPopulateScreen]");


        }

        /// <summary>
        /// Called by the activity to pause screen processing (onPause).
        /// </summary>
        public override void UfPauseScreen()
        {
            // No timers or listeners are held at activity level, so there is nothing to stop when
            // paused.
            Logger.Trace("[SummaryActivity:UfPauseScreen]");
            // Nothing to do for now...
        }

        /// <summary>
        /// Called by the activity to freeup screen resources.
        /// </summary>
        public override void UfCleanupScreen()
        {
            // Resources belong to the fragment, so the activity has nothing to release.
            Logger.Trace("[SummaryActivity:UfCleanupScreen]");
            // Nothing to clean up for now...

        }
    }
}
