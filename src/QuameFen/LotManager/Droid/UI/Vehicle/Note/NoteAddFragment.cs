/*
 * Drives the add-note form: it inflates the form, wires the Add and Reset buttons, validates the
 * entered text and sends it through AddNoteModel. An Add click reaches PerformAddNote, which
 * validates on the UI thread through NoteAddPrepare, swaps the form for a busy indicator and hands
 * NoteAddExecute to the thread pool. NoteAddExecute reads NoteText, which NoteAddPrepare must set
 * first, and routes the result to NoteAddSuccess or NoteAddFailure, which post back to the UI
 * thread to close the screen or show the error.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content;

using Xamarin.Essentials;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;
using QuameFen.Shared.Droid.UI.Common;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.LotManager.Vehicle.AddNote;

using QuameFen.LotManager.Droid.UI.Common;
using QuameFen.Shared.Core.UI.Common;
using BririDex.Shared.Core.Models;

namespace QuameFen.LotManager.Droid.UI.Vehicle.Note
{
	public class NoteAddFragment : BaseFragment
	{
		#region View Coordination and Properties
		/// <summary>
		/// Switches between the form (Content group) and the busy indicator (Activity group); built
		/// in UfInitializeForm and used by PerformAddNote and NoteAddFailure.
		/// </summary>
		protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();
		#endregion

		/// <summary>
		/// Holds the text captured by NoteAddPrepare for NoteAddExecute to send from a worker
		/// thread.
		/// </summary>
		public string NoteText { get; set; }		

		public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
		{
			Logger.Trace("[NoteAddFragment:UfPrepareForm]");
			return oInflater.Inflate(Resource.Layout.vehicle_note_add, oContainer, false);
		}

		public override void UfInitializeForm(View view, Bundle savedInstanceState)
		{
			Logger.Trace("[NoteAddFragment:UfInitializeForm]");

			new RangerActivityIndicatorBuilder(View)
				.SetTopLabel("Adding")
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
			// The form starts visible; the indicator replaces it only once an add begins.
			m_oViewCoordinator.ShowGroup(BririDex.Shared.Core.UI.ViewCoordination.CoordinatedViewType.Content);

			
			var oButtonAdd = View.FindViewById<Button>(Resource.Id.ActivityAdd);
			if (oButtonAdd != null)
			{
				oButtonAdd.Click += (object a, EventArgs c) =>
				{
					// Clicks that EventLimiter reports as too soon for this button are ignored.
					if (!EventLimiter.IsEventTooSoon(oButtonAdd))
					{
						Logger.Trace("[Note.NoteAddFragment:UfInitializeForm:Click] Add Clicked!");
						PerformAddNote();
					}
				};
			}

			var oButtonReset = View.FindViewById<Button>(Resource.Id.ActivityReset);
			if (oButtonReset != null)
			{
				oButtonReset.Click += (object a, EventArgs c) =>
				{
					if (!EventLimiter.IsEventTooSoon(oButtonReset))
					{
						Logger.Trace("[Note.NoteAddFragment:UfInitializeForm:Click] Reset Clicked!");
						// Clears the edit text values under the fragment's root view; NoteText
						// keeps its old value until the next Add.
						ClearEditTextValues(View as ViewGroup);
					}
				};
			}
		}

		public async override Task UfPopulateForm()
		{
			Logger.Trace("[NoteAddFragment:UfPopulateForm]");
		}

		#region Note Methods

		/// <summary>
		/// Perform the Note
		/// </summary>
		protected void PerformAddNote()
		{
			Logger.Trace("[NoteAddFragment:PerformAddNote]");

			// Validation runs on the UI thread because it reads the edit text and may show a
			// dialog; when it fails the form stays in place and nothing is queued.
			if (NoteAddPrepare())
			{
				// The indicator is shown before the work is queued, and the add runs on a thread
				// pool thread rather than the UI thread.
				m_oViewCoordinator.ShowGroup(BririDex.Shared.Core.UI.ViewCoordination.CoordinatedViewType.Activity);
				// Validated, perform the Note
				ThreadPool.QueueUserWorkItem(o => NoteAddExecute());
			}
		}

		/// <summary>
		/// Validate all data and prepare for a Note
		/// </summary>
		protected bool NoteAddPrepare()
		{
			bool bSuccess = false;
			Logger.Trace("[NoteAddFragment:NoteAddPrepare]");

			try
			{
				// Any ArgumentException thrown while reading or checking lands in the catch below,
				// shows its message in a dialog and leaves bSuccess false.
				NoteText = GetTextViewValue(Resource.Id.ActivityEditText1);
				
				// Everything validated					
				bSuccess = true;

				// Only the exact empty string is rejected: "" gives false plus a dialog, while "
				// " (spaces) passes.
				if (NoteText == "")
				{
					bSuccess = false;
					new AlertDialog.Builder(this.Activity)
					.SetTitle("Note Error")
					.SetMessage("Please enter text for the vehicle note.")
					.SetPositiveButton("OK", (senderAlert, args) =>
					{
						Logger.Trace("[NoteAddFragment:NoteAddPrepare] OK Pressed");
					})
					.Show();
				}
			}
			catch (ArgumentException oArgException)
			{
				// Validation error
				new AlertDialog.Builder(this.Activity)
					.SetTitle("Note Error")
					.SetMessage(oArgException.Message)
					.SetPositiveButton("OK", (senderAlert, args) =>
					{
						Logger.Trace("[NoteAddFragment:NoteAddPrepare] OK Pressed");
					})
					.Show();
			}

			Logger.Trace("[NoteAddFragment:NoteAddPrepare] bSuccess=" + bSuccess);

			return bSuccess;
		}

		protected async Task<bool> NoteAddExecute()
		{
			Logger.Trace("[NoteAddFragment:NoteAddExecute]");

			var oModel = new AddNoteModel();

			Logger.Trace("[NoteAddFragment:NoteAddExecute] ===============================================================");
			Logger.Trace("[NoteAddFragment:NoteAddExecute] Execute Add Note...");

			// AddNoteModel.Execute receives only the note text; ErrorCode and ErrorMessage of the
			// result are read only when Success is false.
			ExecuteResult oResult = await oModel.Execute(NoteText);

			Logger.Trace("[NoteAddFragment:NoteAddExecute] ...Note Add Complete!!");
			Logger.Trace("[NoteAddFragment:NoteAddExecute] ===============================================================");
			Logger.Trace("[NoteAddFragment:NoteAddExecute] oResult.Success= " + oResult.Success);

			if (oResult.Success)
			{
				// Success
				NoteAddSuccess();
			}
			else
			{
				// Failure
				NoteAddFailure(oResult.ErrorCode, oResult.ErrorMessage);
			}

			return oResult.Success;
		}

		/// <summary>
		/// Called when the note was added successfully.
		/// </summary>
		protected void NoteAddSuccess()
		{
			// Runs on the worker thread, so Finish is posted to the UI thread; the activity closes
			// with the indicator still showing, so the form is not restored.
			Logger.Trace("[NoteAddFragment:NoteSuccess]");

			// Close the screen on the UI thread
			this.Activity.RunOnUiThread(() =>
			{
				Logger.Trace("[NoteAddFragment:NoteAddSuccess] Note Added");
				this.Activity.Finish();
			});
		}

		/// <summary>
		/// Called when an error occurs during adding of the note.
		/// </summary>
		protected void NoteAddFailure(int iErrorCode, string sErrorMessage)
		{
			Logger.Trace("[NoteAddFragment:NoteAddFailure]");

			// WebServiceErrorHandler gets the error code first; when it returns true nothing more
			// happens here, otherwise a dialog shows the message on the UI thread and the form
			// returns so the note can be sent again.
			if (!WebServiceErrorHandler.Handled(this.Activity, iErrorCode))
			{
				this.Activity.RunOnUiThread(() =>
				{
					new AlertDialog.Builder(this.Activity)
							.SetTitle("Note Add Failure")
							.SetMessage(sErrorMessage)
							.SetPositiveButton("OK", (senderAlert, args) =>
							{
								Logger.Trace("[NoteAddFragment:NoteAddFailure] OK Pressed");
							})
							.Show();
					m_oViewCoordinator.ShowGroup(BririDex.Shared.Core.UI.ViewCoordination.CoordinatedViewType.Content);
				});
			}

		}

		#endregion

	}
}
