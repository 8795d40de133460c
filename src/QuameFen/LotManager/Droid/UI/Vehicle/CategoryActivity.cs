using System;
using System.Threading;
using System.Threading.Tasks;

using Android.App;
using Android.OS;


using Android.Content; // Intent, IDialogInterfaceOnClickListener


using AndroidX.Fragment.App;


using BririDex.Shared.Core.Diagnostics; // Logger


using BririDex.Shared.Droid.UI;
using QuameFen.Shared.Core;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.LotManager;
using QuameFen.Shared.Droid.UI.Common.Pictures;
using TinyIoC; // Resolve, IsRegistered
using BaseFragmentActivity = BririDex.Shared.Droid.UI.BaseFragmentActivity;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using TinyIoC;
// ConfigChanges

using Logger = BririDex.Shared.Core.Diagnostics.Logger;


using BririDex.Shared.Droid.UI; // BaseFragmentActivity
using QuameFen.Shared.Droid.Integration.Camera;
using QuameFen.LotManager.Droid.UI.Vehicle.Condition;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Threading;
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;
using QuameFen.LotManager.Droid.UI.Vehicle.Condition;
using QuameFen.LotManager.Droid.UI.Vehicle.Description;
using QuameFen.LotManager.Droid.UI.Vehicle.History;
using QuameFen.LotManager.Droid.UI.Vehicle.Hold;
using QuameFen.LotManager.Droid.UI.Vehicle.Location;
using QuameFen.LotManager.Droid.UI.Vehicle.Note;
using QuameFen.LotManager.Droid.UI.Vehicle.Pictures;
using AndroidX.Fragment.App;

