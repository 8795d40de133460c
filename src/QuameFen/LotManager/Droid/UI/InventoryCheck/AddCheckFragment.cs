/*
 * Creates an inventory check from a description and a set of lots chosen in a multi-select list.
 * UfPopulateForm loads the lots once and binds their descriptions to the list. The save button
 * leads through KeyboardGo to PerformSave, where SavePrepare gathers the checked lot IDs and
 * validates the request on the UI thread. A valid request shows the activity indicator and runs
 * SaveExecute on a thread-pool thread, which either finishes the activity or reports the failure.
 * List positions double as indexes into m_oLots, so both must keep the same order.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Util;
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
using QuameFen.Shared.Droid.UI.Common;

using QuameFen.LotManager.Droid.UI.Common;

namespace QuameFen.LotManager.Droid.UI.InventoryCheck
{
	public class AddCheckFragment : BaseFragment
	{
		/// <summary>
		/// Switches between the form group and the progress indicator group registered in
		/// UfInitializeForm.
		/// </summary>
		protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();

		protected StorageJobSummary m_oSelectedVehicle = null;

		/// <summary>
		/// Null until the first populate loads it; row positions in the list are indexes into it.
		/// </summary>
		protected List<Lot> m_oLots = null;

		/// <summary>
		/// Row dictionary key that SimpleAdapter maps to each row's Text1 view.
		/// </summary>
		protected const string LIST_ADAPTER_TEXT_LINE_1 = "txt1";

		public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
		{
			Logger.Trace("[AddCheckFragment:UfPrepareForm]");

			return oInflater.Inflate(Resource.Layout.inventorycheck_edit, oContainer, false);
		}

		public override void UfInitializeForm(View view, Bundle savedInstanceState)
		{
			Logger.Trace("[AddCheckFragment:UfInitializeForm]");

			new RangerActivityIndicatorBuilder(View)
				.SetTopLabel("Updating")
				.SetBottomLabel("Please Wait...");

			// The cast requires the host to be a BaseFragmentActivity; any other host throws
			// InvalidCastException here.
			m_oViewCoordinator.PlatformNavigation = new AndroidNavigation { Activity = (BaseFragmentActivity)Activity };

			m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content, new AndroidView { View = View.FindViewById(Resource.Id.main_layout) }, true));
			m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity, new AndroidView { View = View.FindViewById(Resource.Id.activity_indicator) }, false));

			m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);

			Button oButtonSave = View.FindViewById<Button>(Resource.Id.btn_save);
			if (oButtonSave != null)
			{
				oButtonSave.Click += (a, c) =>
				{
					// Clicks that EventLimiter reports as too soon after the previous one on this
					// button are ignored.
					if (!EventLimiter.IsEventTooSoon(oButtonSave))
					{
						Logger.Trace("[AddCheckFragment:UfInitializeForm:Click] Save Clicked!");

						KeyboardGo(null);
					}
				};
			}
		}

		public override async Task UfPopulateForm()
		{
			Logger.Trace("[AddCheckFragment:UfPopulateForm]");

			// Later populates reuse the cached lots and leave the existing adapter in place.
			if (m_oLots == null)
			{
				ConfigurationModel oConfigModel = new ConfigurationModel();
				if (oConfigModel != null)
				{
					m_oLots = await oConfigModel.GetLots(null);
					PopulateList();
				}
			}
	
			Logger.Trace("[AddCheckFragment:UfPopulateForm] Complete");
		}

		/// <summary>
		/// SimpleAdapter reads each row as a map, so one line of text becomes a one-entry
		/// JavaDictionary.
		/// </summary>
		protected IDictionary<string, object> CreateListItem(string sLine1)
		{
			IDictionary<string, object> oDictionary = new JavaDictionary<string, object>();
			oDictionary.Add(LIST_ADAPTER_TEXT_LINE_1, sLine1);

			Logger.Trace("[AddCheckFragment:CreateListItem] oDictionary=" + oDictionary.ToString());

			return oDictionary;
		}

		protected void PopulateList()
		{
			Logger.Trace("[AddCheckFragment:PopulateList]");

			// The list is found through the activity, so it only resolves once this fragment's
			// layout is attached to it.
			ListView oListViewMain = Activity.FindViewById<ListView>(Resource.Id.lotlist);
			if (oListViewMain != null)
			{
				using (var oData = new JavaList<IDictionary<string, object>>())
				{
					if (m_oLots != null)
					{
						foreach (Lot oLot in m_oLots)
						{
							Logger.Trace("[AddCheckFragment:PopulateList] ADD ITEM");

							oData.Add(CreateListItem(oLot.Description));
						}
					}

					Logger.Trace("[AddCheckFragment:PopulateList] oData=" + oData.ToString());

					// The platform multiple-choice row layout draws a check mark on each row, and
					// ChoiceMode.Multiple below makes the ListView record checked positions.
					SimpleAdapter oAdapter = new SimpleAdapter(
						Activity,
						oData,
						Android.Resource.Layout.SimpleListItemMultipleChoice,
						new string[] { LIST_ADAPTER_TEXT_LINE_1 },
						new int[] { Android.Resource.Id.Text1 }
					);

					if (oListViewMain != null)
					{
						Logger.Trace("[AddCheckFragment:PopulateList] Set Adapater");

						oListViewMain.Adapter = oAdapter;
						oListViewMain.ChoiceMode = ChoiceMode.Multiple;

						Logger.Trace("[AddCheckFragment:PopulateList] Adapter has been set");
					}
				}
			}

			Logger.Trace("[AddCheckFragment:PopulateList] Complete");
		}

		protected override void KeyboardGo(View oView)
		{
			base.KeyboardGo(oView);

			Logger.Trace("[AddCheckFragment:KeyboardGo]");

			PerformSave();
		}

		protected void PerformSave()
		{
			Logger.Trace("[AddCheckFragment:PerformSave]");

			CreateCheckRequest oCreateCheckRequest = SavePrepare();
			if (oCreateCheckRequest != null)
			{
				m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);

				ThreadPool.QueueUserWorkItem((o) =>
				{
					SaveExecute(oCreateCheckRequest);
				});
			}
		}

		protected CreateCheckRequest SavePrepare()
		{
			Logger.Trace("[AddCheckFragment:SavePrepare]");

			CreateCheckRequest oCreateCheckRequest = null;

			try
			{
				List<long> oLotList = new List<long>();

				ListView oListViewMain = Activity.FindViewById<ListView>(Resource.Id.lotlist);
				if (oListViewMain != null)
				{
					// Holds an entry for each position whose state was recorded, including rows
					// that were checked and then unchecked, so each value has to be tested.
					SparseBooleanArray oCheckedItemPositions = oListViewMain.CheckedItemPositions;

					int iI;

					// Example: with three lots, checking rows 0 and 2 and then unchecking row 0
					// leaves {0:false, 2:true}, so only m_oLots[2].ID is added.
					for (int i = 0; i < oCheckedItemPositions.Size(); i++)
					{
						iI = oCheckedItemPositions.KeyAt(i);
						bool bChecked = oCheckedItemPositions.Get(iI);

						Logger.Trace("[AddCheckFragment:SavePrepare] i=" + i.ToString());
						Logger.Trace("[AddCheckFragment:SavePrepare] iIndex=" + iI.ToString());
						Logger.Trace("[AddCheckFragment:SavePrepare] bValue=" + bChecked.ToString());

						if (bChecked)
						{
							// A position with no matching lot is logged and skipped.
							try
							{
								oLotList.Add(m_oLots[iI].ID);
							}
							catch (Exception e)
							{
								Logger.Trace("[AddCheckFragment:SavePrepare] EXCEPTION E=" + e.ToString());
							}
						}
					}
				}

				// The lot ID list may be empty here; Validate decides whether the request is
				// acceptable.
				oCreateCheckRequest = new CreateCheckRequest
				{
					Description = GetTextViewValue(Resource.Id.edit_check_description, "", false),
					Lots = oLotList
				};
				oCreateCheckRequest.Validate();
			}
			catch (ArgumentException e)
			{
				// Any ArgumentException from building or validating is shown in a dialog, and the
				// null result tells PerformSave not to start a save.
				oCreateCheckRequest = null;
				new AlertDialog.Builder(Activity)
					.SetTitle("Save Error")
					.SetMessage(e.Message)
					.SetPositiveButton("OK", (senderAlert, args) =>
					{
						Logger.Trace("[AddCheckFragment:SavePrepare] OK Pressed");
					}).Show();
			}

			return oCreateCheckRequest;
		}

		/// <summary>
		/// Runs from a thread-pool work item. The model comes from the TinyIoC container, and the
		/// result's Success flag chooses between finishing and failure handling.
		/// </summary>
		protected async Task SaveExecute(CreateCheckRequest oCreateCheckRequest)
		{
			InventoryCheckModel oInventoryCheckModel = TinyIoC.TinyIoCContainer.Current.Resolve<InventoryCheckModel>();

			Logger.Trace("[AddCheckFragment:SaveExecute] ===============================================================");
			Logger.Trace("[AddCheckFragment:SaveExecute] Execute Save...");

			ExecuteResult oCreateResult = await oInventoryCheckModel.ExecuteCreateInventoryCheck(oCreateCheckRequest);

			Logger.Trace("[AddCheckFragment:SaveExecute] ...Save Complete!!");
			Logger.Trace("[AddCheckFragment:SaveExecute] ===============================================================");
			Logger.Trace("[AddCheckFragment:SaveExecute] oCreateResult= " + (oCreateResult?.ToString()));

			if (oCreateResult.Success)
			{
				SaveSuccess();
			}
			else
			{
				SaveFailure(oCreateResult.ErrorCode, oCreateResult.ErrorMessage);
			}
		}

		protected void SaveSuccess()
		{
			Logger.Trace("[AddCheckFragment:SaveSuccess]");

			Activity.Finish();
		}

		protected void SaveFailure(int iErrorCode, string sErrorMessage)
		{
			Logger.Trace("[AddCheckFragment:SaveFailure]");

			// If WebServiceErrorHandler reports the code as handled, nothing more happens here;
			// otherwise the result's message is shown in a dialog on the UI thread.
			if (!WebServiceErrorHandler.Handled(Activity, iErrorCode))
			{
				Activity.RunOnUiThread(() =>
				{
					new AlertDialog.Builder(Activity)
						.SetTitle("Save Failure")
						.SetMessage(sErrorMessage)
						.SetPositiveButton("OK", (senderAlert, args) =>
						{
							Logger.Trace("[AddCheckFragment:SaveFailure] OK Pressed");
						}).Show();

					// Bringing back the form lets the user adjust the description or lots and save
					// again.
					m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
				});
			}
		}
	}
}
