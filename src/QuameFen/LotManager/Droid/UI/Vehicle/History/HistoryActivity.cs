/*
 * Declares the vehicle history screen as an activity that sets its action bar title and content
 * layout; the other base activity methods it overrides only write a trace line.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Views;
using Android.OS;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.Common;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Droid.UI.ViewCoordination;
using QuameFen.Shared.Droid.UI.Common;
using QuameFen.Shared.Core.Models.LotManager.Vehicle.History;
using QuameFen.Shared.Core.Models.Common;

using QuameFen.LotManager.Droid.UI.Common;

namespace QuameFen.LotManager.Droid.UI.Vehicle.History
{
    /// <summary>
    /// Listing Orientation and ScreenSize in ConfigurationChanges keeps Android from destroying and
    /// recreating this activity on rotation.
    /// </summary>
    [Activity(Label = "@string/vehicle_history_activity_title", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class HistoryActivity : BaseFragmentActivity
    {
		public override void UfInitializeScreen(Bundle oBundle)
		{
			Logger.Trace("[HistoryActivity:UfInitializeScreen]");

			// Uses the same string resource as the Label attribute, so the action bar matches the
			// declared title.
			this.ActionBar.Title = this.Resources.GetString(Resource.String.vehicle_history_activity_title);

			SetContentView(Resource.Layout.vehicle_history_container);

		}

		public async override Task UfPopulateScreen()
		{
			Logger.Trace("[HistoryActivity:UfPopulateScreen]");
		}

		public override void UfPauseScreen()
		{
			Logger.Trace("[HistoryActivity:UfPauseScreen]");
		}

		public override void UfCleanupScreen()
		{
			Logger.Trace("[HistoryActivity:UfCleanupScreen]");
		}

    }
}
