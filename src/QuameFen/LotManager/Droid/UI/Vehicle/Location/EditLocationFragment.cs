/*
 * Lets the user change the selected vehicle's lot, row and slot, then saves the change and
 * refreshes the search data. UfPrepareForm inflates the layout, and UfInitializeForm sets up the
 * view groups, the save triggers and the lot spinner. UfPopulateForm then loads the selected
 * vehicle from the shared SearchModel and fills the form. A save follows KeyboardGo, PerformSave
 * and SavePrepare, which build and validate the request before SaveExecute runs it on a worker
 * thread. The result ends in SaveSuccess or SaveFailure. m_oSelectedVehicle, set during populate,
 * is the only vehicle state that SavePrepare reads.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.ViewCoordination;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.LotManager;
using QuameFen.Shared.Core.Models.LotManager.Vehicle.Location;
using QuameFen.Shared.Core.Models.Types;
using QuameFen.Shared.Droid.UI.Common;
using QuameFen.LotManager.Droid.UI.Common;
using QuameFen.Shared.Core.CodeTables;
using TinyIoC;
using QuameFen.Shared.Core.Network;
using QuameFen.Shared.Droid.UI.Common.Remarks;
using BririDex.Shared.Core.Utilities;

namespace QuameFen.LotManager.Droid.UI.Vehicle.Location
{
    /// <summary>
    /// A simple [Fragment] subclass.
    /// </summary>
    public class EditLocationFragment : BririDex.Shared.Droid.UI.BaseFragment
    {
        // == Properties ==
        /// <summary>
        /// The <see cref="ViewCoordinator"/> instance.
        /// </summary>
        protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();

        /// <summary>
        /// The currently selected vehicle.
        /// </summary>
        protected StorageJobSummary m_oSelectedVehicle = null;

        /// <summary>
        /// The lot list manager. 
        /// </summary>
        protected LotListManager m_oLotListManager = null;

        /// <summary>
        /// Called to prepare the form for display.  Returns the view to use to display the form.
        /// </summary>
        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[EditLocationFragment:UfPrepareForm]");
            return oInflater.Inflate(Resource.Layout.vehicle_location_edit, oContainer, false);
        }

        /// <summary>
        /// Called to initialize the form after the activity is created, and view is returned from UfPrepareForm().
        /// </summary>
        /// <param name="view">The view returned by UfPrepareForm().</param>
        /// <param name="savedInstanceState">The saved instance state.</param>
        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[EditLocationFragment:UfInitializeForm]");

            // The builder sets the labels of the activity indicator held in
            // ActivityIndicatorContainer. The Activity group registered below wraps that same
            // container.
            RangerActivityIndicatorBuilder oRangerActivityIndicatorBuilder = new RangerActivityIndicatorBuilder(View);
            oRangerActivityIndicatorBuilder.SetTopLabel("Updating").SetBottomLabel("Please Wait...");

            // Navigation needs the hosting activity as a BaseFragmentActivity; a host of any other
            // type makes this cast throw InvalidCastException.
            m_oViewCoordinator.PlatformNavigation = new AndroidNavigation { Activity = (BririDex.Shared.Droid.UI.BaseFragmentActivity)Activity };

            // Add the coordinated groups...
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>
                (
                    CoordinatedViewType.Content,
                    new AndroidView { View = View.FindViewById(Resource.Id.groupContainer_EditLocationVehicleLocation) }
                    ,
                    true
                ));
            // Only these two groups are switched with ShowGroup. PerformSave shows Activity before
            // the network work, SaveFailure shows Content again, and on success the activity is
            // finished instead.
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>
                (
                    CoordinatedViewType.Activity,
                    new AndroidView { View = View.FindViewById(Resource.Id.ActivityIndicatorContainer) }
                ));

            m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);

            //********************
            //Going to keyboard Go
            //********************
            EditText section = View.FindViewById<EditText>(Resource.Id.textBoxEditLocationSlot);
            // If the slot field is missing from the layout, no editor action is wired, and only
            // the save button can start a save.
            if(section != null)
            {
                section.EditorAction += HandleEditorAction;
            }
            
            Button oButtonSave = View.FindViewById<Button>(Resource.Id.buttonEditLocationSave);
            if (oButtonSave != null)
            {
                oButtonSave.Click += (a, c) =>
                    {    
                        // Clicks that EventLimiter.IsEventTooSoon rejects for this button are
                        // ignored and start no save.
                        if(!EventLimiter.IsEventTooSoon(oButtonSave))
                        {
                            Logger.Trace("[EditLocationFragment:UfInitializeForm:Click] Save Clicked!");
                            // A null view is passed because the click does not come from a text
                            // field; after that, a button save follows the same path as a keyboard
                            // Go.
                            KeyboardGo(null);                    
                        }
                    };
            }
            // The lot manager must exist before UfPopulateForm, which awaits its Populate, and
            // before SavePrepare, which reads its selection.
            m_oLotListManager = new LotListManager(Activity, View.FindViewById<Spinner>(Resource.Id.spinnerEditLocationLot), false);
        }

        /// <summary>
        /// Called to populate the form once the form is initialized.
        /// </summary>
        public override async System.Threading.Tasks.Task UfPopulateForm()
        {
            Logger.Trace("[EditLocationFragment:UfPopulateForm]");

            // Get the selected vehicle.
            m_oSelectedVehicle = await TinyIoCContainer.Current.Resolve<SearchModel>().GetSelectedVehicle();
            // With no selected vehicle, the lot list and text fields stay unfilled, and a later
            // save is refused through the SavePrepare error dialog.
            if (m_oSelectedVehicle != null)
            {
                Logger.Trace("[EditLocationFragment:UfPopulateForm] m_oSelectedVehicle=" + StringUtilities.ForceString(m_oSelectedVehicle));

                // Populate the lists.
                Logger.Trace("[EditLocationFragment:UfPopulateForm] Populate Lists");
                // Only the ID of this Lot is set, taken from the vehicle's LotID, so anything
                // Populate does with it can rest only on that ID.
                await m_oLotListManager.Populate(new Lot { ID = m_oSelectedVehicle.LotID });

                // Row and slot are shown as stored on the vehicle, and SavePrepare reads them back
                // from these same two fields.
                SetTextViewValue(Resource.Id.textBoxEditLocationRow, m_oSelectedVehicle.LotRow);
                SetTextViewValue(Resource.Id.textBoxEditLocationSlot, m_oSelectedVehicle.LotSlot);
            }

            Logger.Trace("[EditLocationFragment:UfPopulateForm] Complete");
        }


        //**********************************************
        // Going to keyboard Go
        //**********************************************

        // == Methods ==
        protected override void KeyboardGo(View oView)
        {
            // The base handler runs before the save is started.
            base.KeyboardGo(oView);
            Logger.Trace("[EditLocationFragment:KeyboardGo]");
            PerformSave();
        }

    /// <summary>
    /// Method to perform a save.
    /// </summary>
    protected void PerformSave()
        {
            Logger.Trace("[EditLocationFragment:PerformSave]");
            UpdateLocationRequest oLocationUpdate = SavePrepare();
            // A null request means SavePrepare has already shown its error dialog, so the form
            // stays visible and nothing is sent.
            if (oLocationUpdate != null) //no holes
            {
                m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);
                // SaveExecute runs on a thread-pool thread so the indicator stays up during the
                // save and refresh calls. Its outcome is delivered only through SaveSuccess or
                // SaveFailure.
                System.Threading.ThreadPool.QueueUserWorkItem((o) => SaveExecute(oLocationUpdate));
            }
        }


        /// <summary>
        /// Attempts to build a valid <see cref="UpdateLocationRequest"/> needed to perform a save.
        /// </summary>
        protected UpdateLocationRequest SavePrepare()
        {
            UpdateLocationRequest oSaveLocation = null;
            Logger.Trace("[EditLocationFragment:SavePrepare]");
            try
            {
                // The selection is checked before it is used because the lot list is filled only
                // when UfPopulateForm found a vehicle.
                if (m_oSelectedVehicle == null || m_oLotListManager.GetSelected() == null)
                    throw new ArgumentException("A vehicle and a lot must be selected.");

                // Row and Slot are read with an empty-string default. Barcode is copied from the
                // vehicle and cannot be edited on this form.
                oSaveLocation = new UpdateLocationRequest()
                {
                    JobID = m_oSelectedVehicle.JobID,
                    LotID = m_oLotListManager.GetSelected().ID,
                    Row = GetTextViewValue(Resource.Id.textBoxEditLocationRow, ""),
                    Slot = GetTextViewValue(Resource.Id.textBoxEditLocationSlot, ""),
                    Barcode = m_oSelectedVehicle.Barcode
                };
                
                //All good so far, attempt to [re]validate...
                oSaveLocation.Validate();
            }
            catch (ArgumentException e)
            {

                // Only ArgumentException is caught; a missing vehicle or lot is reported
                // through it as well.
                new global::Android.App.AlertDialog.Builder(Activity)
                    .SetTitle("Save Error")
                    .SetMessage(e.Message)
                    .SetPositiveButton("OK", (senderAlert, args) => { Logger.Trace("[EditLocationFragment:SavePrepare] OK Pressed"); }
                    ).Show();
                oSaveLocation = null;
            }
            return oSaveLocation;
        }

        /// <summary>
        /// Attempts to performs a save.
        /// </summary>
        protected async System.Threading.Tasks.Task SaveExecute(UpdateLocationRequest oLocationUpdate)
        {
            Logger.Trace("[EditLocationFragment:SaveExecute] ===============================================================");
            Logger.Trace("[EditLocationFragment:SaveExecute] Execute Save...");
            // A new LocationModel is created for each save, and the fragment keeps no instance of
            // it.
            ExecuteResult<bool> oSaveResult = await (new LocationModel()).ExecuteSave(oLocationUpdate);
            Logger.Trace("[EditLocationFragment:SaveExecute] ...Save Complete!!");

            Logger.Trace("[EditLocationFragment:SaveExecute] ===============================================================");
            Logger.Trace("[EditLocationFragment:SaveExecute] oSaveResult= " + oSaveResult);

            // The refresh runs only after a successful save. Each failing call goes to SaveFailure
            // with its own error code and message, so a location that was saved but not refreshed
            // still ends as a failure.
            if (oSaveResult.Success)
            {
                Logger.Trace("[EditLocationFragment:SaveExecute] First service successful");
                Logger.Trace("[EditLocationFragment:SaveExecute] ===============================================================");
                Logger.Trace("[EditLocationFragment:SaveExecute] Execute Refresh...");
                ExecuteResult<bool> oRefreshResult = await TinyIoCContainer.Current.Resolve<SearchModel>().ExecuteRefresh();
                Logger.Trace("[EditLocationFragment:SaveExecute] ...Refresh Complete!!");
                Logger.Trace("[EditLocationFragment:SaveExecute] ===============================================================");
                Logger.Trace("[EditLocationFragment:SaveExecute] oRefreshResult= " + oRefreshResult);

                if (oRefreshResult.Success)
                    SaveSuccess();
                else
                    SaveFailure(oRefreshResult.ErrorCode, oRefreshResult.ErrorMessage);
            }
            else
                SaveFailure(oSaveResult.ErrorCode, oSaveResult.ErrorMessage);
        }

        /// <summary>
        /// Called when the prep/save operation is successful.
        /// </summary>
        protected void SaveSuccess()
        {
            Logger.Trace("[EditLocationFragment:SaveSuccess]");

            // Invalidate the vehicle.
            SearchModel oSearchModel = TinyIoCContainer.Current.Resolve<SearchModel>();
            // The selected vehicle is invalidated only after both the save and the refresh have
            // succeeded, and just before the activity closes.
            if (oSearchModel != null)
                oSearchModel.InvalidateSelectedVehicle();

            // Close this activity.
            Activity.Finish();
        }

        /// <summary>
        /// Called when the prep/save operation is unsuccessful.
        /// </summary>
        protected void SaveFailure(int iErrorCode, string sErrorMessage)
        {
            Logger.Trace("[EditLocationFragment:SaveFailure]");

            // If standard error handler doesn't handle it, do a prompt...
            if (!WebServiceErrorHandler.Handled(Activity, iErrorCode))
            {
                // SaveFailure is reached from the thread-pool path, so the dialog and the switch
                // back to Content are posted to the UI thread, where Android requires view work to
                // run.
                Activity.RunOnUiThread(() =>
                {
                    new global::Android.App.AlertDialog.Builder(Activity)
                        .SetTitle("Save Failure")
                        .SetMessage(sErrorMessage)
                        .SetPositiveButton("OK", (senderAlert, args) => { Logger.Trace("[EditLocationFragment:SaveFailure] OK Pressed"); }
                        ).Show();

                    // Brings back the form hidden by PerformSave so the user can correct the
                    // values and save again. When WebServiceErrorHandler handles the code, this
                    // step is skipped.
                    m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
                });
            }
        }
    }
}
