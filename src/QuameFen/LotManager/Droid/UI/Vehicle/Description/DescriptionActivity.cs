/*
 * Shows the selected vehicle's description read-only and lets the user edit and save it. The two
 * activities only set their action bar title and load a layout, and the fragments do the work.
 * DescriptionFragment fills labels from SearchModel's selected vehicle, and its edit button opens
 * EditDescriptionActivity. EditDescriptionFragment fills text fields and three spinner managers
 * from the same vehicle. On save it builds and validates an UpdateDescriptionRequest on the
 * calling thread, switches to the progress group, then runs the save and a SearchModel refresh on
 * a thread-pool thread. Success invalidates the selected vehicle and finishes the activity, and
 * failure goes through the web service error handler or a dialog.
 */
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using QuameFen.Shared.Core.CodeTables;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.LotManager;
using QuameFen.Shared.Core.Models.LotManager.Vehicle.Description;
using QuameFen.Shared.Core.Models.Types;
using QuameFen.LotManager.Droid.UI.Common;
using TinyIoC;

using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.TinyIoCSupport;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.Lists;
using BririDex.Shared.Droid.UI.ViewCoordination;
using QuameFen.Shared.Droid.Barcode;
using QuameFen.Shared.Droid.UI.Common;
using BririDex.Shared.Core.Utilities.Time;
using BririDex.Shared.Droid.UI.Controls;

namespace QuameFen.LotManager.Droid.UI.Vehicle.Description
{
	/// <summary>
	/// Details Activity.
	/// </summary>
	[Activity(Label = "@string/vehicle_description_activity_title",
	          ConfigurationChanges = ConfigChanges.Orientation|ConfigChanges.ScreenSize)]
	public class DescriptionActivity : BaseFragmentActivity
	{
		/// <summary>
		/// Sets the title from the same string resource used as the Activity label, then loads the
		/// VehicleDescription layout; no vehicle data is read at the activity level.
		/// </summary>
		public override void UfInitializeScreen(Bundle oBundle)
		{
			Logger.Trace ("[DescriptionActivity:UfInitializeScreen]");

			//Set the action bar title
			ActionBar.Title = Resources.GetString (Resource.String.vehicle_description_activity_title);

			//Load the Page and Populate it
			SetContentView (Resource.Layout.VehicleDescription);
		}

		//--------------------------------------------------------------------------------
		public override async Task UfPopulateScreen()
		{
			// The populate, pause and cleanup hooks of this activity only trace, since it keeps no
			// state of its own to load or release.
			Logger.Trace ("[DescriptionActivity:UfPopulateScreen]");
		}

		//--------------------------------------------------------------------------------
		public override void UfPauseScreen()
		{
			Logger.Trace ("[DescriptionActivity:UfPauseScreen]");
		}

		//--------------------------------------------------------------------------------
		public override void UfCleanupScreen()
		{
			Logger.Trace ("[DescriptionActivity:UfCleanupScreen]");
		}
	}

	/// <summary>
	/// Details Activity.
	/// </summary>
	[Activity(Label = "@string/vehicle_description_edit_activity_title",
	          WindowSoftInputMode = SoftInput.AdjustResize,
	          ConfigurationChanges = ConfigChanges.Orientation|ConfigChanges.ScreenSize)]
	public class EditDescriptionActivity : BaseFragmentActivity
	{
		/// <summary>
		/// The AdjustResize soft input mode in the attribute makes Android resize the window when
		/// the keyboard opens, so the lower edit fields and the save button can still be reached
		/// while typing.
		/// </summary>
		public override void UfInitializeScreen(Bundle oBundle)
		{
			Logger.Trace ("[EditDescriptionActivity:UfInitializeScreen]");

			//Set the action bar title
			ActionBar.Title = Resources.GetString (Resource.String.vehicle_description_edit_activity_title);

			//Load the Page and Populate it
			SetContentView (Resource.Layout.VehicleDescriptionEdit);
		}

