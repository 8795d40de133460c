/*
 * Hosts the discharge screen. On initialization it titles the action bar with the application name
 * and loads the shared fragment container layout, while its populate, pause and cleanup hooks only
 * write trace lines.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;

namespace QuameFen.LotManager.Droid.UI.Discharge
{
    /// <summary>
    /// Declaring orientation and screen-size changes makes Android deliver them to the running
    /// activity instead of recreating it on rotation.
    /// </summary>
    [Activity(Label = "@string/discharge_discharge_activity_title", WindowSoftInputMode = SoftInput.AdjustResize, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class DischargeActivity : BaseFragmentActivity
    {
        #region Initialization
        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[DischargeActivity:UfInitializeScreen]");

            // Set our fragment view
            ActionBar.Title = Resources.GetString(Resource.String.application_name);
            SetContentView(Resource.Layout.fragment_shared_container);
        }

        public override async Task UfPopulateScreen()
        {
            Logger.Trace("[DischargeActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[DischargeActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[DischargeActivity:UfCleanupScreen]");
        }
        #endregion
    }
}
