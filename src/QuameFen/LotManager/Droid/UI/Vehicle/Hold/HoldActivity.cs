/*
 * Hosts the vehicle hold screen: it sets the action bar title and loads the container layout, and
 * the rest of the screen's behavior comes from the layout's contents. Its populate, pause and
 * cleanup hooks only write trace entries.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;

namespace QuameFen.LotManager.Droid.UI.Vehicle.Hold
{
    [Activity(Label = "@string/vehicle_hold_activity_title", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class HoldActivity : BaseFragmentActivity
    {
        public override void UfInitializeScreen(Bundle? oBundle)
        {
            Logger.Trace("[HoldActivity:UfInitializeScreen]");
            // The title is set before SetContentView, and ActionBar is assumed present, so a theme
            // with no action bar makes this line throw.
            ActionBar!.Title = Resources!.GetString(Resource.String.title_vehicle_hold);
            SetContentView(Resource.Layout.vehicle_hold_container);
        }

        public override async Task UfPopulateScreen()
        {
            Logger.Trace("[HoldActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[HoldActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[HoldActivity:UfCleanupScreen]");
        }
    }
}
