using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;
using BririDex.Shared.Droid.UI.Lists;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.ViewCoordination;
using QuameFen.Shared.Core.Models.LotManager;
using QuameFen.LotManager.Droid.Lists;
using QuameFen.Shared.Core.CodeTables;
using QuameFen.Shared.Core.Models.LotManager.Vehicle.Condition;
using QuameFen.Shared.Core.Models.Types;
using BririDex.Shared.Core.CodeTables;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Droid.UI.Common;
using QuameFen.LotManager.Droid.UI.Common;
using TinyIoC;
using QuameFen.Shared.Core.Network;
using QuameFen.Shared.Droid.UI.Common.Remarks;
using BririDex.Shared.Core.Utilities;

namespace QuameFen.LotManager.Droid.UI.Vehicle.Condition
{
    /// <summary>
    /// A simple [Fragment] subclass.
    /// </summary>
    public class EditSummaryFragment : BririDex.Shared.Droid.UI.BaseFragment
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
        /// The assessment list manager. 
        /// </summary>
        protected CodeTableSpinnerManager<string, bool> m_oAssessmentListManager = null;

        /// <summary>
        /// The drivable list manager. 
        /// </summary>
        protected CodeTableSpinnerManager<string, string> m_oDrivableListManager = null;

        /// <summary>
        /// The damage level list manager. 
        /// </summary>
        protected CodeTableSpinnerManager<string, long> m_oDamageLevelListManager = null;

       
        /// <summary>
        /// Called to prepare the form for display.  Returns the view to use to display the form.
        /// </summary>
        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[EditSummaryFragment:UfPrepareForm]");
            return oInflater.Inflate(Resource.Layout.vehicle_condition_summary_data_edit, oContainer, false);
        }

        /// <summary>
        /// Called to initialize the form after the activity is created, and view is returned from UfPrepareForm().
        /// </summary>
        /// <param name="view">The view returned by UfPrepareForm().</param>
        /// <param name="savedInstanceState">The saved instance state.</param>
        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[EditSummaryFragment:UfInitializeForm]");

            RangerActivityIndicatorBuilder oRangerActivityIndicatorBuilder = new RangerActivityIndicatorBuilder(View);
            oRangerActivityIndicatorBuilder.SetTopLabel("Updating").SetBottomLabel("Please Wait...");

            m_oViewCoordinator.PlatformNavigation = new AndroidNavigation { Activity = (BririDex.Shared.Droid.UI.BaseFragmentActivity)Activity };

            // Add the coordinated groups...
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>
                (
                    CoordinatedViewType.Content,
                    new AndroidView { View = View.FindViewById(Resource.Id.groupContainer_SummaryDataEditContainer) }
                    ,
                    true
                ));
            // Content is registered visible and Activity hidden, so ShowGroup switches between the
            // form and the busy indicator.
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>
                (
                    CoordinatedViewType.Activity,
                    new AndroidView { View = View.FindViewById(Resource.Id.ActivityIndicatorContainer) }
                ));

            m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);

            Button oButtonSave = View.FindViewById<Button>(Resource.Id.buttonSummaryDataEditSave);
            if (oButtonSave != null)
            {
                oButtonSave.Click += (a,c) =>
                    {
                        // The limiter drops repeated taps on the same button, which would
                        // otherwise queue more than one save.
                        if(!EventLimiter.IsEventTooSoon(oButtonSave))
                        {
                            Logger.Trace("[EditSummaryFragment:UfInitializeForm:Click] Save Clicked!");
                            KeyboardGo(null);
                        }
                    };
            }

            // All three spinner managers are created before UfPopulateForm, which calls Populate
            // on each of them.
            m_oAssessmentListManager = new BririDex.Shared.Droid.UI.Lists.CodeTableSpinnerManager<string, bool>(
                Activity,
                View.FindViewById<Android.Widget.Spinner>(Resource.Id.spinnerEditSummaryDataAssessment),
                new VehicleConditionSummaryAssessmentCodeTable(),
                Resource.Layout.common_spinneritem_singleline,
                Resource.Id.common_spinneritem_singleline_text
                );

            // Drivable is keyed by string here; the stored value is passed without the
            // upper-casing the read-only screen applies.
            m_oDrivableListManager = new BririDex.Shared.Droid.UI.Lists.CodeTableSpinnerManager<string, string>(
                Activity,
                View.FindViewById<Android.Widget.Spinner>(Resource.Id.spinnerEditSummaryDataDrivable),
                new VehicleConditionSummaryDrivableCodeTable(),
                Resource.Layout.common_spinneritem_singleline,
                Resource.Id.common_spinneritem_singleline_text
                );

            // Damage level is keyed by long, matching the value produced by MapOverallDamageLevel.
            m_oDamageLevelListManager = new BririDex.Shared.Droid.UI.Lists.CodeTableSpinnerManager<string, long>(
                Activity,
                View.FindViewById<Android.Widget.Spinner>(Resource.Id.spinnerEditSummaryDataDamageLevel),
                new VehicleOverallDamageLevelCodeTable(),
                Resource.Layout.common_spinneritem_singleline,
                Resource.Id.common_spinneritem_singleline_text
                );

        }

        /// <summary>
        /// Called to populate the form once the form is initialized.
        /// </summary>
        public override async System.Threading.Tasks.Task UfPopulateForm()
        {
            Logger.Trace("[EditSummaryFragment:UfPopulateForm]");

            // Get the selected vehicle.
            m_oSelectedVehicle = await TinyIoCContainer.Current.Resolve<SearchModel>().GetSelectedVehicle();
            // With no selected vehicle the spinners are never populated, and a later save
            // is refused with an error dialog.
            if (m_oSelectedVehicle != null)
            {
                Logger.Trace("[EditSummaryFragment:UfPopulateForm] m_oSelectedVehicle=" + StringUtilities.ForceString(m_oSelectedVehicle));

                // Populate the lists.
                Logger.Trace("[EditSummaryFragment:UfPopulateForm] Populate Lists");
                // Only the code part of the element is used to preselect the current value; the
                // display text is left empty.
                await m_oAssessmentListManager.Populate(
                    new CodeTableElement<string, bool>("", m_oSelectedVehicle.DetailedAssessmentCompleteFlag)
                    );

                await m_oDrivableListManager.Populate(
                    new CodeTableElement<string, string>("", m_oSelectedVehicle.DrivableType)
                );


                // The same mapping as the read-only summary is applied, so the preselected entry
                // matches the one displayed there.
                await m_oDamageLevelListManager.Populate(
                    new CodeTableElement<string, long>("", VehicleOverallDamageLevelCodeTable.MapOverallDamageLevel(m_oSelectedVehicle.OverallDamageLevel))
                );
            }

            Logger.Trace("[EditSummaryFragment:UfPopulateForm] Complete");
        }

        //**********************************************
        // Going to keyboard Go
        //**********************************************
        protected override void KeyboardGo(View oView)
         {
             base.KeyboardGo(oView);
             Logger.Trace("[EditSummaryFragment:KeyboardGo]");
             // Both the Save button and the keyboard Go action save through the same validation
             // path.
             PerformSave();
         }

        // == Methods ==
        /// <summary>
        /// Method to perform a save.
        /// </summary>
        protected void PerformSave()
        {
            Logger.Trace("[EditSummaryFragment:PerformSave]");

            SaveConditionSummaryRequest oSummary = SavePrepare();
            // A null request means validation failed and an error dialog is already showing.
            if (oSummary != null) //no holes
            {
                m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);

                // The save runs on a pool thread; the returned Task is discarded, so its
                // exceptions are not observed here.
                System.Threading.ThreadPool.QueueUserWorkItem((o) => SaveExecute(oSummary));
            }

        }

        /// <summary>
        /// Attempts to build a valid <see cref="SaveConditionSummaryRequest"/> needed to perform a save.
        /// </summary>
        protected SaveConditionSummaryRequest SavePrepare()
        {
            SaveConditionSummaryRequest oSaveConditionSummary = null;

            Logger.Trace("[EditSummaryFragment:SavePrepare]");

            try
            {
                // Each value is the code of the current spinner selection; a missing vehicle or
                // selection is reported through the ArgumentException handler.
                if (m_oSelectedVehicle == null || m_oAssessmentListManager.GetSelected() == null || m_oDrivableListManager.GetSelected() == null || m_oDamageLevelListManager.GetSelected() == null)
                    throw new ArgumentException("The vehicle details have not finished loading.");
                oSaveConditionSummary = new SaveConditionSummaryRequest
                {
                    JobID = m_oSelectedVehicle.JobID,
                    DetailedAssessmentComplete = m_oAssessmentListManager.GetSelected().Code, 
                    DrivableType = m_oDrivableListManager.GetSelected().Code, 
                    OverallDamageLevel = m_oDamageLevelListManager.GetSelected().Code,
                };

                //All good so far, attempt to [re]validate...
                oSaveConditionSummary.Validate();
            }
            catch (ArgumentException e)
            {

                // Only ArgumentException from building or validating the request is turned into a
                // dialog.
                new global::Android.App.AlertDialog.Builder(Activity)
                    .SetTitle("Save Error")
                    .SetMessage(e.Message)
                    .SetPositiveButton("OK", (senderAlert, args) => { Logger.Trace("[EditSummaryFragment:SavePrepare] OK Pressed"); }
                    ).Show();
                oSaveConditionSummary = null;
            }
            return oSaveConditionSummary;

        }


        /// <summary>
        /// Attempts to peform a save.
        /// </summary>
        protected async System.Threading.Tasks.Task SaveExecute(SaveConditionSummaryRequest oSummary)
        {
            Logger.Trace("[EditSummaryFragment:SaveExecute] ===============================================================");
            Logger.Trace("[EditSummaryFragment:SaveExecute] Execute Save...");
            ExecuteResult<bool> oSaveResult = await(new ConditionSummaryModel()).ExecuteSave(oSummary);
            Logger.Trace("[EditSummaryFragment:SaveExecute] ...Save Complete!!");

            Logger.Trace("[EditSummaryFragment:SaveExecute] ===============================================================");
            Logger.Trace("[EditSummaryFragment:SaveExecute] oSaveResult= " + oSaveResult);

            // The vehicle is refreshed only after the save succeeds, so a failed save leaves the
            // cached data untouched.
            if (oSaveResult.Success)
            {
                Logger.Trace("[EditSummaryFragment:SaveExecute] First service successful");

                Logger.Trace("[EditSummaryFragment:SaveExecute] ===============================================================");
                Logger.Trace("[EditSummaryFragment:SaveExecute] Execute Refresh...");
                ExecuteResult<bool> oRefreshResult = await TinyIoCContainer.Current.Resolve<SearchModel>().ExecuteRefresh();
                Logger.Trace("[EditSummaryFragment:SaveExecute] ...Refresh Complete!!");
                Logger.Trace("[EditSummaryFragment:SaveExecute] ===============================================================");
                Logger.Trace("[EditSummaryFragment:SaveExecute] oRefreshResult= " + oRefreshResult);

                // A refresh failure is reported as a save failure even though the summary itself
                // was accepted.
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
            Logger.Trace("[EditSummaryFragment:SaveSuccess]");


            // Invalidate the vehicle.
            SearchModel oSearchModel = TinyIoCContainer.Current.Resolve<SearchModel>();
            // Invalidating forces the summary screen to reload the vehicle and show the edited
            // values.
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
            Logger.Trace("[EditSummaryFragment:SaveFailure]");

            // If standard error handler doesn't handle it, do a prompt...
            if (!WebServiceErrorHandler.Handled(Activity, iErrorCode))
            {
                // Dialogs and view changes must run on the UI thread, while this is called from
                // the worker thread.
                Activity.RunOnUiThread(() =>
                {
                    new global::Android.App.AlertDialog.Builder(Activity)
                        .SetTitle("Save Failure")
                        .SetMessage(sErrorMessage)
                        .SetPositiveButton("OK", (senderAlert, args) => { Logger.Trace("[EditSummaryFragment:SaveFailure] OK Pressed"); }
                        ).Show();

                    // Restores the form so the user can change the selections and save again.
                    m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
                });
            }

        }
    }

    /// <summary>
    /// AdjustResize keeps the Save button reachable above the soft keyboard; listing config changes
    /// keeps rotation from recreating the activity.
    /// </summary>
    [Activity(Label = "@string/vehicle_condition_summary_edit_activity_title", WindowSoftInputMode = SoftInput.AdjustResize, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class EditSummaryActivity : BririDex.Shared.Droid.UI.BaseFragmentActivity
    {
        /// <summary>
        /// Called by the activity to initialize the screen.
        /// </summary>
        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[EditSummaryActivity:UfInitializeScreen]");

            // Set the title
            ActionBar.Title = Resources.GetString(Resource.String.vehicle_condition_summary_edit_activity_title);

            // The layout is expected to host EditSummaryFragment, which does all loading and
            // saving.
            SetContentView(Resource.Layout.vehicle_condition_summary_edit);
        }

        /// <summary>
        /// Called by the activity to populate the screen.
        /// </summary>
        public override async Task UfPopulateScreen()
        {
            // The hosted fragment loads the selected vehicle itself, so there is nothing to
            // populate here.
            Logger.Trace("[EditSummaryActivity:UfPopulateScreen]");


        }

        /// <summary>
        /// Called by the activity to pause screen processing (onPause).
        /// </summary>
        public override void UfPauseScreen()
        {
            Logger.Trace("[EditSummaryActivity:UfPauseScreen]");
            // Nothing to do for now...
        }

        /// <summary>
        /// Called by the activity to freeup screen resources.
        /// </summary>
        public override void UfCleanupScreen()
        {
            Logger.Trace("[EditSummaryActivity:UfCleanupScreen]");
            // Nothing to clean up for now...

        }
    }
}
