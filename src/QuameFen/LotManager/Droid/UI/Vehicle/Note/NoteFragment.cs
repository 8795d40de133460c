/*
 * Shows notes as a list and lets the action bar add a note or reload. Loading starts from
 * UfPopulateForm or the Refresh item through PerformNote, which shows the busy indicator and runs
 * NoteExecute on the thread pool; NoteModel's result goes to NoteSuccess, which stores it and
 * rebuilds the list on the UI thread, or to NoteFailure. m_oSearchResults is shared by the loader,
 * PopulateList and the item click handler, and its order fixes the row positions. The Add item
 * opens NoteAddActivity.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

using Android.App;
using Android.OS;
using Android.Util;
using Android.Runtime;
using Android.Views;
using Android.Content;
using Android.Widget;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;
using QuameFen.Shared.Droid.UI.Common;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.LotManager.Vehicle.Note;

using QuameFen.LotManager.Droid.UI.Common;

namespace QuameFen.LotManager.Droid.UI.Vehicle.Note
{
	public class NoteFragment : BaseFragment
	{
		#region Constants
		/// <summary>
		/// Keys into each row dictionary; PopulateList binds only the three text-line keys to row
		/// views.
		/// </summary>
		protected const string LIST_ADAPTER_IMAGE = "img";
		protected const string LIST_ADAPTER_TIME = "time";
		protected const string LIST_ADAPTER_TEXT_LINE_1 = "txt1";
		protected const string LIST_ADAPTER_TEXT_LINE_2 = "txt2";
		protected const string LIST_ADAPTER_TEXT_LINE_3 = "txt3";
		#endregion

		#region View Coordination and Properties
		protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();
		#endregion

		/// <summary>
		/// Null until the first successful load and replaced whole by each NoteSuccess; row
		/// position N in the ListView maps to index N here.
		/// </summary>
		protected List<NoteResult> m_oSearchResults;

		public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
		{
			Logger.Trace("[NoteFragment:UfPrepareForm]");
			return oInflater.Inflate(Resource.Layout.vehicle_note_list, oContainer, false);
		}

		public override void UfInitializeForm(View view, Bundle savedInstanceState)
		{
			Logger.Trace("[NoteFragment:UfInitializeForm]");

			new RangerActivityIndicatorBuilder(View)
				.SetTopLabel("Searching")
				.SetBottomLabel("Please Wait...");

			// Setup the navigation
			m_oViewCoordinator.PlatformNavigation = new AndroidNavigation()
			{
				Activity = (BaseFragmentActivity)this.Activity
			};

			// Link in the platform views with the interface views
			m_oViewCoordinator.AddInferHidden(
				new CoordinatedViewGroup<CoordinatedViewType>(
					CoordinatedViewType.Content,
					new AndroidView() { View = View.FindViewById(Resource.Id.ActivityContent) },
					true
				)
			);
			m_oViewCoordinator.AddInferHidden(
				new CoordinatedViewGroup<CoordinatedViewType>(
					CoordinatedViewType.Activity,
					new AndroidView() { View = View.FindViewById(Resource.Id.ActivityIndicator) },
					false
				)
			);
			// Unlike the add form, this screen opens on the indicator, since UfPopulateForm starts
			// a load right away.
			m_oViewCoordinator.ShowGroup(BririDex.Shared.Core.UI.ViewCoordination.CoordinatedViewType.Activity);

			// Bind events to the list
			try
			{
				// The ListView carries the same ActivityContent id as the Content group's view, so
				// the coordinator shows and hides the list itself.
				var oListView = this.View.FindViewById<ListView>(Resource.Id.ActivityContent);
				if (oListView != null)
				{
					oListView.ItemClick += (object sender, AdapterView.ItemClickEventArgs e) =>
					{
						if (!EventLimiter.IsEventTooSoon(oListView))
						{
							Logger.Trace("[NoteFragment:UfInitializeForm:ItemClick] Position=" + e.Position);
							// The tap is resolved by position into m_oSearchResults; any exception
							// there, such as a tap before the first load (null list) or a position
							// past its end, leaves oNoteResult null.
							NoteResult oNoteResult = null;
							try
							{
								oNoteResult = m_oSearchResults[e.Position];
							}
							catch (Exception)
							{
							}

							if (oNoteResult != null)
							{
								Logger.Trace("[NoteFragment:UfInitializeForm] = = = = = = = = === = = = = = = = = === = = = = = = = === = =");								
							}
						}
					};
				}
			}
			catch (Exception oException)
			{
				Logger.Trace("[NoteFragment:UfInitializeForm] EXCEPTION E=" + oException);
			}
		}

		public async override Task UfPopulateForm()
		{
			Logger.Trace("[NoteFragment:UfPopulateForm]");
			PerformNote();
		}

		#region Note Methods

		/// <summary>
		/// Perform the Note
		/// </summary>
		protected void PerformNote()
		{
			Logger.Trace("[NoteFragment:PerformNote]");

			// NotePrepare has no check that can fail, so a load is always started; the indicator
			// is shown before NoteExecute is queued on the thread pool.
			if (NotePrepare())
			{
				m_oViewCoordinator.ShowGroup(BririDex.Shared.Core.UI.ViewCoordination.CoordinatedViewType.Activity);
				// Validated, perform the Note
				ThreadPool.QueueUserWorkItem(o => NoteExecute());
			}
		}

		/// <summary>
		/// Validate all data and prepare for a Note
		/// </summary>
		protected bool NotePrepare()
		{			
			bool bSuccess = false;
			Logger.Trace("[NoteFragment:NotePrepare]");

			try
			{				
				// Everything validated					
				bSuccess = true;
			}
			catch (ArgumentException oArgException)
			{
				// Validation error
				new AlertDialog.Builder(this.Activity)
					.SetTitle("Note Error")
					.SetMessage(oArgException.Message)
					.SetPositiveButton("OK", (senderAlert, args) =>
					{
						Logger.Trace("[NoteFragment:NotePrepare] OK Pressed");
					})
					.Show();
			}

			Logger.Trace("[NoteFragment:NotePrepare] bSuccess=" + bSuccess);

			return bSuccess;
		}

		protected async Task<bool> NoteExecute()
		{
			Logger.Trace("[NoteFragment:NoteExecute]");

			var oModel = new NoteModel();

			Logger.Trace("[NoteFragment:NoteExecute] ===============================================================");
			Logger.Trace("[NoteFragment:NoteExecute] Execute Note...");

			// NoteModel.Execute takes no arguments and returns the notes in Result; ErrorCode and
			// ErrorMessage are read only when Success is false.
			ExecuteResult<List<NoteResult>> oResult = await oModel.Execute();

			Logger.Trace("[NoteFragment:NoteExecute] ...Note Complete!!");
			Logger.Trace("[NoteFragment:NoteExecute] ===============================================================");
			Logger.Trace("[NoteFragment:NoteExecute] oResult.Success= " + oResult.Success);

			if (oResult.Success)
			{
				// Success
				NoteSuccess(oResult.Result);
			}
			else
			{
				// Failure
				NoteFailure(oResult.ErrorCode, oResult.ErrorMessage);
			}

			return oResult.Success;
		}

		/// <summary>
		/// Called when notes obtained successfully.
		/// </summary>
		protected void NoteSuccess(List<NoteResult> oResults)
		{
			Logger.Trace("[NoteFragment:NoteSuccess]");

			// Stored on the worker thread before the UI update is posted, so PopulateList and the
			// click handler read the new list.
			m_oSearchResults = oResults;

			// Update UI, hide "Please Wait" and show information			
			this.Activity.RunOnUiThread(() =>
			{
				Logger.Trace("[NoteFragment:NoteSuccess] Populate the list");
				// The list is rebuilt first, then the indicator gives way to the list.
				PopulateList();

				m_oViewCoordinator.ShowGroup(BririDex.Shared.Core.UI.ViewCoordination.CoordinatedViewType.Content);
			});
		}

		/// <summary>
		/// Called when an error occurs during getting of notes.
		/// </summary>
		protected void NoteFailure(int iErrorCode, string sErrorMessage)
		{
			Logger.Trace("[NoteFragment:NoteFailure]");

			// When WebServiceErrorHandler returns true nothing more happens here; otherwise the
			// message appears in a dialog and the Content group returns, still holding any rows
			// from an earlier load.
			if (!WebServiceErrorHandler.Handled(this.Activity, iErrorCode))
			{
				this.Activity.RunOnUiThread(() =>
				{
					new AlertDialog.Builder(this.Activity)
							.SetTitle("Note Failure")
							.SetMessage(sErrorMessage)
							.SetPositiveButton("OK", (senderAlert, args) =>
							{
								Logger.Trace("[NoteFragment:NoteFailure] OK Pressed");
							})
							.Show();
					m_oViewCoordinator.ShowGroup(BririDex.Shared.Core.UI.ViewCoordination.CoordinatedViewType.Content);
				});
			}

		}

		/// <summary>
		/// Creates an item for the adapter
		/// </summary>
		protected IDictionary<string, object> CreateListItem(string sLine1, string sLine2, string sLine3)
		{
			// A JavaDictionary gives SimpleAdapter a Java map it can read; for example (excerpt,
			// "Id: 7", timestamp) becomes the txt1, txt2 and txt3 entries.
			IDictionary<string, object> oDictionary = new JavaDictionary<string, object>();
			oDictionary.Add(LIST_ADAPTER_TEXT_LINE_1, sLine1);
			oDictionary.Add(LIST_ADAPTER_TEXT_LINE_2, sLine2);
			oDictionary.Add(LIST_ADAPTER_TEXT_LINE_3, sLine3);
			Logger.Trace("[NoteFragment:CreateTwoLineItem] oDictionary=" + oDictionary);
			return oDictionary;
		}

		/// <summary>
		/// Populates the local list from the m_oSearchResults variable.
		/// </summary>
		protected void PopulateList()
		{
			Logger.Trace("[NoteFragment:PopulateList]");

			ListView oListView = this.Activity.FindViewById<ListView>(Resource.Id.ActivityContent);
			if (oListView != null)
			{
				using (JavaList<IDictionary<string, object>> oData = new JavaList<IDictionary<string, object>>())
				{
					// With null results the adapter is built from an empty list, which clears the
					// rows on screen.
					if (m_oSearchResults != null)
					{
						foreach (NoteResult oResult in m_oSearchResults)
						{
							Logger.Trace("[NoteFragment:PopulateList] ADD ITEM");
							oData.Add(CreateListItem(oResult.Excerpt, "Id: " + oResult.ID, oResult.TimestampTzAdjusted));
						}
					}

					Logger.Trace("[NoteFragment:PopulateList] oData=" + oData);

					// SimpleAdapter maps each key in the first array to the view id at the same
					// index in vehicle_note_list_row, so the two arrays must stay in the same
					// order.
					var oAdapter = new SimpleAdapter(this.Activity, oData, Resource.Layout.vehicle_note_list_row,
							new string[] {
								LIST_ADAPTER_TEXT_LINE_1, LIST_ADAPTER_TEXT_LINE_2, LIST_ADAPTER_TEXT_LINE_3
							},
							new int[] {
								Resource.Id.ListAdapterTextLine1,
								Resource.Id.ListAdapterTextLine2,
								Resource.Id.ListAdapterTextLine3
							}
					);

					// Set the ListView's adapter, at which time the layout will be automatically rendered
					if (oListView != null)
					{
						Logger.Trace("[NoteFragment:PopulateList] Set Adapater");
						oListView.Adapter = oAdapter;
						Logger.Trace("[NoteFragment:PopulateList] Adapter has been set");
					}
				}
			}
			Logger.Trace("[NoteFragment:PopulateList] Complete");
		}
		#endregion

		/// <summary>
		/// Together with GetActionBarMenu, turns on the vehicle_note action bar menu handled below.
		/// </summary>
		protected override bool HasActionBarMenu()
		{
			return true;
		}

		protected override int GetActionBarMenu()
		{
			return Resource.Menu.vehicle_note;
		}

		/// <summary>
		/// Returns true for the two items it handles: Add opens NoteAddActivity and Refresh reloads
		/// through PerformNote; any other item returns false.
		/// </summary>
		protected override bool HandleActionBarMenu(IMenuItem oItem)
		{
			bool bHandled = false;

			Logger.Trace("[NoteFragment:HandleActionBarMenu]");

			switch (oItem.ItemId)
			{
				case Resource.Id.ActionMenuAdd:

					Logger.Trace("[NoteFragment:HandleActionBarMenu] Add Note");
					this.Activity.StartActivity(typeof(NoteAddActivity));

					bHandled = true;

					break;
				case Resource.Id.ActionMenuRefresh:
					Logger.Trace("[NoteFragment:HandleActionBarMenu] Refresh Notes");

					PerformNote();

					bHandled = true;

					break;

			}

			return bHandled;
		}

	}
}
