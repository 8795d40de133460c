/*
 * Hosts the screen for adding an inventory check. Initialization sets the action bar title from a
 * string resource and inflates the inventorycheck_add layout, while the populate, pause and
 * cleanup hooks only write a trace entry. The listed configuration changes let the activity handle
 * rotation and screen size changes itself instead of being recreated. AdjustResize shrinks the
 * window when the soft keyboard opens.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

using Humanizer;

using Xamarin.Essentials;

using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.Contacts;
using BririDex.Shared.Droid.UI.ViewCoordination;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.Models.IoC;
using BririDex.Shared.Core.UI.ViewCoordination;

using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Printer;
using QuameFen.Shared.Core.Models.Types;
using QuameFen.Shared.Core.Models.LotManager;
using QuameFen.Shared.Core.Models.LotManager.InventoryCheck;

using QuameFen.LotManager.Droid.UI.Common;

namespace QuameFen.LotManager.Droid.UI.InventoryCheck
{
	[Activity(Label = "@string/inventorycheck_add_activity_title", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation, WindowSoftInputMode = SoftInput.AdjustResize)]
	public class AddCheckActivity : BaseFragmentActivity
	{
		public override void UfInitializeScreen(Bundle oBundle)
		{
			Logger.Trace("[AddCheckActivity:UfInitializeScreen]");

			ActionBar.Title = Resources.GetString(Resource.String.inventorycheck_add_activity_title);

			// No fragment is attached in code here, so everything on the screen comes from the
			// inventorycheck_add layout.
			SetContentView(Resource.Layout.inventorycheck_add);
		}

		public override async Task UfPopulateScreen()
		{
			Logger.Trace("[AddCheckActivity:UfPopulateScreen]");
		}

		public override void UfPauseScreen()
		{
			Logger.Trace("[AddCheckActivity:UfPauseScreen]");
		}

		public override void UfCleanupScreen()
		{
			Logger.Trace("[AddCheckActivity:UfCleanupScreen]");
		}
	}
}
