/*
 * Collects a new pending vehicle from text fields and four spinner managers (lot, color,
 * make/model and license state) and sends it for adding. UfInitializeForm registers two view
 * groups with the view coordinator: Content, the form, and Activity, the progress panel. It also
 * wires the Add and Reset buttons. UfPopulateForm builds and fills the spinner managers, and
 * AddPrepare reads them, so it must have run before Add is pressed. An add first builds and
 * validates a PendingVehicle on the UI thread, then shows the progress group and sends the vehicle
 * through PendingModel on a thread-pool thread. Success finishes the activity; failure returns to
 * the form with a dialog unless the web-service error handler takes the error code.
 */
using System;
using System.Threading.Tasks;
using System.Threading; // ThreadPool.QueueUserWorkItem()

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using BririDex.Shared.Core.CodeTables; // CodeTable<K,V>
using BririDex.Shared.Core.Diagnostics; // Logger


using BririDex.Shared.Core.UI.ViewCoordination; // ViewCoordinator<>, etc.

using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination; // AndroidNavigation
using BririDex.Shared.Droid.UI.Lists; // CodeTableSpinnerManager<K,V>
using QuameFen.Shared.Core;

using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.LotManager;
using QuameFen.Shared.Droid.UI.Common;
using QuameFen.LotManager.Droid.UI.Common;

using TinyIoC; // Resolve, IsRegistered


using Android.Widget;
using Android.Views;
using QuameFen.Shared.Droid.Barcode;
using QuameFen.Shared.Core.CodeTables;

namespace QuameFen.LotManager.Droid.UI.Admit
{
	public class AddVehicleFragment : BaseFragment
	{
    #region --- LIST MANAGERS --- //
    /// <summary>
    /// Besides managing the lot spinner, this field acts as the "already built" flag in
    /// UfPopulateForm, because all four managers are created together only while it is null.
    /// </summary>
    protected LotListManager m_oLotListManager = null;
    protected CodeTableSpinnerManager<string, string> m_oVehicleColorListManager = null;
    /// <summary>
    /// Drives two linked spinners. AddPrepare takes Make from the master (make) selection and Model
    /// from the detail (model) selection.
    /// </summary>
    protected RangerVehicleMakeModelListManager m_oVehicleMakeModelListManager = null;
    protected CodeTableSpinnerManager<string, string> m_oStateListManager = null;
    #endregion --- LIST MANAGERS --- //




    /// <summary>
    /// Inflates with attachToRoot false, which is the standard fragment contract: the framework
    /// attaches the returned view to the container itself.
    /// </summary>
    public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
    {
      Logger.Trace("[Admit.AddVehicleFragment:UfPrepareForm]");

      return oInflater.Inflate(Resource.Layout.admit_addvehicle_fragment, oContainer, false);
    }

