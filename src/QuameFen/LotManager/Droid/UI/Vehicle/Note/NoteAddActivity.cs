/*
 * Declares the screen for adding a note: an activity that sets its action bar title and content
 * layout, while its other overridden base methods only write a trace line.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.Common;
using BririDex.Shared.Droid.UI.ViewCoordination;

using QuameFen.LotManager.Droid.UI.Common;
using BririDex.Shared.Core.Models;
using QuameFen.Shared.Core.Models.Common;
using BririDex.Shared.Core.UI.ViewCoordination;
using QuameFen.Shared.Core.UI.Common;

namespace QuameFen.LotManager.Droid.UI.Vehicle.Note
{
	/// <summary>
	/// AdjustResize shrinks the window when the soft keyboard opens so the entry area stays
	/// visible; the ConfigurationChanges flags keep the activity, and its views, from being
	/// recreated on rotation.
	/// </summary>
	[Activity(Label = "@string/vehicle_add_note_activity_title", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, WindowSoftInputMode = SoftInput.AdjustResize)]
	public class NoteAddActivity : BaseFragmentActivity
	{
		public override void UfInitializeScreen(Bundle oBundle)
		{
			Logger.Trace("[NoteAddActivity:UfInitializeScreen]");

			this.ActionBar.Title = this.Resources.GetString(Resource.String.vehicle_add_note_activity_title);

			SetContentView(Resource.Layout.vehicle_add_view);
		}

		public async override Task UfPopulateScreen()
		{
			Logger.Trace("[NoteAddActivity:UfPopulateScreen]");
		}

		public override void UfPauseScreen()
		{
			Logger.Trace("[NoteAddActivity:UfPauseScreen]");
		}

		public override void UfCleanupScreen()
		{
			Logger.Trace("[NoteAddActivity:UfCleanupScreen]");
		}
	}
}
