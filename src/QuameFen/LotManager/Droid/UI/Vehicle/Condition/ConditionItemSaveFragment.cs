/*
 * Edits one vehicle condition item and sends the change to the server. Populating the form
 * resolves a VehicleConditionModel from the TinyIoC container and fills the notes field and two
 * code-table spinners from it. Tapping Add copies the form values back into that same model,
 * switches the view coordinator to the activity group and queues ConditionItemSaveExecute on the
 * thread pool. That method calls ConditionModel.ExecuteEdit and routes the result to the success
 * or failure handler. Those handlers switch back to the UI thread to either finish the activity or
 * show an error and restore the form.
 */
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Newtonsoft.Json;

using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;
using BririDex.Shared.Droid.UI.Lists;
using BririDex.Shared.Core.UI.ViewCoordination;

using QuameFen.LotManager.Droid.UI.Common;
using QuameFen.Shared.Core.CodeTables;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.LotManager;
using QuameFen.Shared.Core.Models.LotManager.Vehicle.Condition;
using QuameFen.Shared.Core.Models.LotManager.Vehicle.Condition.Config;
using QuameFen.Shared.Core.Models.LotManager.Vehicle.Transaction;
using QuameFen.Shared.Droid.UI.Common;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using TinyIoC;

using Xamarin.Essentials;
using System;
using Android.App;
using Android.Content;

namespace QuameFen.LotManager.Droid.UI.Vehicle.Condition
{
    public class ConditionItemSaveFragment : BaseFragment
    {
        /// <summary>
        /// Both spinner managers are created together in UfPopulateForm, and this one doubles as
        /// the flag that the form has already been populated.
        /// </summary>
        protected  BririDex.Shared.Droid.UI.Lists.CodeTableSpinnerManager<string, string> m_oVehicleDamageLevelListManager = null;
        protected BririDex.Shared.Droid.UI.Lists.CodeTableSpinnerManager<string, string> m_oVehicleSectionListManager = null;

        /// <summary>
        /// This is shared by the populate, prepare and execute steps. It stays null until
        /// UfPopulateForm runs, so saving depends on populate having run first.
        /// </summary>
        private VehicleConditionModel oVehicleConditionModel = null;

        protected List<ConditionResult> m_oSearchResults = null;

        /// <summary>
        /// This toggles between the Content group (the form) and the Activity group (the busy view)
        /// during a save.
        /// </summary>
        protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new();

        public override Android.Views.View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Android.OS.Bundle oBundle)
        {            
            Logger.Trace("[ConditionItemSaveFragment:UfPrepareForm]");

            // attachToRoot is false because the fragment framework attaches the returned view to
            // the container itself.
            return oInflater.Inflate(Resource.Layout.Vehicle_Condition_Item_Save_Form, oContainer, false);
        }