		//--------------------------------------------------------------------------------
		public override async Task UfPopulateScreen()
		{
			// Only traces; this activity, like the read-only one, holds no state, so pause and
			// cleanup below have nothing to release.
			Logger.Trace ("[EditDescriptionActivity:UfPopulateScreen]");
		}

		//--------------------------------------------------------------------------------
		public override void UfPauseScreen()
		{
			Logger.Trace ("[EditDescriptionActivity:UfPauseScreen]");
		}

		//--------------------------------------------------------------------------------
		public override void UfCleanupScreen()
		{
			Logger.Trace ("[EditDescriptionActivity:UfCleanupScreen]");
		}
	}

	//================================================================================
	public class EditDescriptionFragment : BaseFragment
	{
		/// <summary>
		/// Switches the page between the Content group, which is the form, and the Activity group,
		/// which is the progress indicator; PerformSave shows Activity and SaveFailure brings
		/// Content back.
		/// </summary>
		protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();

		/// <summary>
		/// Set by UfPopulateForm and null until then or when no vehicle is selected; SavePrepare
		/// refuses to build a request while it is null.
		/// </summary>
		protected StorageJobSummary m_oSelectedVehicle;
		/// <summary>
		/// Doubles as the marker that the form was filled: UfPopulateForm fills fields and spinners
		/// only while this is null, so a repeated populate does not overwrite what the user has
		/// typed.
		/// </summary>
		protected CodeTableSpinnerManager<string, string> m_oVehicleColorListManager;
		/// <summary>
		/// Drives the make and model spinners as a pair; SavePrepare reads the make as its master
		/// selection and the model as its detail selection.
		/// </summary>
		protected RangerVehicleMakeModelListManager m_oVehicleMakeModelListManager;
		protected CodeTableSpinnerManager<string, string> m_oStateListManager;

		//---------------------------------------------------------------------------------------------
		public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
		{
			// Passing false leaves attaching the inflated view to the container to the fragment
			// host.
			Logger.Trace ("[EditDescriptionFragment:UfPrepareForm]");

			//Load the Page and Populate it
			return oInflater.Inflate (Resource.Layout.VehicleDescriptionEditPage, oContainer, false);
		}

		//--------------------------------------------------------------------------------
		public override void UfInitializeForm( View view, Bundle savedInstanceState )
		{
			Logger.Trace ("[EditDescriptionFragment:UfInitializeForm]");

			//-------------------------------------------------
			RangerActivityIndicatorBuilder oActivityIndicatorBuilder = new RangerActivityIndicatorBuilder (View);
			// Labels for the progress indicator on this page, which is the view shown while a save
			// is running.
			oActivityIndicatorBuilder.SetTopLabel ("Updating");
			oActivityIndicatorBuilder.SetBottomLabel ("Please Wait...");

			//-------------------------------------------------
			m_oViewCoordinator.PlatformNavigation = new AndroidNavigation() { Activity = (BaseFragmentActivity)Activity };
			// Content is registered with true and Activity with false as the last argument, then
			// Content is shown explicitly, so the editable form is what the user first sees.
			m_oViewCoordinator.AddInferHidden( new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content, new AndroidView() { View = View.FindViewById( Resource.Id.content) }, true ) );
			m_oViewCoordinator.AddInferHidden( new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity, new AndroidView() { View = View.FindViewById( Resource.Id.activity) }, false ) );
			m_oViewCoordinator.ShowGroup (CoordinatedViewType.Content);

			//--------------------------------
			EditText oEditText = View.FindViewById<EditText>( Resource.Id.barcode );
			// The barcode field is looked up by id and the editor handler is attached only when
			// the field exists in the inflated layout.
			if (oEditText != null)
			{
				oEditText.EditorAction += HandleEditorAction;
			}

