using System;

using Android.App;
using Android.OS;
using Android.Widget;

using BririDex.Shared.Core.Diagnostics;


namespace QuameFen.Shared.Droid.UI.AppEvents
{
    /// <summary>
    /// Implements an Activity with a fragment, to display of application event logs, similar in concept and
    /// functionality to adb logcat, in that all events raised inside the application are displayed.
    /// 
    /// This class really does nothing other than display the QuameFen.Shared.Droid.UI.AppEvents.RangerAppEventsFragment
    /// inside of this activity.
    /// </summary>
    [Activity(Label = "@string/ranger_general_app_name", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class RangerAppEventsActivity : BririDex.Shared.Droid.UI.BaseFragmentActivity
    {
        /// <summary>
        /// The activity handles ScreenSize and Orientation changes itself, so rotating does not
        /// recreate it. The hosted fragment therefore keeps its loaded list instead of reloading.
        /// </summary>
        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[RangerAppEventsActivity:UfInitializeScreen]");

            // Change the title in the Action Bar
            ActionBar.Title = Resources.GetString(Resource.String.tab_log);

            // Set its content view to the layout file
            SetContentView(Resource.Layout.appevents_main);
        }


        /// <summary>
        /// No screen-level data to load, because the hosted fragment populates itself.
        /// </summary>
        public override async System.Threading.Tasks.Task UfPopulateScreen()
        {
            Logger.Trace("[RangerAppEventsActivity:UfPopulateScreen]");
        }


        public override void UfPauseScreen()
        {
            Logger.Trace("[RangerAppEventsActivity:UfPauseScreen]");
        }


        public override void UfCleanupScreen()
        {
            Logger.Trace("[RangerAppEventsActivity:UfCleanupScreen]");
        }
    }
}