        public override void UfInitializeForm(Android.Views.View view, Android.OS.Bundle savedInstanceState)
        {
            Logger.Trace("[ConditionItemSaveFragment:UfInitializeForm]");

            QuameFen.Shared.Droid.UI.Common.RangerActivityIndicatorBuilder builder = new QuameFen.Shared.Droid.UI.Common.RangerActivityIndicatorBuilder(View);
            builder.SetTopLabel("Adding");
            builder.SetBottomLabel("Please Wait...");

            // Navigation needs the host activity as a BaseFragmentActivity, so the fragment must
            // be hosted by one.
            m_oViewCoordinator.PlatformNavigation = new BririDex.Shared.Droid.UI.ViewCoordination.AndroidNavigation() { Activity = (BririDex.Shared.Droid.UI.BaseFragmentActivity)Activity };
            // Both groups are registered before ShowGroup is called, so the coordinator knows
            // which views to hide when the Content group is shown.
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content, new AndroidView() { View = View.FindViewById(Resource.Id.vehicleconditionitemsavecontent) }, true));
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity, new AndroidView() { View = View.FindViewById(Resource.Id.vehicleconditionitemsaveactivity) }, false));
            m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);

            Button oButtonAdd = (Button)View.FindViewById<Button>(Resource.Id.vehicleconditionitemsaveadd);
            if (oButtonAdd != null)
            {

                oButtonAdd.Click += (a, c) =>
                {
                    // The limiter drops rapid repeat taps on this button, which keeps a double tap
                    // from queueing two saves.
                    if (!EventLimiter.IsEventTooSoon(oButtonAdd))
                    {
                        Logger.Trace("[Condition.ConditionItemSaveFragment:UfInitializeForm:Click] Add Clicked!");

                        PerformSaveCondition();
                    }
                };
            }
        }

        public override async Task UfPopulateForm()
        {
            Logger.Trace("[ConditionItemSaveFragment:UfPopulateForm]");

            // On a later call the manager is already set, so the model is not resolved again and
            // the spinners keep the user's current choices.
            if (m_oVehicleDamageLevelListManager == null)
            {

                                // The fields read here are the same object's fields that
                                // ConditionSavePrepare later overwrites.
                                oVehicleConditionModel = TinyIoCContainer.Current.Resolve<VehicleConditionModel>();

                Logger.Trace("[Condition.ConditionItemSaveFragment:UfPopulateForm:Click] ID: " + oVehicleConditionModel.ID);

                m_oVehicleDamageLevelListManager = new BririDex.Shared.Droid.UI.Lists.CodeTableSpinnerManager<string, string>(Activity, View.FindViewById<Spinner>(Resource.Id.VehicleConditionItemDamageLevel), new VehicleConditionItemDamageLevelCodeTable(), Resource.Layout.list_type_selection, Resource.Id.list_type_selection_text);
                m_oVehicleSectionListManager = new BririDex.Shared.Droid.UI.Lists.CodeTableSpinnerManager<string, string>(Activity, View.FindViewById<Spinner>(Resource.Id.vehicleconditionitemsection), new VehicleSectionCodeTable(false), Resource.Layout.list_type_selection, Resource.Id.list_type_selection_text);

                SetTextViewValue(Resource.Id.vehicleconditionitemsavenotes, oVehicleConditionModel.Notes, false);

                // Each spinner is given the model's stored code. The two populates run one after
                // the other, each awaited.
                await m_oVehicleDamageLevelListManager.Populate(new CodeTableElement<string, string>("", oVehicleConditionModel.DamageLevel));
                await m_oVehicleSectionListManager.Populate(new CodeTableElement<string, string>("", oVehicleConditionModel.Section));
            }

        }       

        /// <summary>
        /// ...basic transaction request all prepped: shape the request and start a thread to invoke it.
        /// </summary>
        protected void PerformSaveCondition()
        {
            Logger.Trace("[ConditionFragment:PerformSaveCondition]");

            // If prepare fails, the form stays visible and no save is queued.
            if (ConditionSavePrepare())
            {
                m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);

                // The save runs off the UI thread, and the task it returns is not awaited here.
                // Any result reaches the UI only through the success and failure handlers, which
                // use RunOnUiThread.
                ThreadPool.QueueUserWorkItem(o => { ConditionItemSaveExecute(); });
            }
        }

        /// <summary>
        /// ...prepare to save the unit's condition.
        /// </summary>
        protected bool ConditionSavePrepare()
        {
            bool bSuccess = false;

            Logger.Trace("[ConditionItemSaveFragment:ConditionSavePrepare]");

            try
            {
                
                // An empty field is read as an empty string.
                oVehicleConditionModel.Notes = this.GetTextViewValue(Resource.Id.vehicleconditionitemsavenotes, "", false);

                // If GetSelected throws, any fields assigned before it (for example, Notes) stay
                // changed on the model.
                oVehicleConditionModel.DamageLevel = m_oVehicleDamageLevelListManager.GetSelected().Code;
                oVehicleConditionModel.Section = m_oVehicleSectionListManager.GetSelected().Code;

                bSuccess = true;
            }
            catch (ArgumentException oArgumentException)
            {
                // Only ArgumentException is caught. Its message is shown and bSuccess stays false,
                // so no save starts and the form stays editable.
                new AlertDialog.Builder(Activity)
                        .SetTitle("Condition Item Error")
                        .SetMessage(oArgumentException.Message)
                        .SetPositiveButton("OK", (senderAlert, args) =>
                        {
                            Logger.Trace("[ConditionItemSaveFragment:ConditionSavePrepare] OK Pressed");
                        })
                        .Show();
            }
            
            Logger.Trace("[ConditionItemSaveFragment:ConditionItemSavePrepare] bSuccess=" + bSuccess.ToString());

            return bSuccess;
        }

        /// <summary>
        /// This runs on a thread-pool thread. The model's ID is sent as a string, along with the
        /// section, damage level and notes just copied from the form.
        /// </summary>
        protected async Task<bool> ConditionItemSaveExecute()
        {
            Logger.Trace("[ConditionSaveFragment:ConditionItemSaveExecute]");

            ConditionModel oConditionModel = new();         

            Logger.Trace("[ConditionItemSaveFragment:ConditionSaveExecute] ===============================================================");
            Logger.Trace("[ConditionItemSave:ConditionSaveExecute] Execute Save Condition Item...");


            ExecuteResult oExecuteResult = await oConditionModel.ExecuteEdit(oVehicleConditionModel.ID.ToString(), oVehicleConditionModel.Section, oVehicleConditionModel.DamageLevel, oVehicleConditionModel.Notes);

            Logger.Trace("[ConditionItemSave:ConditionSaveExecute] ...ConditionSave Complete!!");
            Logger.Trace("[ConditionItemSave:ConditionSaveExecute] ===============================================================");
            Logger.Trace("[ConditionFragment:ConditionSaveExecute] ExecuteResult=" + (oExecuteResult != null ? oExecuteResult.ToString() : null));

            // Success is reported through the handlers rather than to the caller, because
            // PerformSaveCondition discards the returned task.
            if (oExecuteResult.Success)
            {
                ConditionItemSaveSuccess();
            }
            else
            {
                ConditionItemSaveFailure(oExecuteResult.ErrorCode, oExecuteResult.ErrorMessage);
            }

            return oExecuteResult.Success;
        }

        protected void ConditionItemSaveSuccess()
        {
            Logger.Trace("[ConditionItemSaveFragment:ConditionItemSaveSuccess]");

            // Finishing must happen on the UI thread. Closing the activity replaces restoring the
            // Content group, so the busy view shows until the screen closes.
            Activity.RunOnUiThread(() =>
            {
                Logger.Trace("[ConditionItemSaveFragment:ConditionItemSaveSuccess] Condition Item Saved");               

                Activity.Finish();
            });
        }

        protected void ConditionItemSaveFailure(int iErrorCode, string sErrorMessage)
        {
            Logger.Trace("[ConditionItemSaveFragment:ConditionItemSaveFailure]");

            // The shared error handler gets the error code first. If it reports the error as
            // handled, this method shows no dialog and does not switch the view groups.
            if (!WebServiceErrorHandler.Handled(Activity, iErrorCode))
            {
                Activity.RunOnUiThread(() =>
                {
                    new AlertDialog.Builder(Activity)
                            .SetTitle("ConditionItemSave Failure")
                            .SetMessage(sErrorMessage)
                            .SetPositiveButton("OK", (senderAlert, args) =>
                            {
                                Logger.Trace("[ConditionItemSaveFragment:ConditionItemSaveFailure] OK Pressed");
                            })
                            .Show();

                    // Showing the Content group again lets the user change the values and tap Add
                    // to retry.
                    m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
                });
            }
        }
    }
}
