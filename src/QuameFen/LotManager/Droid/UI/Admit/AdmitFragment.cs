/*
 * Lets the user admit one selected pending vehicle into a lot. UfPopulateForm loads the selected
 * vehicle from the shared PendingModel and fills in its description, detail and barcode. On the
 * first pass it also builds the lot spinner and starts a tow status lookup, whose result enables
 * the dropped and cleared start time options. Pressing Admit builds and validates a PendingVehicle
 * on the UI thread, shows the activity indicator and sends it from a thread pool thread. On
 * success the app goes to the home screen; on failure an alert appears and the form comes back.
 * The Edit menu sets a flag so the next populate can take over a barcode changed during editing.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json.Serialization;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;
using QuameFen.LotManager.Droid.UI.Common;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.LotManager;
using QuameFen.Shared.Core.Models.LotManager.Common;
using QuameFen.Shared.Core.Models.Types;
using QuameFen.Shared.Droid.Barcode;
using QuameFen.Shared.Droid.UI.Common;
using System;
using System.Threading;
using System.Threading.Tasks;
using TinyIoC;

namespace QuameFen.LotManager.Droid.UI.Admit
{
    public class AdmitFragment : BaseFragment
    {
        /// <summary>
        /// Switches the form between its Content group and the Activity (busy indicator) group;
        /// background work shows Activity and its result handlers show Content again.
        /// </summary>
        protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();

        // Persistent data
        protected StorageJobSummary m_oSelectedVehicle;
        /// <summary>
        /// Set from a thread pool callback by TowStatusSuccess and read by AdmitPrepare; while it
        /// is null, the admit start time stays at "now" whatever radio button is checked.
        /// </summary>
        protected TowStatus m_oSelectedTowStatus;
        /// <summary>
        /// Cleared only after a populate that found a vehicle, so spinner setup, the initial
        /// barcode and the tow status lookup happen once per fragment instance.
        /// </summary>
        protected bool m_bFirstTimePopulating = true;
        /// <summary>
        /// Built on the first successful populate; AdmitPrepare reads the chosen lot from it.
        /// </summary>
        protected LotListManager m_oLotListManager;
        /// <summary>
        /// Set by the Edit menu item and reset at the end of every UfPopulateForm, so it covers
        /// exactly one round trip to the edit screen.
        /// </summary>
        protected bool m_bEditMode = false;

        /// <summary>
        /// The inflated view is not attached to the container (false) because the fragment
        /// framework attaches it itself.
        /// </summary>
        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[Admit.AdmitFragment:UfPrepareForm]");
            return oInflater.Inflate(Resource.Layout.Admit_Admit_Fragment, oContainer, false);
        }

        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[Admit.AdmitFragment:UfInitializeForm]");

            // IMPORTANT: We are using custom indicator window
            RangerActivityIndicatorBuilder oBuilder = new RangerActivityIndicatorBuilder(View).SetTopLabel("Admitting").SetBottomLabel("Please Wait...");

            //Define attached handles of our display and navigation environment
            m_oViewCoordinator.PlatformNavigation = new AndroidNavigation() { Activity = (BaseFragmentActivity)Activity };
            // Both view groups are registered before ShowGroup is called, so the form starts on
            // its content rather than on the indicator window.
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content, new AndroidView() { View = View.FindViewById(Resource.Id.Admit_Admit_Fragment_Content) }, true));
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity, new AndroidView() { View = View.FindViewById(Resource.Id.Main_Activity_Indicator_Window) }, false));
            m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);

            // Sets up listeners for widgets
            var oButtonAdmit = View.FindViewById<Button>(Resource.Id.Admit_Admit_Fragment_Button_Admit);
            // Each button is wired only if the layout contains it, so a layout without one does
            // not throw.
            if (oButtonAdmit != null)
            {
                oButtonAdmit.Click += (a, c) =>
                {
                    // Taps that EventLimiter reports as too soon after the previous one on this
                    // button are dropped, so a quick double tap does not start two admits.
                    if (EventLimiter.IsEventTooSoon(oButtonAdmit))
                        return;

                    Logger.Trace("[Admit.AdmitFragment:UfInitializeForm:Click] Admit Clicked!");
                    // AdmitPrepare reads many fields of the selected vehicle, so Admit does
                    // nothing until a vehicle has been loaded.
                    if (m_oSelectedVehicle != null)
                    {
                        PerformAdmit();
                    }
                };
            }

            var oButtonCancel = View.FindViewById<Button>(Resource.Id.Admit_Admit_Fragment_Button_Cancel);
            if (oButtonCancel != null)
            {
                oButtonCancel.Click += (a, c) =>
                {
                    if (EventLimiter.IsEventTooSoon(oButtonCancel))
                        return;

                    Logger.Trace("[Admit.AdmitFragment:UfInitializeForm:Click] Reset Clicked!");
                    // Leaves without admitting; the trace still calls it Reset.
                    Activity.Finish();
                };
            }
        }

        /// <summary>
        /// Called by the base fragment to fill the form, including again after returning from the
        /// edit screen; state carried between calls is held in the first-time and edit-mode flags.
        /// </summary>
        public override async Task UfPopulateForm()
        {
            Logger.Trace("[Admit.AdmitFragment:UfPopulateForm]");

            // The barcode from before the refetch is kept only in edit mode, to be compared with
            // the one that comes back.
            string sPreviousBarcode = null;
            if (m_bEditMode && m_oSelectedVehicle != null)
            {
                sPreviousBarcode = m_oSelectedVehicle.Barcode;
            }

            // This can be null when nothing was selected. The edit flag below is still reset in
            // that case.
            m_oSelectedVehicle = await TinyIoCContainer.Current.Resolve<PendingModel>().GetSelectedVehicle();
            if (m_oSelectedVehicle != null)
            {
                Logger.Trace("[Admit.AdmitFragment:UfPopulateForm] m_oSelectedVehicle=" + m_oSelectedVehicle);
                Logger.Trace("[Admit.AdmitFragment:UfPopulateForm] m_bFirstTimePopulating=" + m_bFirstTimePopulating);

                if (m_bFirstTimePopulating)
                {
                    // The spinner is populated on a thread pool thread, given the vehicle's own
                    // lot built from its LotID and LotName.
                    m_oLotListManager = new LotListManager(Activity, View.FindViewById<Spinner>(Resource.Id.Admit_Admit_Fragment_Spinner_LotList), false);
                    ThreadPool.QueueUserWorkItem(async o => { Logger.Trace("[Admit.AdmitFragment:UfPopulateForm] Populate Lists"); await m_oLotListManager.Populate(new Lot() { ID = m_oSelectedVehicle.LotID, Description = m_oSelectedVehicle.LotName }); });
                }

                // The following is NOT sensitive/private information, set each time pending list selected
                SetTextViewValue(Resource.Id.Admit_Admit_Fragment_TextView_VehicleDescription, m_oSelectedVehicle.GetFormattedDescription(), false);
                SetTextViewValue(Resource.Id.Admit_Admit_Fragment_TextView_VehicleDetail, m_oSelectedVehicle.GetFormattedDetail(), false);

                // Initialize the following on first time through this function. Don't want to inadvertently overwrite.
                if (m_bFirstTimePopulating)
                {
                    SetTextViewValue(Resource.Id.Admit_Admit_Fragment_EditText_Barcode, m_oSelectedVehicle.Barcode, false);
                    PerformTowStatus();
                }
                else if (m_bEditMode && sPreviousBarcode != null && m_oSelectedVehicle.Barcode != null && sPreviousBarcode.Equals(m_oSelectedVehicle.Barcode) == false) // These std. fields may have changed during edit, thus overwrite them
                {
                    Logger.Trace("[Admit.AdmitFragment:UfPopulateForm] Barcode EDITED. Overwrite it.");
                    SetTextViewValue(Resource.Id.Admit_Admit_Fragment_EditText_Barcode, m_oSelectedVehicle.Barcode, false);
                }
            }

            // If no vehicle came back, the flag stays set, and the next populate retries the
            // first-time setup.
            if (m_oSelectedVehicle != null)
            {
                m_bFirstTimePopulating = false;
            }
            m_bEditMode = false;
            Logger.Trace("[Admit.AdmitFragment:UfPopulateForm] Complete");
        }

        protected override bool HasActionBarMenu()
        {
            return true;
        }

        protected override int GetActionBarMenu()
        {
            return Resource.Menu.Admit_Admit_Fragment;
        }

        /// <summary>
        /// The return value says whether the item was consumed; only the scan case sets it to true.
        /// </summary>
        protected override bool HandleActionBarMenu(IMenuItem oItem)
        {
            bool bHandled = false;
            Logger.Trace("[Admit.AdmitFragment:HandleActionBarMenu]");

            switch (oItem.ItemId)
            {
                case Resource.Id.Admit_Admit_Fragment_Barcode:

                    // The scan result arrives in a callback: a null barcode means nothing was read
                    // and the field is left as it was; otherwise the scanned value replaces the
                    // field text.
                    var oScanner = new CameraBarcodeScanner();
                    oScanner.ScanBarcodeAsync(Activity, (sBarcode) =>
                    {
                        if (sBarcode != null)
                        {
                            Logger.Trace("[Admit.AdmitFragment:HandleActionBarMenu] Barcode Scanned");
                            SetTextViewValue(Resource.Id.Admit_Admit_Fragment_EditText_Barcode, sBarcode, false);
                        }
                        else
                        {
                            Logger.Trace("[Admit.AdmitFragment:HandleActionBarMenu] Barcode NOT Scanned");
                        }
                    });

                    bHandled = true;
                    break;

                case Resource.Id.Admit_Admit_Fragment_Edit:
                    Logger.Trace("[Admit.AdmitFragment:HandleActionBarMenu] Edit");
                    // The flag is set before the edit screen opens, so the populate that follows
                    // can compare barcodes and take over an edited one.
                    m_bEditMode = true;
                    Intent oEditIntent = new Intent(base.Activity, typeof(QuameFen.LotManager.Droid.UI.Vehicle.CategoryActivity));
                    StartActivity(oEditIntent);
                    break;
            }

            return bHandled;
        }

        /// <summary>
        /// The keyboard Go action opens the same category screen as Edit but leaves the edit flag
        /// unset, so on return an edited barcode does not replace the field text.
        /// </summary>
        protected override void KeyboardGo(View oView)
        {
            base.KeyboardGo(oView);
            Logger.Trace("[Admit.AdmitFragment:KeyboardGo]");

            Intent oEditIntent = new Intent(base.Activity, typeof(QuameFen.LotManager.Droid.UI.Vehicle.CategoryActivity));
            StartActivity(oEditIntent);
        }

        /// <summary>
        /// Validation and any error dialog stay on the UI thread; the indicator is shown and the
        /// network call queued only when AdmitPrepare returned a vehicle.
        /// </summary>
        protected void PerformAdmit()
        {
            PendingVehicle oVehicle = AdmitPrepare();
            if (oVehicle != null)
            {
                m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);
                // The call runs on a thread pool thread; its success and failure handlers switch
                // back to the UI thread on their own.
                ThreadPool.QueueUserWorkItem(o => { AdmitExecute(oVehicle); });
            }
        }

        #region Admit Support

        /// <summary>
        /// Returns a validated PendingVehicle, or null after showing an alert if any
        /// ArgumentException was thrown while building it; other exceptions are not caught here.
        /// </summary>
        protected PendingVehicle AdmitPrepare()
        {
            PendingVehicle oPendingVehicle = null;

            Logger.Trace("[Admit.AdmitFragment:AdmitPrepare] m_oSelectedVehicle=" + StringUtilities.ForceString(m_oSelectedVehicle));

            try
            {
                // The lot check comes first, so a missing lot gives its own message before any
                // vehicle fields are read.
                if (m_oLotListManager.GetSelected() == null)
                    throw new ArgumentException("A lot must be selected.");

                PendingVehicle oVehicle = new PendingVehicle();
                oVehicle.JobID = m_oSelectedVehicle.JobID.ToString();
                oVehicle.LotID = m_oLotListManager.GetSelected().ID.ToString();
                // The barcode comes from the edit text, which may hold a typed or scanned value
                // instead of the vehicle's stored one; an empty field gives "".
                oVehicle.Barcode = GetTextViewValue(Resource.Id.Admit_Admit_Fragment_EditText_Barcode, "", false);
                oVehicle.Year = m_oSelectedVehicle.VehicleYearFormatted;
                oVehicle.Color = m_oSelectedVehicle.VehicleColor;
                oVehicle.Make = m_oSelectedVehicle.VehicleMake;
                oVehicle.Model = m_oSelectedVehicle.VehicleModel;
                oVehicle.VIN = m_oSelectedVehicle.VehicleVIN;
                oVehicle.LicensePlate = m_oSelectedVehicle.VehicleLicense;
                oVehicle.LicensePlateState = m_oSelectedVehicle.VehicleLicenseState;

                Logger.Trace("[Admit.AdmitFragment:AdmitPrepare] Time");
                // The start time is replaced only when the tow status is loaded and the dropped or
                // cleared button is checked; any other checked id, or none, keeps the current time
                // and NOW.
                oVehicle.AdmitStartTimestamp = DateTime.Now; // Default to "Now" when performing Admit.
                oVehicle.AdmitStartTimeType = PendingVehicle.StartTimeType.NOW;
                if (m_oSelectedTowStatus != null)
                {
                    var oRadioGroup = View.FindViewById<RadioGroup>(Resource.Id.Admit_Admit_Fragment_RadioGroup_StartTime);
                    if (oRadioGroup != null)
                    {
                        switch (oRadioGroup.CheckedRadioButtonId)
                        {
                            case Resource.Id.Admit_Admit_Fragment_RadioButton_StartTime_Dropped:
                                oVehicle.AdmitStartTimestamp = m_oSelectedTowStatus.DroppedTime;
                                oVehicle.AdmitStartTimeType = PendingVehicle.StartTimeType.DROP;
                                Logger.Trace("[Admit.AdmitFragment:AdmitPrepare] Use Dropped Time");
                                break;
                            case Resource.Id.Admit_Admit_Fragment_RadioButton_StartTime_Cleared:
                                oVehicle.AdmitStartTimestamp = m_oSelectedTowStatus.ClearedTime;
                                oVehicle.AdmitStartTimeType = PendingVehicle.StartTimeType.CLR;
                                Logger.Trace("[Admit.AdmitFragment:AdmitPrepare] Use Cleared Time");
                                break;
                        }
                    }
                }

                // Any ArgumentException thrown in this block, including from Validate, goes to the
                // alert below and leaves oPendingVehicle null.
                oVehicle.Validate();
                oPendingVehicle = oVehicle;
            }
            catch (ArgumentException exc)
            {
                new AlertDialog.Builder(Activity)
                    .SetTitle("Admit Error")
                    .SetMessage(exc.Message)
                    .SetPositiveButton("OK", (senderAlert, args) => { Logger.Trace("[Admit.AdmitFragment:AddPrepare] OK Pressed"); })
                    .Show();
            }

            return oPendingVehicle;
        }

        /// <summary>
        /// Runs on a thread pool thread; each result branch below moves to the UI thread itself
        /// before touching views.
        /// </summary>
        protected async Task AdmitExecute(PendingVehicle oVehicle)
        {
            Logger.Trace("[Admit.AdmitFragment:AdmitExecute] ===============================================================");
            Logger.Trace("[Admit.AdmitFragment:AdmitExecute] Execute Admit...");
            ExecuteResult<string> oResult = await TinyIoCContainer.Current.Resolve<PendingModel>().ExecuteAdmit(oVehicle);
            Logger.Trace("[Admit.AdmitFragment:AdmitExecute] ...Admit Complete!!");
            Logger.Trace("[Admit.AdmitFragment:AdmitExecute] ===============================================================");
            Logger.Trace("[Admit.AdmitFragment:AdmitExecute] oResult.Success= " + oResult.Success);

            if (oResult.Success)
            {
                Logger.Trace("[Admit.AdmitFragment:AdmitExecute]");
                AdmitSuccess();
            }
            else
            {
                AdmitFailure(oResult.ErrorCode, oResult.ErrorMessage);
            }
        }

        /// <summary>
        /// Goes up to the home screen on the UI thread; the indicator is not switched back because
        /// the screen is being left.
        /// </summary>
        protected void AdmitSuccess()
        {
            Logger.Trace("[Admit.AdmitFragment:AddSuccess]");
            Activity.RunOnUiThread(() =>
            {
                ((BaseFragmentActivity)Activity).NavigateUp(BaseFragmentActivity.NavigateUpTypeEnum.Home); // Top - Complete!
            });
        }

        /// <summary>
        /// WebServiceErrorHandler gets the first chance to act on the error code; only when it
        /// declines does the alert appear and the form content come back.
        /// </summary>
        protected void AdmitFailure(int iErrorCode, string sErrorMessage)
        {
            Logger.Trace("[Admit.AdmitFragment:AddFailure]");
            if (WebServiceErrorHandler.Handled(Activity, iErrorCode) == false)
            {
                Activity.RunOnUiThread(() =>
                {
                    new AlertDialog.Builder(Activity)
                        .SetTitle("Add Failure")
                        .SetMessage(sErrorMessage)
                        .SetPositiveButton("OK", (senderAlert, args) => { Logger.Trace("[Admit.AdmitFragment:AddFailure] OK Pressed"); })
                        .Show();
                    m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
                });
            }
        }

        /// <summary>
        /// A missing vehicle gives job id 0, which is passed to the lookup as it is.
        /// </summary>
        protected void PerformTowStatus()
        {
            long lJobId = 0;
            if (m_oSelectedVehicle != null)
            {
                lJobId = m_oSelectedVehicle.JobID;
            }

            if (TowStatusPrepare(lJobId))
            {
                m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);
                // The lookup runs on a thread pool thread while the indicator covers the form.
                ThreadPool.QueueUserWorkItem(o => { TowStatusExecute(lJobId); });
            }
        }

        protected bool TowStatusPrepare(long lJobId)
        {
            bool bUIValid = false;

            Logger.Trace("[Admit.AdmitFragment:TowStatusPrepare]");

            try
            {
                bUIValid = true;
            }
            catch (ArgumentException exc)
            {
                new AlertDialog.Builder(Activity)
                    .SetTitle("Tow Status Error")
                    .SetMessage(exc.Message)
                    .SetPositiveButton("OK", (senderAlert, args) => { Logger.Trace("[Admit.AdmitFragment:TowStatusPrepare] OK Pressed"); })
                    .Show();
            }

            return bUIValid;
        }

        /// <summary>
        /// Same flow as AdmitExecute: runs off the UI thread and sends the result to a success or
        /// failure handler.
        /// </summary>
        protected async Task TowStatusExecute(long lJobId)
        {
            Logger.Trace("[Admit.AdmitFragment:TowStatusExecute] ===============================================================");
            Logger.Trace("[Admit.AdmitFragment:TowStatusExecute] Execute Tow Status...");
            ExecuteResult<TowStatus> oResult = await TinyIoCContainer.Current.Resolve<PendingModel>().ExecuteTowStatus(lJobId);
            Logger.Trace("[Admit.AdmitFragment:TowStatusExecute] ...Tow Status Complete!!");
            Logger.Trace("[Admit.AdmitFragment:TowStatusExecute] ===============================================================");
            Logger.Trace("[Admit.AdmitFragment:TowStatusExecute] oResult.Success= " + oResult.Success);

            if (oResult.Success)
            {
                Logger.Trace("[Admit.AdmitFragment:TowStatusExecute]");
                TowStatusSuccess(oResult.Result);
            }
            else
            {
                TowStatusFailure(oResult.ErrorCode, oResult.ErrorMessage);
            }
        }

        /// <summary>
        /// The tow status is stored before switching to the UI thread, so it is already set when
        /// the radio buttons become enabled and the user can choose one.
        /// </summary>
        protected void TowStatusSuccess(TowStatus oTowStatus)
        {
            Logger.Trace("[Admit.AdmitFragment:TowStatusSuccess]");

            m_oSelectedTowStatus = oTowStatus;
            Activity.RunOnUiThread(() =>
            {
                // If we found a valid TowStatus and it contains at least a Dropped or Cleared time,
                // enable the RadioButton to allow that radio group to be selected by the user.
                if (oTowStatus != null)
                {
                    Logger.Trace("[Admit.AdmitFragment:TowStatusSuccess] m_oSelectedTowStatus=" + m_oSelectedTowStatus);
                    var oDroppedRadioButton = View.FindViewById<RadioButton>(Resource.Id.Admit_Admit_Fragment_RadioButton_StartTime_Dropped);
                    // DateTime.MinValue means there is no dropped time, so that option stays in
                    // whatever enabled state the layout gives it.
                    if (oDroppedRadioButton != null && m_oSelectedTowStatus.DroppedTime != DateTime.MinValue)
                    {
                        oDroppedRadioButton.Enabled = true;
                    }
                    var oClearedRadioButton = View.FindViewById<RadioButton>(Resource.Id.Admit_Admit_Fragment_RadioButton_StartTime_Cleared);
                    if (oClearedRadioButton != null && m_oSelectedTowStatus.ClearedTime != DateTime.MinValue)
                    {
                        oClearedRadioButton.Enabled = true;
                    }
                }
                // Content comes back even when the result is null; the start time then stays at
                // "now".
                m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
            });
        }

        /// <summary>
        /// On failure m_oSelectedTowStatus keeps its earlier value, so an admit on first load uses
        /// the current time.
        /// </summary>
        protected void TowStatusFailure(int iErrorCode, string sErrorMessage)
        {
            Logger.Trace("[Admit.AdmitFragment:TowStatusFailure]");

            if (WebServiceErrorHandler.Handled(Activity, iErrorCode) == false)
            {
                Activity.RunOnUiThread(() =>
                {
                    new AlertDialog.Builder(Activity)
                        .SetTitle("Tow Status Failure")
                        .SetMessage(sErrorMessage)
                        .SetPositiveButton("OK", (senderAlert, args) => { Logger.Trace("[Admit.AdmitFragment:TowStatusFailure] OK Pressed"); })
                        .Show();
                    m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
                });
            }
        }
        #endregion Admit Support
    }
}