namespace QuameFen.LotManager.Droid.UI.Vehicle
{
  /// <summary>
  /// Orientation and size changes are handled by the activity, so it is not recreated and the
  /// fragments it holds are kept on rotation.
  /// </summary>
  [Activity(Label = "@string/vehicle_category_activity_title",
      // ------------------ WINDOW SOFT INPUT MODES ------------------ //
      // Only one of the following visibility settings may
      //   be specified; behavior if more than one type of
      //   visibility is given is undefined:
      //                        UnspecifiedState
      //                        StateUnchanged
      //                        StateHidden
      //                        StateVisible
      //                        StateAlwaysHidden
      //                        StateAlwaysVisible
      //
      // Only one of the following resizing modes can be given,
      //   the default is ModeUnspecified:
      //                        ModeUnspecified,
      //                        ModeResize,
      //                        ModePan
      // ------------------ WINDOW SOFT INPUT MODES ------------------ //  
      WindowSoftInputMode = SoftInput.AdjustPan,
      // ---------------------------- CONFIG CHANGES ---------------------------- //
      ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class CategoryActivity : BaseFragmentActivity
    {
        // --------------------------------------------------------------------- //
        // ---------------------- BEGIN: OVERRIDE BASE FRAGMENT ACTIVITY ------- //
        // --------------------------------------------------------------------- //
        //!!! NOTE    MOBILE DOES NOT PAUSE, STOP, OR DESTROY.  FLOW TOO COMPLEX FOR 'EASE OF USE'
        // --- SYNCHRONOUS INITIALIZATION --- //
        public override void UfInitializeScreen(Android.OS.Bundle oBundle)
        {
            Logger.Trace("[CategoryActivity:UfInitializeScreen]");

            // INIT STATIC GRAPHICS
            ActionBar.Title = Resources.GetString(Resource.String.vehicle_category_activity_title);

            // The layout decides the mode: with main_content_frame it shows the list and details
            // together, without it each category opens as its own activity.
            SetContentView(Resource.Layout.vehicle_category_activity);

            // FILL CURRENT FRAGMENT WITH FIRST FRAG ONLY "IF" FRAGMENT MANAGER NOT PUSHING FRAGS
            if (null != FindViewById(Resource.Id.main_content_frame))
            {
                Logger.Trace("[CategoryActivity:UfInitializeScreen] FOUND FRAGMENT CONTAINER");
                // A saved bundle means the fragment manager restores the fragment already in the
                // frame; adding one again would stack a second copy.
                if (null != oBundle)
                {
                    return;
                }

                AndroidX.Fragment.App.Fragment oFragment = new ConditionFragment();
                // The intent extras are passed on so the first fragment gets the same arguments
                // the activity was started with.
                oFragment.Arguments = Intent.Extras;

                AndroidX.Fragment.App.FragmentTransaction oTransaction = SupportFragmentManager.BeginTransaction();
                oTransaction.Add(Resource.Id.main_content_frame, oFragment);
                oTransaction.Commit();
            } // [ if ]
        }

        // --- NEW THREAD POPULATION INDICATING TYPE OF POPULATING CALLER DESIRES --- //
        public override async System.Threading.Tasks.Task UfPopulateScreen()
        {
            Logger.Trace("[CategoryActivity:UfPopulateScreen]");

            // The selected vehicle is looked up on a pool thread; the title can only be changed on
            // the UI thread, hence RunOnUiThread.
            ThreadPool.QueueUserWorkItem(async o =>
            {
                SearchModel oSearchModel = TinyIoCContainer.Current.Resolve<SearchModel>();
                if (null != oSearchModel)
                {
                    var oResult = await oSearchModel.GetSelectedVehicle();
                    if (null != oResult)
                    {
                        RunOnUiThread
                        (() =>
                        {
                            // With no selected vehicle the title stays as the plain category
                            // title.
                            ActionBar.Title = Resources.GetString(Resource.String.vehicle_category_activity_title) + " - " + oResult.GetFormattedDescription();
                        });
                    }
                } // [ if ]
            });
        } // [ PopulateData() ]

        // --- SYNCHRONOUS PAUSE --- //
        public override void UfPauseScreen()
        {
            Logger.Trace("[CategoryActivity:UfPauseScreen]");
        } // [ PauseData() ]

        // --- SYNCHRONOUS DE-INITIALIZATION --- //
        public override void UfCleanupScreen()
        {
            Logger.Trace("[CategoryActivity:UfCleanupScreen]");
        } // [ Cleanup ]
          // --------------------------------------------------------------------- //
          // ---------------------- END: OVERRIDE BASE FRAGMENT ACTIVITY --------- //
          // --------------------------------------------------------------------- //

        // --------------------------------------------------------------------- //
        // ------- BACK PRESSED / KEYBOARD DONE / EDITOR ENTER --- //
        // --------------------------------------------------------------------- //
        public override void OnBackPressed()
        {
            // Back always finishes this activity, even when fragments are in the back stack.
            Finish();
        } // [ OnBackPressed() ]

        // --------------------------------------------------------------------- //
        // ------- ON ACTIVITY RESULT --- //
        // --------------------------------------------------------------------- //
        protected override void OnActivityResult(int iRequestCode, Result oResultCode, Intent data)
        {
            bool bHandled = false;

            Logger.Trace("[CategoryActivity:OnActivityResult] iRequestCode=" + iRequestCode.ToString());
            Logger.Trace("[CategoryActivity:OnActivityResult] oResultCode=" + oResultCode.ToString() + "  (OK=" + ((int)Result.Ok).ToString() + ", Canceled=" + ((int)Result.Canceled).ToString() + ")");

            // The base call comes first so fragments and the base class see the result before the
            // camera does.
            base.OnActivityResult(iRequestCode, oResultCode, data);

            AndroidCamera oAndroidCamera = TinyIoCContainer.Current.Resolve<AndroidCamera>();
            if (null != oAndroidCamera)
            {
                // The result goes to the camera service registered in TinyIoC; bHandled is only
                // logged, and a result the camera does not claim is dropped.
                bHandled = oAndroidCamera.OnActivityResult(iRequestCode, oResultCode, data);
            }

            Logger.Trace("[CategoryActivity:OnActivityResult] bHandled=" + bHandled.ToString());
        } // [ OnActivityResult() ]
    



  } // [ CategoryActivity ]

} // [ QuameFen.LotManager.Droid.UI.Vehicle ]