			//-----------------
			Button oButtonSave = View.FindViewById<Button> (Resource.Id.save);
			if (oButtonSave != null) 
			{
				oButtonSave.Click += ( a, c ) => {
					// Clicks that EventLimiter reports as too soon after the last one on this
					// button are ignored, so a rapid double tap does not queue a second save while
					// the first is starting.
					if( !EventLimiter.IsEventTooSoon(oButtonSave) )
					{
						Logger.Trace ("[EditDescriptionFragment:UfInitializeForm:Click] Save Clicked!");
						// Goes through KeyboardGo with a null view, the same route the keyboard
						// action override uses, so both ways of saving end in PerformSave.
						KeyboardGo( null );
					}
				};
			}
		}	
			
		//--------------------------------------------------------------------------------
		public override async Task UfPopulateForm()
		{
			// Fetches the selected vehicle from the shared SearchModel on every populate; when it
			// is null the form stays empty and a later save reports that no vehicle is selected.
			Logger.Trace ("[EditDescriptionFragment:UfPopulateForm]");

			//-----------------
			m_oSelectedVehicle = await TinyIoCContainer.Current.Resolve<SearchModel>().GetSelectedVehicle();

			if (m_oSelectedVehicle != null)
			{
				Logger.Trace ("[EditDescriptionFragment:UfPopulateForm] m_oSelectedVehicle=" + StringUtilities.ForceString(m_oSelectedVehicle)  );

				// Filling happens only the first time a vehicle is found; later populate calls
				// skip this block and keep the user's edits.
				if (m_oVehicleColorListManager == null)
				{
					Logger.Trace( "[EditDescriptionFragment:UfPopulateForm] m_oSelectedVehicle=" + StringUtilities.ForceString(m_oSelectedVehicle) );

					// Year, plate, VIN and barcode are free text fields, so they get the stored
					// values directly and are read back as text in SavePrepare.
					SetTextViewValue( Resource.Id.vehicle_year, m_oSelectedVehicle.VehicleYearFormatted );
					SetTextViewValue( Resource.Id.vehicle_plate, m_oSelectedVehicle.VehicleLicense );
					SetTextViewValue( Resource.Id.vehicle_vin, m_oSelectedVehicle.VehicleVIN );
					SetTextViewValue( Resource.Id.barcode, m_oSelectedVehicle.Barcode );

					Logger.Trace( "[EditDescriptionFragment:UfPopulateForm] Populate Lists" );
					// Each spinner manager is bound to its spinner, code table, item layout and
					// description view; the managers are kept so SavePrepare can read their
					// selections.
					m_oVehicleColorListManager = new CodeTableSpinnerManager<string, string>(Activity, View.FindViewById<Spinner>(Resource.Id.vehicle_color_list), new VehicleColorCodeTable(true), Resource.Layout.SpinnerItemDescription, Resource.Id.description);
					m_oVehicleMakeModelListManager = new RangerVehicleMakeModelListManager( Activity, View.FindViewById<Spinner>(Resource.Id.make_list), View.FindViewById<Spinner>(Resource.Id.model_list) );
					m_oStateListManager = new CodeTableSpinnerManager<string, string>(Activity, View.FindViewById<Spinner>(Resource.Id.vehicle_plate_state_list), new StateCodeTable(true), Resource.Layout.SpinnerItemDescription, Resource.Id.description );

					// Each stored value is trimmed and passed as the item to preselect, color and
					// state inside a code table element with an empty first argument; the three
					// populates run one after another.
					await m_oVehicleColorListManager.Populate( new CodeTableElement<string,string>("", m_oSelectedVehicle.VehicleColor.Trim() ) );
					await m_oVehicleMakeModelListManager.Populate( m_oSelectedVehicle.VehicleMake.Trim(), m_oSelectedVehicle.VehicleModel.Trim() );
					await m_oStateListManager.Populate( new CodeTableElement<string,string>("", m_oSelectedVehicle.VehicleLicenseState.Trim() ) );
				}
			}

			Logger.Trace ("[EditDescriptionFragment:UfPopulateForm] Complete");
		}

		//--------------------------------------------------------------------------------
		protected override bool HasActionBarMenu()
		{
			// Returning true together with GetActionBarMenu gives this fragment the scan menu in
			// the action bar.
			return true;
		}

		//--------------------------------------------------------------------------------
		protected override int GetActionBarMenu()
		{
			return Resource.Menu.scan_menu;
		}

		//--------------------------------------------------------------------------------
		protected override bool HandleActionBarMenu(IMenuItem oItem)
		{
			// Only the scan item is handled and reports true; any other item returns false so it
			// is left to other handlers.
			bool bResult = false;

			Logger.Trace ("[EditDescriptionFragment:HandleActionBarMenu]");

			if (oItem.ItemId == Resource.Id.action_scan) {

				// The scanner calls back with the barcode text, or with null when nothing was
				// scanned; only a real value replaces the barcode field, so cancelling keeps
				// whatever was typed.
				CameraBarcodeScanner oCameraBarcodeScanner = new CameraBarcodeScanner ();
				oCameraBarcodeScanner.ScanBarcodeAsync( base.Activity,
					( string sBarcode )=> {
						if( sBarcode != null)
						{
							Logger.Trace ("[EditDescriptionFragment:HandleActionBarMenu] Barcode Scanned");
							SetTextViewValue( Resource.Id.barcode, sBarcode );
						}
						else
						{
							Logger.Trace ("[EditDescriptionFragment:HandleActionBarMenu] Barcode NOT Scanned");
						}
					}
				);
				// The item counts as handled as soon as the scan is started, before any result
				// comes back.
				bResult = true;
			}

			return bResult;
		}

		//--------------------------------------------------------------------------------
		protected override void KeyboardGo( View oView )
		{
			// The base behaviour runs first, then the save; the save button click reaches here too
			// with a null view.
			base.KeyboardGo (oView);

			Logger.Trace ("[EditDescriptionFragment:KeyboardGo]");

			PerformSave();
		}

		//--------------------------------------------------------------------------------
		protected void PerformSave()
		{
			Logger.Trace ("[EditDescriptionFragment:PerformSave]");

			// SavePrepare returns null after it has already shown an error dialog, so in that case
			// nothing is queued and the form stays as it is.
			UpdateDescriptionRequest oDescriptionUpdate = SavePrepare();

			if (oDescriptionUpdate != null)
			{
				// The progress group is shown before the work is queued; on failure SaveFailure
				// switches back to the form.
				m_oViewCoordinator.ShowGroup( CoordinatedViewType.Activity );

				// The request was fully built from the views above, so the thread-pool work only
				// calls the models and then reports through SaveSuccess or SaveFailure.
				ThreadPool.QueueUserWorkItem(o => SaveExecute(oDescriptionUpdate));
			}
		}

		//--------------------------------------------------------------------------------
		protected UpdateDescriptionRequest SavePrepare()
		{
			// Stays null unless the request is built and validated without an ArgumentException.
			UpdateDescriptionRequest oResult = null;

			Logger.Trace ("[EditDescriptionFragment:SavePrepare]");

			try
			{
				//-----------------
				if (m_oSelectedVehicle == null || m_oVehicleColorListManager == null)
				{
					// A null color manager means the form was never filled, so there are no
					// spinner selections to read.
					throw new System.ArgumentException("No vehicle is selected.");
				}

				// Text fields are read back as typed, spinners give their selected code or make
				// and model, and LotID is converted to text for the request.
				UpdateDescriptionRequest oDescriptionUpdate = new UpdateDescriptionRequest() 
				{
					JobID = m_oSelectedVehicle.JobID,
					LotID = m_oSelectedVehicle.LotID.ToString(),
					Year = GetTextViewValue( Resource.Id.vehicle_year ),
					Color = m_oVehicleColorListManager.GetSelected().Code,
					Make = m_oVehicleMakeModelListManager.GetMasterSelected(),
					Model = m_oVehicleMakeModelListManager.GetDetailSelected(),
					LicensePlate = GetTextViewValue( Resource.Id.vehicle_plate ),
					LicensePlateState = m_oStateListManager.GetSelected().Code,
					VIN = GetTextViewValue( Resource.Id.vehicle_vin ),
					Barcode = GetTextViewValue( Resource.Id.barcode )
				};

				// An ArgumentException from this call or from the no-vehicle check goes to the
				// catch below and its message is shown; other exception types are not caught here.
				oDescriptionUpdate.Validate();

				// Only reached when validation did not throw, so a non-null result always means a
				// validated request.
				oResult = oDescriptionUpdate;
			}
			catch (System.ArgumentException oException) 
			{
				// The dialog only informs: pressing OK just traces, and the form is still showing
				// because the progress group has not been switched on yet.
				new AlertDialog.Builder (Activity).SetTitle ("Save Error").SetMessage (oException.Message).SetPositiveButton ("OK", (senderAlert, args) => 
				{
					Logger.Trace ("[EditDescriptionFragment:SavePrepare] OK Pressed");
				}).Show ();
			}

			Logger.Trace ("[EditDescriptionFragment:SavePrepare] oResult=" + StringUtilities.ForceString(oResult) );

			return (oResult);
		}

		//--------------------------------------------------------------------------------
		protected async Task SaveExecute( UpdateDescriptionRequest oDescriptionUpdate )
		{
			Logger.Trace ("[EditDescriptionFragment:SaveExecute] ===============================================================");
			Logger.Trace ("[EditDescriptionFragment:SaveExecute] Execute Save...");
			// A fresh DescriptionModel performs the save; the SearchModel refresh below runs only
			// after the save reports success.
			ExecuteResult oResult = await new DescriptionModel().ExecuteSave( oDescriptionUpdate );
			Logger.Trace ("[EditDescriptionFragment:SaveExecute] ...Save Complete!!");
			Logger.Trace ("[EditDescriptionFragment:SaveExecute] ===============================================================");

			Logger.Trace ("[EditDescriptionFragment:SaveExecute] oSaveResult= " + ((oResult == null)? null : oResult.ToString()) );

			// A failed save goes straight to SaveFailure with its own error code and message, and
			// the refresh is skipped.
			if (oResult.Success) 
			{
				Logger.Trace ("[EditDescriptionFragment:SaveExecute] First service successful");

				Logger.Trace ("[EditDescriptionFragment:SaveExecute] ===============================================================");
				Logger.Trace ("[EditDescriptionFragment:SaveExecute] Execute Refresh...");
				// Uses the shared SearchModel instance, the same one the fragments read the
				// selected vehicle from.
				ExecuteResult<bool> oRefreshResult = await TinyIoCContainer.Current.Resolve<SearchModel>().ExecuteRefresh();
				Logger.Trace ("[EditDescriptionFragment:SaveExecute] ...Refresh Complete!!");
				Logger.Trace ("[EditDescriptionFragment:SaveExecute] ===============================================================");

				Logger.Trace ("[EditDescriptionFragment:SaveExecute] oRefreshResult= " + ((oRefreshResult == null)? null : oRefreshResult.ToString()) );

				// A failed refresh is reported through SaveFailure like a failed save, even though
				// the save itself succeeded.
				if (oRefreshResult.Success) 
				{
					SaveSuccess ();
				} 
				else 
				{
					SaveFailure (oRefreshResult.ErrorCode, oRefreshResult.ErrorMessage);
				}
			} 
			else 
			{
				// Reports the save service's own error code and message.
				SaveFailure (oResult.ErrorCode, oResult.ErrorMessage);
			}
		}

		//--------------------------------------------------------------------------------
		protected void SaveSuccess()
		{
			Logger.Trace ("[EditDescriptionFragment:SaveSuccess]");

			// Invalidates the shared selected vehicle, then closes the edit screen and returns to
			// the screen below it in the back stack.
			SearchModel oSearchModel = TinyIoCContainer.Current.Resolve<SearchModel> ();
			if (oSearchModel != null) 
			{
				oSearchModel.InvalidateSelectedVehicle ();
			}
			Activity.Finish();
		}

		//--------------------------------------------------------------------------------
		protected void SaveFailure( int iErrorCode, string sErrorMessage )
		{
			Logger.Trace ("[EditDescriptionFragment:SaveFailure]");

			// WebServiceErrorHandler gets the error code first; only when it does not handle it
			// does this show the message and restore the form, and otherwise the progress group is
			// not switched back here.
			if (!WebServiceErrorHandler.Handled (Activity, iErrorCode)) 
			{
				// Posted to the UI thread because this runs on the thread-pool thread started in
				// PerformSave.
				Activity.RunOnUiThread (() => 
				{
					new AlertDialog.Builder (Activity).SetTitle ("Save Failure").SetMessage (sErrorMessage).SetPositiveButton ("OK", (senderAlert, args) => 
					{ 
						Logger.Trace ("[EditDescriptionFragment:SaveFailure] OK Pressed");
					}).Show ();
					// Brings the editable form back so the user can correct the input and save
					// again.
					m_oViewCoordinator.ShowGroup (CoordinatedViewType.Content);
				});
			}
		}
	}

	//================================================================================
	public class DescriptionFragment : BaseFragment
	{
		protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();

		public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
		{
			// Passing false leaves attaching the view to the container to the fragment host.
			Logger.Trace ("[DescriptionFragment:UfPrepareForm]");
		
			//Load the Page and Populate it
			return oInflater.Inflate(Resource.Layout.VehicleDescriptionPage, oContainer, false);
		}

		//--------------------------------------------------------------------------------
		public override void UfInitializeForm( View view, Bundle savedInstanceState )
		{
			Logger.Trace ("[DescriptionFragment:UfInitializeForm]");

			//----------
			Button oButtonEdit = View.FindViewById<Button> (Resource.Id.edit);
			// The edit handler is attached only when the layout has an edit button.
			if (oButtonEdit != null)
			{
				oButtonEdit.Click += ( a, c ) => {

					// Ignores taps that EventLimiter reports as too soon, so quick repeated taps
					// do not open several edit screens.
					if( !EventLimiter.IsEventTooSoon(oButtonEdit) )
					{
						Logger.Trace ("[DescriptionFragment:UfInitializeForm] Edit Clicked!");
					
						// The intent carries no extras; the edit screen reads the vehicle from
						// SearchModel itself.
						Intent oIntent = new Intent( Activity, typeof(EditDescriptionActivity) );
						StartActivity (oIntent);
					}
				};
			}
		}

		//--------------------------------------------------------------------------------
		public override async Task UfPopulateForm()
		{
			Logger.Trace ("[DescriptionFragment:UfPopulateForm]");

			//---
			SearchModel oSearchModel = TinyIoCContainer.Current.Resolve<SearchModel>();
			// Reads the selected vehicle on every populate, so returning from the edit screen
			// shows the values again; a null vehicle leaves the labels unchanged.
			StorageJobSummary oSelectedVehicle = await oSearchModel.GetSelectedVehicle();
			if (oSelectedVehicle != null) 
			{
				SetTextViewValue( Resource.Id.vehicle_year, oSelectedVehicle.VehicleYearFormatted );
				SetTextViewValue( Resource.Id.vehicle_color, oSelectedVehicle.VehicleColor );
				SetTextViewValue( Resource.Id.vehicle_make, oSelectedVehicle.VehicleMake );
				SetTextViewValue( Resource.Id.vehicle_model, oSelectedVehicle.VehicleModel );
				SetTextViewValue( Resource.Id.vehicle_plate, oSelectedVehicle.VehicleLicense );
				SetTextViewValue( Resource.Id.vehicle_plate_state, oSelectedVehicle.VehicleLicenseState );
				SetTextViewValue( Resource.Id.vehicle_vin, oSelectedVehicle.VehicleVIN );
				SetTextViewValue( Resource.Id.barcode, oSelectedVehicle.Barcode );
				// JobID is converted to text for its label, unlike the other fields.
				SetTextViewValue( Resource.Id.job, oSelectedVehicle.JobID.ToString() );
			}
		}
	}
}
