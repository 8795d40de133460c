/*
 * Records a selected vehicle's lot, row and slot during an inventory check. On populate it reads
 * the selected vehicle from SearchModel, fills in its description, detail, row and slot, and fills
 * the lot spinner through LotListManager on a thread-pool thread. The confirm button or keyboard
 * go action runs PerformSave: SavePrepare builds and validates a SaveVehicleRequest on the UI
 * thread, then SaveExecute sends it through InventoryCheckModel off the UI thread and either
 * finishes the activity or shows the failure. UfPopulateForm relies on the m_oLotListManager
 * created in UfInitializeForm, so initialization must come first.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.Contacts;
using BririDex.Shared.Droid.UI.ViewCoordination;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.UI.ViewCoordination;

using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Printer;
using QuameFen.Shared.Core.Models.Types;
using QuameFen.Shared.Core.Models.LotManager;
using QuameFen.Shared.Core.Models.LotManager.InventoryCheck;
using QuameFen.Shared.Droid.UI.Common;

using QuameFen.LotManager.Droid.UI.Common;
using QuameFen.LotManager.Droid.UI.Vehicle;

namespace QuameFen.LotManager.Droid.UI.InventoryCheck
{
	public class ConfirmFragment : BaseFragment
	{
		/// <summary>
		/// Switches between the form group and the progress indicator group registered in
		/// UfInitializeForm.
		/// </summary>
		protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();

		/// <summary>
		/// Set by UfPopulateForm; it stays null when no vehicle is selected, in which case
		/// SavePrepare refuses to save.
		/// </summary>
		protected StorageJobSummary m_oSelectedVehicle = null;

		/// <summary>
		/// Created in UfInitializeForm around the lot spinner, and read by SavePrepare for the
		/// chosen lot.
		/// </summary>
		protected LotListManager m_oLotListManager;

		public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
		{
			Logger.Trace("[InventoryCheck.ConfirmFragment:UfPrepareForm]");

			return oInflater.Inflate(Resource.Layout.inventorycheck_confirm, oContainer, false);
		}

		public override void UfInitializeForm(View view, Bundle savedInstanceState)
		{
			Logger.Trace("[InventoryCheck.ConfirmFragment:UfInitializeForm]");

			new RangerActivityIndicatorBuilder(View)
				.SetTopLabel("Updating")
				.SetBottomLabel("Please Wait...");

			m_oViewCoordinator.PlatformNavigation = new AndroidNavigation { Activity = (BaseFragmentActivity)Activity };

			m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content, new AndroidView { View = View.FindViewById(Resource.Id.main_layout) }, true));
			m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity, new AndroidView { View = View.FindViewById(Resource.Id.activity_indicator) }, false));

			m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);

			EditText oInspector = View.FindViewById<EditText>(Resource.Id.edit_lot_slot);
			if (oInspector != null)
			{
				oInspector.EditorAction += HandleEditorAction;
			}

			Button oButtonConfirm = View.FindViewById<Button>(Resource.Id.btn_confirm);
			if (oButtonConfirm != null)
			{
				oButtonConfirm.Click += (a, c) =>
				{
					if (!EventLimiter.IsEventTooSoon(oButtonConfirm))
					{
						Logger.Trace("[InventoryCheck.ConfirmFragment:UfInitializeForm:Click] Confirm Clicked!");

						KeyboardGo(null);
					}
				};
			}

			Button oButtonEdit = View.FindViewById<Button>(Resource.Id.btn_edit);
			if (oButtonEdit != null)
			{
				oButtonEdit.Click += (a, c) =>
				{
					if (!EventLimiter.IsEventTooSoon(oButtonEdit))
					{
						Logger.Trace("[InventoryCheck.ConfirmFragment:UfInitializeForm:Click] Edit Clicked!");

						// The edit button opens CategoryActivity without finishing this one, so
						// this screen stays on the back stack.
						Intent oIntent = new Intent(Activity, typeof(CategoryActivity));
						StartActivity(oIntent);
					}
				};
			}

			m_oLotListManager = new LotListManager(Activity, View.FindViewById<Spinner>(Resource.Id.spinner_lot), false);
		}

		public override async Task UfPopulateForm()
		{
			Logger.Trace("[InventoryCheck.ConfirmFragment:UfPopulateForm]");

			// The vehicle comes from the SearchModel resolved from the TinyIoC container.
			m_oSelectedVehicle = await TinyIoC.TinyIoCContainer.Current.Resolve<SearchModel>().GetSelectedVehicle();
			if (m_oSelectedVehicle != null)
			{
				Logger.Trace("[InventoryCheck.ConfirmFragment:UfPopulateForm] m_oSelectedVehicle=" + StringUtilities.ForceString(m_oSelectedVehicle));
				
				SetTextViewValue(Resource.Id.text_vehicle_description, m_oSelectedVehicle.GetFormattedDescription(), false);
				SetTextViewValue(Resource.Id.text_vehicle_detail, m_oSelectedVehicle.GetFormattedDetail(), false);

				// Spinner population runs off the UI thread, so the row and slot fields below are
				// filled without waiting for it. The vehicle's current lot is passed in as a Lot
				// built from its LotID and LotName.
				ThreadPool.QueueUserWorkItem(async (o) =>
				{
					Logger.Trace("[InventoryCheck.ConfirmFragment:UfPopulateForm] Populate Lists");

					await m_oLotListManager.Populate(new Lot { ID = m_oSelectedVehicle.LotID, Description = m_oSelectedVehicle.LotName });
				});

				SetTextViewValue(Resource.Id.edit_lot_row, m_oSelectedVehicle.LotRow, false);
				SetTextViewValue(Resource.Id.edit_lot_slot, m_oSelectedVehicle.LotSlot, false);
			}

			Logger.Trace("[InventoryCheck.ConfirmFragment:UfPopulateForm] Complete");
		}

		protected override void KeyboardGo(View oView)
		{
			base.KeyboardGo(oView);

			Logger.Trace("[InventoryCheck.ConfirmFragment:KeyboardGo]");

			PerformSave();
		}

		protected void PerformSave()
		{
			Logger.Trace("[InventoryCheck.ConfirmFragment:PerformSave]");

			SaveVehicleRequest oVehicle = SavePrepare();
			if (oVehicle != null)
			{
				// The progress indicator replaces the form while the save runs.
				m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);

				ThreadPool.QueueUserWorkItem((o) =>
				{
					SaveExecute(oVehicle);
				});
			}
		}

		protected SaveVehicleRequest SavePrepare()
		{
			Logger.Trace("[InventoryCheck.ConfirmFragment:SavePrepare]");

			SaveVehicleRequest oVehicle = null;

			try
			{
				InventoryCheckModel oInventoryCheckModel = TinyIoC.TinyIoCContainer.Current.Resolve<InventoryCheckModel>();

				// Both checks must pass before JobID and the selected lot's ID are read. The
				// ArgumentException thrown here lands in the same handler as any from Validate.
				if (m_oSelectedVehicle == null || m_oLotListManager.GetSelected() == null)
					throw new ArgumentException("A vehicle and a lot must be selected.");

				// Row and slot are read from the edit fields as they stand now, so edits made
				// after populate are what gets saved.
				oVehicle = new SaveVehicleRequest
				{
					JobID = m_oSelectedVehicle.JobID,
					LotID = m_oLotListManager.GetSelected().ID,
					LotRow = GetTextViewValue(Resource.Id.edit_lot_row, "", false),
					LotSlot = GetTextViewValue(Resource.Id.edit_lot_slot, "", false)
				};
				oVehicle.Validate();
			}
			catch (ArgumentException e)
			{
				// Returning null stops PerformSave before the indicator is shown.
				oVehicle = null;
				new AlertDialog.Builder(Activity)
					.SetTitle("Confirm Error")
					.SetMessage(e.Message)
					.SetPositiveButton("OK", (senderAlert, args) =>
					{
						Logger.Trace("[InventoryCheck.ConfirmFragment:SavePrepare] OK Pressed");
					}).Show();
			}

			return oVehicle;
		}

		/// <summary>
		/// Runs from a thread-pool work item, so SaveSuccess and SaveFailure are also entered off
		/// the UI thread; this is why SaveFailure posts its dialog with RunOnUiThread.
		/// </summary>
		protected async Task SaveExecute(SaveVehicleRequest oVehicle)
		{
			Logger.Trace("[InventoryCheck.ConfirmFragment:SaveExecute] ===============================================================");
			Logger.Trace("[InventoryCheck.ConfirmFragment:SaveExecute] Execute Save...");

			ExecuteResult oResult = await TinyIoC.TinyIoCContainer.Current.Resolve<InventoryCheckModel>().ExecuteSaveInventoryCheckVehicle(oVehicle);

			Logger.Trace("[InventoryCheck.ConfirmFragment:SaveExecute] ...Save Complete!!");
			Logger.Trace("[InventoryCheck.ConfirmFragment:SaveExecute] ===============================================================");
			Logger.Trace("[InventoryCheck.ConfirmFragment:SaveExecute] oResult= " + (oResult?.ToString()));

			if (oResult.Success)
			{
				Logger.Trace("[InventoryCheck.ConfirmFragment:SaveExecute]");

				SaveSuccess();
			}
			else
			{
				SaveFailure(oResult.ErrorCode, oResult.ErrorMessage);
			}
		}

		protected void SaveSuccess()
		{
			Logger.Trace("[InventoryCheck.ConfirmFragment:SaveSuccess]");

			// Finishing the activity returns to whichever screen started it.
			Activity.Finish();
		}

		protected void SaveFailure(int iErrorCode, string sErrorMessage)
		{
			Logger.Trace("[InventoryCheck.ConfirmFragment:SaveFailure]");

			// An error code that the handler reports as handled gets no dialog and no switch back
			// from the indicator.
			if (!WebServiceErrorHandler.Handled(Activity, iErrorCode))
			{
				Activity.RunOnUiThread(() =>
				{
					new AlertDialog.Builder(Activity)
						.SetTitle("Confirm Failure")
						.SetMessage(sErrorMessage)
						.SetPositiveButton("OK", (senderAlert, args) =>
						{
							Logger.Trace("[InventoryCheck.ConfirmFragment:SaveFailure] OK Pressed");
						}).Show();

					// Showing the form again lets the user change the lot, row or slot and retry.
					m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
				});
			}
		}
	}
}
