/*
 * Shows where the selected vehicle is parked. LocationActivity sets its title and loads its
 * layout. LocationFragment fills the lot, row and space labels from SearchModel's selected vehicle
 * each time it populates, and its edit button opens EditLocationActivity with no extras in the
 * intent.
 */
using System.Threading.Tasks;
using Android.OS;
using Android.App;
using Android.Content.PM;
using Android.Views;
using Android.Content;
using Android.Widget;
using QuameFen.Shared.Core.CodeTables;
using QuameFen.Shared.Core.Models.LotManager;
using QuameFen.Shared.Core.Models.LotManager.Vehicle.Location;
using QuameFen.Shared.Core.Models.Types;
using TinyIoC;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.TinyIoCSupport;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.Lists;
using BririDex.Shared.Droid.UI.ViewCoordination;
using BririDex.Shared.Droid.UI.Controls;

using QuameFen.Shared.Droid.UI.Common;
using BririDex.Shared.Core.Utilities.Time;

namespace QuameFen.LotManager.Droid.UI.Vehicle.Location
{
	/// <summary>
	/// Details Activity.
	/// </summary>
	[Activity(Label = "@string/vehicle_location_activity_title",
	          ConfigurationChanges = ConfigChanges.Orientation|ConfigChanges.ScreenSize)]
	public class LocationActivity : BaseFragmentActivity
	{
		/// <summary>
		/// Sets the title from the same string resource as the Activity label, then loads the
		/// VehicleLocation layout.
		/// </summary>
		public override void UfInitializeScreen(Bundle oBundle)
		{
			Logger.Trace ("[LocationActivity:UfInitializeScreen]");

			//Set the action bar title
			ActionBar.Title = Resources.GetString (Resource.String.vehicle_location_activity_title);

			//Load the Page and Populate it
			SetContentView (Resource.Layout.VehicleLocation);
		}

		//--------------------------------------------------------------------------------
		public override async Task UfPopulateScreen()
		{
			// The populate, pause and cleanup hooks only trace, since this activity keeps no state
			// of its own.
			Logger.Trace ("[LocationActivity:UfPopulateScreen]");
		}

		//--------------------------------------------------------------------------------
		public override void UfPauseScreen()
		{
			Logger.Trace ("[LocationActivity:UfPauseScreen]");
		}

		//--------------------------------------------------------------------------------
		public override void UfCleanupScreen()
		{
			Logger.Trace ("[LocationActivity:UfCleanupScreen]");
		}
	}

	//================================================================================
	public class LocationFragment : BaseFragment
	{
		protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();

		//--------------------------------------------------------------------------------
		public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
		{
			// Passing false leaves attaching the inflated view to the container to the fragment
			// host.
			Logger.Trace ("[LocationFragment:UfPrepareForm]");

			//Load the Page and Populate it
			return oInflater.Inflate(Resource.Layout.VehicleLocationPage, oContainer, false);
		}

		//--------------------------------------------------------------------------------
		public override void UfInitializeForm( View view, Bundle savedInstanceState )
		{
			Logger.Trace ("[LocationFragment:UfInitializeForm]");

			//----------
			Button oButtonEdit = View.FindViewById<Button> (Resource.Id.edit);
			// The click handler is attached only when the layout has an edit button.
			if (oButtonEdit != null)
			{
				oButtonEdit.Click += ( a, c ) => {

					// Taps that EventLimiter reports as too soon are ignored, so quick repeats do
					// not open several edit screens.
					if( !EventLimiter.IsEventTooSoon(oButtonEdit) )
					{
						Logger.Trace ("[LocationFragment:UfInitializeForm] Edit Clicked!");

						// The edit activity is taken from the Condition namespace, not from this
						// Location namespace.
						Intent oIntent = new Intent( Activity, typeof(Condition.EditLocationActivity) );
						StartActivity (oIntent);
					}
				};
			}
		}

		//--------------------------------------------------------------------------------
		public override async Task UfPopulateForm()
		{
			Logger.Trace ("[LocationFragment:UfPopulateForm]");

			//---
			SearchModel oSearchModel = TinyIoCContainer.Current.Resolve<SearchModel>();
			// Read again on every populate; when no vehicle is selected the three labels keep
			// whatever they already show.
			StorageJobSummary oSelectedVehicle = await oSearchModel.GetSelectedVehicle();
			if (oSelectedVehicle != null) 
			{
				// Lot name, row and slot are shown as stored, without trimming or formatting.
				SetTextViewValue( Resource.Id.vehicle_lot, oSelectedVehicle.LotName );
				SetTextViewValue( Resource.Id.vehicle_row, oSelectedVehicle.LotRow );
				SetTextViewValue( Resource.Id.vehicle_space, oSelectedVehicle.LotSlot );
			}
		}
	}
}
