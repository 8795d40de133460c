/*
 * Shows the vehicle chosen for discharge and lets the user discharge it with a comment, or cancel.
 * UfInitializeForm wires the two buttons and the view coordinator, which switches between the form
 * and a busy indicator. UfPopulateForm loads the selected vehicle from the DischargeModel resolved
 * through TinyIoC and fills in its summary text. A Discharge click goes through PerformDischarge
 * and DischargePrepare, then runs DischargeExecute on a thread-pool thread; that method calls the
 * model and branches to DischargeSuccess or DischargeFailure, which post their UI work back with
 * RunOnUiThread. m_oSelectedVehicle is shared by the click handler and this background path, and a
 * click does nothing while it is still null.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;
using QuameFen.LotManager.Droid.UI.Common;
using QuameFen.LotManager.Droid.UI.Signature;
using QuameFen.LotManager.Droid.UI.Vehicle;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.LotManager.Discharge;
using QuameFen.Shared.Core.Models.Types;
using QuameFen.Shared.Droid.UI.Common;
using TinyIoC;

namespace QuameFen.LotManager.Droid.UI.Discharge
{
    public class DischargeFragment : BaseFragment
    {
        #region Members
        /// <summary>
        /// Stores the coordinator of the ui views.
        /// </summary>
        protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();

        /// <summary>
        /// Stores the vehicle being discharged
        /// </summary>
        protected StorageJobSummary m_oSelectedVehicle;
        #endregion

        #region BaseFragment
        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[Discharge.DischargeFragment:UfPrepareForm]");

            var view = oInflater.Inflate(Resource.Layout.fragment_discharge_config, /*parent*/ oContainer, false);
            return view;
        }

        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[Discharge.DischargeFragment:UfInitializeForm]");

            // Labels the busy indicator that the Activity group shows while a discharge runs.
            new RangerActivityIndicatorBuilder(View)
                    .SetTopLabel("Discharging")
                    .SetBottomLabel("Please Wait...");

            // Always call Subscribe to Complete View Events
            m_oViewCoordinator.PlatformNavigation = new AndroidNavigation { Activity = (BaseFragmentActivity)Activity };
            // Two groups are registered, the form content and the activity indicator layout;
            // ShowGroup(Content) below makes the form the visible one before any click can arrive.
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content, new AndroidView { View = View.FindViewById(Resource.Id.portraitContentLayout) }, true));
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity, new AndroidView { View = View.FindViewById(Resource.Id.portraitActivityIndicatorLayout) }, false));
            m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);

            // Each button is looked up and wired only if the inflated layout contains it, so a
            // layout without it simply gets no handler.
            Button oButtonDischarge = View.FindViewById<Button>(Resource.Id.discharge_config_btn_discharge);
            if (oButtonDischarge != null)
            {
                oButtonDischarge.Click += ((object sender, System.EventArgs e) =>
                {
                    // Clicks that EventLimiter reports as too soon for this button are ignored,
                    // which guards PerformDischarge against repeated taps.
                    if (!EventLimiter.IsEventTooSoon(oButtonDischarge))
                    {
                        Logger.Trace("[Discharge.DischargeFragment:UfInitializeForm:Click] Discharge Clicked!");

                        // Until UfPopulateForm has loaded a vehicle, this is null and the click is
                        // dropped, since DischargeExecute reads its JobID.
                        if (m_oSelectedVehicle != null)
                        {
                            PerformDischarge();
                        }
                    }
                });
            }

            Button oButtonCancel = View.FindViewById<Button>(Resource.Id.discharge_config_btn_cancel);
            if (oButtonCancel != null)
            {
                oButtonCancel.Click += ((object sender, System.EventArgs e) =>
                {
                    if (!EventLimiter.IsEventTooSoon(oButtonCancel))
                    {
                        Logger.Trace("[Discharge.DischargeFragment:UfInitializeForm:Click] Cancel Clicked!");
                        // Cancel only finishes the hosting activity; nothing is sent to the model.
                        Activity.Finish();
                    }
                });
            }
        }

        public override async Task UfPopulateForm()
        {
            Logger.Trace("[Discharge.DischargeFragment:UfPopulateForm]");

            // Get the Selected Vehicle
            m_oSelectedVehicle = await TinyIoCContainer.Current.Resolve<DischargeModel>().GetSelectedVehicle();
            // With no selection in the model, the text views keep their layout defaults and the
            // Discharge button stays inert.
            if (m_oSelectedVehicle != null) {
                Logger.Trace("[Discharge.DischargeFragment:UfPopulateForm] m_oSelectedVehicle=" + m_oSelectedVehicle);

                // Populate the view
                SetTextViewValue(Resource.Id.configTextVehicleSummary, m_oSelectedVehicle.GetFormattedDescription());
                SetTextViewValue(Resource.Id.configTextVehicleDetails, m_oSelectedVehicle.GetFormattedDetail());
            }

            Logger.Trace("[Discharge.DischargeFragment:UfPopulateForm] Complete");
        }
        #endregion

        #region Action Bar Helpers
        /// <summary>
        /// Returns if the Fragment should show the action bar menu.
        /// </summary>
        /// <returns>If the Fragment should show the action bar menu</returns>
        protected override bool HasActionBarMenu()
        {
            return true;
        }

        /// <summary>
        /// Gets the action bar menu resource to show.
        /// </summary>
        /// <returns>The action bar menu resource to show</returns>
        protected override int GetActionBarMenu()
        {
            return Resource.Menu.discharge_config_menu;
        }

        /// <summary>
        /// Handles a menu option being clicked.
        /// </summary>
        /// <param name="oItem">The item that was clicked</param>
        /// <returns>If the item is handled</returns>
        protected override bool HandleActionBarMenu(IMenuItem oItem)
        {
            bool blHandled = false;
            
            Logger.Trace("[Discharge.DischargeFragment:HandleActionBarMenu]");

            // Edit opens CategoryActivity and Signature opens SignatureActivity, each started on
            // top of this screen; other item ids fall through untouched.
            switch (oItem.ItemId)
            {
                case Resource.Id.discharge_menu_list_edit:
                    Logger.Trace("[Discharge.DischargeFragment:HandleActionBarMenu] Edit");
                    {
                        Intent oIntent = new Intent(Activity, typeof(CategoryActivity));
                        StartActivity(oIntent);
                    }
                    break;

                case Resource.Id.discharge_menu_list_signature:
                    Logger.Trace("[Discharge.DischargeFragment:HandleActionBarMenu] Signature");
                    {
                        Intent oIntent = new Intent(Activity, typeof(SignatureActivity));
                        StartActivity(oIntent);
                    }
                    break;
            }

            return blHandled;
        }
        #endregion

        #region Discharge
        /// <summary>
        /// Performs the discharge processing.
        /// </summary>
        protected void PerformDischarge()
        {
            // First make sure we are prepared to do the discharge
            string sComment = GetTextViewValue(Resource.Id.discharge_config_txt_comment);
            // The comment is read here on the UI thread and captured in the closure, because the
            // worker thread queued below must not read Android views itself.
            if (DischargePrepare(sComment))
            {
                // Show the activity indicator
                m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);

                // Performing the actual discharge on a separate thread and pass our results
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(o => { DischargeExecute(m_oSelectedVehicle, sComment); }));
            }
        }

        /// <summary>
        /// Gate for PerformDischarge: a false result means no indicator is shown and no background
        /// work is queued.
        /// </summary>
        protected bool DischargePrepare(string sComment)
        {
            bool bCanDispatch = false;

            Logger.Trace("[Discharge.DischargeFragment:DischargePrepare]");

            try
            {
                bCanDispatch = true;
            }
            catch (System.ArgumentException ex)
            {
                new AlertDialog.Builder(Activity).SetTitle("Discharge Error").SetMessage(ex.Message).SetPositiveButton("OK", delegate (object senderAlert, DialogClickEventArgs args) { Logger.Trace("[Discharge.DischargeFragment:DischargePrepare] OK Pressed"); }).Show();
            }

            return bCanDispatch;
        }

        /// <summary>
        /// Runs on a thread-pool thread with the vehicle and comment captured at click time, so
        /// later edits to the form do not change what is sent; ExecuteDischarge receives only the
        /// JobID and the comment.
        /// </summary>
        protected async Task DischargeExecute(StorageJobSummary oVehicle, string sComment)
        {
            Logger.Trace("[Discharge.DischargeFragment:DischargeExecute] ===============================================================");
            Logger.Trace("[Discharge.DischargeFragment:DischargeExecute] Execute Discharge...");

            // The model is resolved again here rather than held in a field, so this uses whichever
            // DischargeModel the container returns at this moment.
            ExecuteResult oResult = await TinyIoCContainer.Current.Resolve<DischargeModel>().ExecuteDischarge(oVehicle.JobID, sComment);

            Logger.Trace("[Discharge.DischargeFragment:DischargeExecute] ...Discharge Complete!!");
            Logger.Trace("[Discharge.DischargeFragment:DischargeExecute] ===============================================================");
            Logger.Trace("[Discharge.DischargeFragment:DischargeExecute] oResult.Success= " + oResult.Success);

            // Check if we were successful
            if (oResult.Success)
            {
                Logger.Trace("[Discharge.DischargeFragment:DischargeExecute]");

                // The indicator stays showing on success, since DischargeSuccess navigates away
                // from this screen.
                DischargeSuccess();
            }
            else
            {
                DischargeFailure(oResult.ErrorCode, oResult.ErrorMessage);
            }
        }

        protected void DischargeSuccess()
        {
            Logger.Trace("[Discharge.DischargeFragment:DischargeSuccess]");

            // NavigateUp with Home is posted to the UI thread because this is reached from the
            // background DischargeExecute.
            Activity.RunOnUiThread(() =>
            {
                (Activity as BaseFragmentActivity).NavigateUp(BaseFragmentActivity.NavigateUpTypeEnum.Home);
            });
        }

        protected void DischargeFailure(int iErrorCode, string sErrorMessage)
        {
            Logger.Trace("[Discharge.DischargeFragment:DischargeFailure]");

            // WebServiceErrorHandler gets the first chance at the error code; only when it reports
            // the code as unhandled does this show the message and bring the form back.
            if (!WebServiceErrorHandler.Handled(Activity, iErrorCode))
            {
                Activity.RunOnUiThread(() =>
                {
                    new AlertDialog.Builder(Activity).SetTitle("Discharge Failure").SetMessage(sErrorMessage).SetPositiveButton("OK", delegate (object senderAlert, DialogClickEventArgs args) { Logger.Trace("[Discharge.DischargeFragment:DischargeFailure] OK Pressed"); }).Show();
                    // Returning to the Content group lets the user change the comment and retry,
                    // with m_oSelectedVehicle still set.
                    m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
                });
            }
        }
        #endregion
    }
}
