/*
 * Shows the admit pending screen: initialization sets the action bar title and inflates the
 * admit_pending layout, while the populate, pause and cleanup hooks only write a trace entry.
 */
using Android.App;
using Android.OS;

using System.Threading.Tasks;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.Contacts;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.LotManager.Droid.UI.Admit
{
	[Activity(Label = "@string/admit_pending_activity_title", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
	public class PendingActivity : BaseFragmentActivity
	{
		public override void UfInitializeScreen(Bundle oBundle)
		{
			Logger.Trace("[PendingActivity:UfInitializeScreen]");

			// The title is set before SetContentView and uses the same string resource as the
			// Activity attribute's label.
			ActionBar.Title = Resources.GetString(Resource.String.admit_pending_activity_title);

			SetContentView(Resource.Layout.admit_pending);
		}

		public override async Task UfPopulateScreen()
		{
			Logger.Trace("[PendingActivity:UfPopulateScreen]");
		}

		public override void UfPauseScreen()
		{
			Logger.Trace("[PendingActivity:UfPauseScreen]");
		}

		public override void UfCleanupScreen()
		{
			Logger.Trace("[PendingActivity:UfCleanupScreen]");
		}
	}
}
