/*
 * Sets up the admit screen's shell. It gives the action bar its title from a string resource and
 * loads a shared content layout; the populate, pause and cleanup hooks only write trace lines.
 */
using Android.App;
using Android.Content.PM;
using Android.Locations;
using Android.Nfc;
using Android.OS;
using Android.Views;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.Common;
using QuameFen.Shared.Core.Models.LotManager;
using QuameFen.Shared.Core.Models.Types;
using QuameFen.Shared.Droid.UI.Common;
using System.Threading.Tasks;
using TinyIoC;


namespace QuameFen.LotManager.Droid.UI.Admit
{
    /// <summary>
    /// Declaring orientation and screen size changes keeps the activity alive on rotation instead
    /// of recreating it, and AdjustResize shrinks the window when the soft keyboard opens.
    /// </summary>
    [ActivityAttribute(Label = "@string/admit_admit_activity_title", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize, WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class AdmitActivity : BaseFragmentActivity
    {
        /// <summary>
        /// Runs when the screen is created, before any populate call, so the layout exists before
        /// anything later looks up its views.
        /// </summary>
        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[Admit.AdmitActivity:UfInitializeScreen]");

            ActionBar.Title = Resources.GetString(Resource.String.admit_admit_activity_title);
            SetContentView(Resource.Layout.Content_Activity);
        }

        public override async Task UfPopulateScreen()
        {
            Logger.Trace("[Admit.AdmitActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[Admit.AdmitActivity:UfPauseScreen]");
        }
        public override void UfCleanupScreen()
        {
            Logger.Trace("[Admit.AdmitActivity:UfCleanupScreen]");
        }
    }
}
