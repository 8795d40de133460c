using System;

using Android.App;
using Android.OS;
using Android.Widget;

using BririDex.Shared.Core.Diagnostics;


namespace QuameFen.Shared.Droid.UI.AppAlerts
{
    /// <summary>
    /// Implements an Activity with a fragment, to display of system alerts.
    /// 
    /// This class really does nothing other than display the QuameFen.Shared.Droid.UI.AppAlerts.RangerAppAlertsFragment
    /// inside of this activity.
    /// </summary>
    [Activity(Label = "@string/ranger_general_app_name", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class RangerAppAlertsActivity : BririDex.Shared.Droid.UI.BaseFragmentActivity
    {
        /// <summary>
        /// The activity handles ScreenSize and Orientation changes itself, so rotating does not
        /// recreate it. It uses the same tab_log title string as the event log screen.
        /// </summary>
        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[RangerAppAlertsActivity:UfInitializeScreen]");

            // Change the title in the Action Bar
            ActionBar.Title = Resources.GetString(Resource.String.tab_log);

            // Set its content view to the layout file
            SetContentView(Resource.Layout.appalerts_main);
        }


        /// <summary>
        /// No screen-level data to load, because the hosted fragment does the populating.
        /// </summary>
        public override async System.Threading.Tasks.Task UfPopulateScreen()
        {
            Logger.Trace("[RangerAppAlertsActivity:UfPopulateScreen]");
        }


        public override void UfPauseScreen()
        {
            Logger.Trace("[RangerAppAlertsActivity:UfPauseScreen]");
        }


        public override void UfCleanupScreen()
        {
            Logger.Trace("[RangerAppAlertsActivity:UfCleanupScreen]");
        }
    }
}