    public override void UfInitializeForm(View view, Bundle savedInstanceState)
    {
      Logger.Trace("[Admit.AddVehicleFragment:UfInitializeForm]");

      RangerActivityIndicatorBuilder oProgress = new RangerActivityIndicatorBuilder(View);
      oProgress.SetTopLabel("Adding").SetBottomLabel("Please Wait...");

      // The navigation object gets the host activity through an `as` cast, so it holds null if the
      // host is not a BaseFragmentActivity.
      m_oViewCoordinator.PlatformNavigation = new AndroidNavigation() { Activity = (Activity as BaseFragmentActivity) };

      // ShowGroup switches between the two groups registered here: Content at start and after a
      // failed add, Activity (progress) while an add is running.
      m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content, new AndroidView() { View = View.FindViewById(Resource.Id.admit_addvehicle_fragment_main), }, true));
      m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity, new AndroidView() { View = View.FindViewById(Resource.Id.admit_addvehicle_fragment_progress), }, false));

      m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);

      EditText oVehicleBarcode = View.FindViewById<EditText>(Resource.Id.admit_addvehicle_fragment_barcode);
      if (null != oVehicleBarcode)
      {
        // Editor actions from the barcode field, such as the keyboard's action key, go to the
        // base-class HandleEditorAction.
        oVehicleBarcode.EditorAction += HandleEditorAction;
      }

      Button oButtonAdd = View.FindViewById<Button>(Resource.Id.admit_addvehicle_main_button_add);
      if (null != oButtonAdd)
      {
        oButtonAdd.Click += delegate
        {
          // EventLimiter drops a second click on this button that arrives too soon after the last
          // one, so a double tap cannot queue two adds.
          if (!EventLimiter.IsEventTooSoon(oButtonAdd))  // DEBOUNCE
          {
            Logger.Trace("[Admit.AddVehicleFragment:UfInitializeForm:Click] Add Clicked!");

            PerformAdd();
          }
        };
      } // [ ButtonAdd ] 

      Button oButtonReset = View.FindViewById<Button>(Resource.Id.admit_addvehicle_main_button_reset);
      if (null != oButtonReset)
      {
        oButtonReset.Click += delegate
        {
          if (!EventLimiter.IsEventTooSoon(oButtonReset))  // DEBOUNCE
          {
            Logger.Trace("[Admit.AddVehicleFragment:UfInitializeForm:Click] Reset Clicked!");

            // Passes the fragment's root view when it is a ViewGroup, otherwise null, so the base
            // ClearEditTextValues decides what to do with no container.
            ClearEditTextValues((View is ViewGroup) ? (ViewGroup)View : null);
          }
        };
      } // [ ButtonReset ] 
    }

    public override async Task UfPopulateForm()
    {
      Logger.Trace("[Admit.AddVehicleFragment:UfPopulateForm]");

      // The managers are created and populated only once per fragment instance. Later calls skip
      // this block and keep the current selections.
      if (null == m_oLotListManager)
      {
        m_oLotListManager = new LotListManager(Activity, View.FindViewById<Spinner>(Resource.Id.admit_addvehicle_main_spinner_lot), true);

        m_oVehicleColorListManager = new BririDex.Shared.Droid.UI.Lists.CodeTableSpinnerManager<string, string>(Activity, View.FindViewById<Spinner>(Resource.Id.admit_addvehicle_main_spinner_color), new QuameFen.Shared.Core.CodeTables.VehicleColorCodeTable(true), Resource.Layout.common_spinneritem_singleline, Resource.Id.common_spinneritem_singleline_text);

        m_oVehicleMakeModelListManager = new RangerVehicleMakeModelListManager(Activity, View.FindViewById<Spinner>(Resource.Id.admit_addvehicle_main_spinner_make), View.FindViewById<Spinner>(Resource.Id.admit_addvehicle_main_spinner_model));

        m_oStateListManager = new BririDex.Shared.Droid.UI.Lists.CodeTableSpinnerManager<string, string>(Activity, View.FindViewById<Spinner>(Resource.Id.admit_addvehicle_main_spinner_state), new QuameFen.Shared.Core.CodeTables.StateCodeTable(true), Resource.Layout.common_spinneritem_singleline, Resource.Id.common_spinneritem_singleline_text);


        // INITIATING LIST(S) MUST WAIT, INIT LISTS FROM SERIALIZATION WILL BE EMPTY WITHOUT THIS WAIT
        await m_oLotListManager.Populate();
        // Each Populate is awaited before the next starts, so the lists load one after another in
        // this order and UfPopulateForm completes only when all four are filled.
        await m_oVehicleColorListManager.Populate();
        await m_oVehicleMakeModelListManager.Populate();
        await m_oStateListManager.Populate();
      }
    } // [ UfPopulateForm() ]

    #region --- ACTION BAR MENU --- //
    protected override bool HasActionBarMenu()
    {
      return true;
    } // [ HasActionBarMenu() ]

    protected override int GetActionBarMenu()
    {
      return Resource.Menu.admit_addvehicle_fragment_actionbarmenu;
    } // [ GetActionBarMenu ]

    protected override bool HandleActionBarMenu(IMenuItem oItem)
    {
      bool bHandled = false;

      Logger.Trace("[Admit.AddVehicleFragment:HandleActionBarMenu]");

      // Only the barcode menu item is handled. Any other item returns false so the caller can deal
      // with it.
      if (Resource.Id.admit_addvehicle_fragment_actionbarmenu_barcode == oItem.ItemId)
      {
        CameraBarcodeScanner oScanner = new CameraBarcodeScanner();
        // The scanner calls back with null when no barcode was read, and in that case the existing
        // field values are left untouched.
        oScanner.ScanBarcodeAsync(Activity, delegate (string sBarcode)
        {
          if (null != sBarcode)
          {
            Logger.Trace("[Admit.AddVehicleFragment:HandleActionBarMenu] Barcode Scanned");

            // JUST BLINDLY WIPE OUT EXISTING INFO BECAUSE A NEW BARCODE
            //     SHOULD NEVER ADD TO A BARCODES ALREADY IN THE VENUE...
            //     SIMPLIFIED INTERACTION AND SHOULDN'T BE FRUSTRATING...
            ClearEditTextValues((View is ViewGroup) ? (ViewGroup)View : null);

            // Finds the barcode field through the activity's view hierarchy rather than the
            // fragment's own View.
            EditText oVehicleBarcode = Activity.FindViewById<EditText>(Resource.Id.admit_addvehicle_fragment_barcode);
            if (null != oVehicleBarcode)
            {
              oVehicleBarcode.Text = sBarcode;
            }
          } // [ if ]
          else
          {
            Logger.Trace("[Admit.AddVehicleFragment:HandleActionBarMenu] Barcode NOT Scanned");
          }
        });

        // True is returned once the scan has been started, not when it finishes; the result
        // arrives later through the callback.
        bHandled = true;

      } // [ if ]

      return bHandled;
    } // [ HandleActionBarMenu ]
    #endregion --- ACTION BAR MENU --- //

    #region --- ADD HANDLERS --- //
    /// <summary>
    /// Runs AddPrepare on the calling (UI) thread because it reads views and may show a dialog.
    /// Only when it returns a vehicle does the progress group appear and the network work move to a
    /// thread-pool thread. A null result leaves the form showing.
    /// </summary>
    protected void PerformAdd()
    {
      PendingVehicle oVehicle = AddPrepare();
      if (null != oVehicle)
      {
        m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);

        ThreadPool.QueueUserWorkItem
        (o =>
        {
          AddExecute(oVehicle);
        });
      } // [ if ]
    } // [ PerformAdd() ]

    /// <summary>
    /// Returns a validated vehicle, or null after showing the error dialog. Only ArgumentException,
    /// whether from the lot check or from Validate, is turned into a dialog; any other exception
    /// propagates to PerformAdd.
    /// </summary>
    protected PendingVehicle AddPrepare()
    {
      PendingVehicle oVehicle = null;

      Logger.Trace("[Admit.AddVehicleFragment:AddPrepare] Done");

      try
      {
        if (m_oLotListManager.GetSelected() == null)
          throw new System.ArgumentException("A lot must be selected.");

        // LotID is the selected lot's ID as text when positive and an empty string otherwise; for
        // example, ID 42 gives "42" and ID 0 gives "". Each text field falls back to "" when its
        // EditText is not found.
        PendingVehicle oNewVehicle = new PendingVehicle
        {
          LotID = m_oLotListManager.GetSelected().ID > 0 ? m_oLotListManager.GetSelected().ID.ToString() : "",
          Barcode = GetEditTextValue(Resource.Id.admit_addvehicle_fragment_barcode, ""),
          Year = GetEditTextValue(Resource.Id.admit_addvehicle_fragment_year, ""),
          Color = m_oVehicleColorListManager.GetSelected().Code,
          Make = m_oVehicleMakeModelListManager.GetMasterSelected(),
          Model = m_oVehicleMakeModelListManager.GetDetailSelected(),
          VIN = GetEditTextValue(Resource.Id.admit_addvehicle_fragment_vin, ""),
          LicensePlate = GetEditTextValue(Resource.Id.admit_addvehicle_fragment_licenseplate, ""),
          LicensePlateState = m_oStateListManager.GetSelected().Code,
          Notes = GetEditTextValue(Resource.Id.admit_addvehicle_fragment_notes, ""),
        };
        // A vehicle is returned only if this call does not throw. A rule that must reach the user
        // has to fail with ArgumentException, the only type caught below.
        oNewVehicle.Validate();
        oVehicle = oNewVehicle;
      }
      catch (System.ArgumentException ex)
      {
        new AlertDialog.Builder(Activity)
        .SetTitle("Add Error")
          .SetMessage(ex.Message)
          .SetPositiveButton("OK",
          (EventHandler<DialogClickEventArgs>)((senderAlert, args) =>
          {
            Logger.Trace("[Admit.AddVehicleFragment:AddPrepare] OK Pressed");
          })).Show();
      }

      return oVehicle;
    } // [ AddPrepare() ]

    protected async Task AddExecute(PendingVehicle oVehicle)
    {
      Logger.Trace("[Admit.AddVehicleFragment:AddExecute] ===============================================================");
      Logger.Trace("[Admit.AddVehicleFragment:AddExecute] Execute Add...");
      // PendingModel is resolved from the current TinyIoC container on every add rather than
      // cached in the fragment.
      ExecuteResult<string> oResult = await TinyIoCContainer.Current.Resolve<PendingModel>().ExecuteAdd(oVehicle);
      Logger.Trace("[Admit.AddVehicleFragment:AddExecute] ...Add Complete!!");
      Logger.Trace("[Admit.AddVehicleFragment:AddExecute] ===============================================================");
      Logger.Trace("[Admit.AddVehicleFragment:AddExecute] oResult.Success=" + oResult.Success.ToString());

      if (oResult.Success)
      {
        Logger.Trace("[Admit.AddVehicleFragment:AddExecute]");
        AddSuccess();
      } // [ if oResult.Success ]
      else
      {
        AddFailure(oResult.ErrorCode, oResult.ErrorMessage);
      } // [ else !oResult.Success ]
    } // [ AddExecute() ]

    protected void AddSuccess()
    {
      Logger.Trace("[Admit.AddVehicleFragment:AddSuccess]");

      // Success closes the add screen entirely instead of resetting the form.
      Activity.Finish(); // RE-START FAST FOR SWIFT SWIPE OPERATION
    } // [ AddSuccess() ]

    protected void AddFailure(int iErrorCode, string sErrorMessage)
    {
      Logger.Trace("[Admit.AddVehicleFragment:AddFailure]");

      // When the error handler reports the code as handled, this method shows no dialog and does
      // not switch the view coordinator back to Content.
      if (false == WebServiceErrorHandler.Handled(Activity, iErrorCode))
      {
        // AddFailure runs after the await on the background thread started by PerformAdd, so the
        // dialog and the switch back to the form are marshalled onto the UI thread.
        Activity.RunOnUiThread(() =>
        {
          new AlertDialog.Builder(Activity)
            .SetTitle("Add Failure")
            .SetMessage(sErrorMessage)
            .SetPositiveButton("OK",
            (EventHandler<DialogClickEventArgs>)((senderAlert, args) =>
            {
              Logger.Trace("[Admit.AddVehicleFragment:AddFailure] OK Pressed");
            })).Show();

          m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
        });
      } // [ if NOT Handled ]
    } // [ AddFailure() ]
    #endregion --- ADD HANDLERS --- //

    #region --- UI METHODS --- //
    /// <summary>
    /// Returns the field's Text, or sDefault when no EditText with that id exists in the fragment's
    /// view.
    /// </summary>
    protected string GetEditTextValue(int iResourceID, string sDefault)
    {
      string sResult = sDefault;

      EditText oView = View.FindViewById<EditText>(iResourceID);
      if (null != oView)
      {
        sResult = oView.Text;
      }

      return sResult;
    }


    #endregion --- UI METHODS --- //

    #region --- OVERRIDES FOR BASE FRAGMENT --- //
    /// <summary>
    /// The base call runs first so the keyboard is hidden before AdmitActivity is started on top.
    /// This fragment's own activity is not finished here.
    /// </summary>
    protected override void KeyboardGo(View oView)
    {
      base.KeyboardGo(oView); // Hide Keyboard

      Logger.Trace("[Admit.AddVehicleFragment:KeyboardGo]");

      Intent oIntent = new Intent(Activity, typeof(AdmitActivity));
      StartActivity(oIntent);
    } // [ KeyboardGo() ]
    #endregion --- OVERRIDES FOR BASE FRAGMENT --- //


    #region --- STATE --- //
    /// <summary>
    /// Created by the field initializer, so the coordinator exists before UfInitializeForm
    /// registers its groups.
    /// </summary>
    protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();
    #endregion --- STATE --- //

  } // [ AddVehicleFragment ]

} // [ QuameFen.LotManager.Droid.UI.Admit ]
