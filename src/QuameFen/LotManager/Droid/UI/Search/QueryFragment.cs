/*
 * Drives the search query form. It inflates the form and wires the barcode editor action, the
 * Search and Reset buttons and a camera barcode menu item. Searching runs through KeyboardGo: it
 * reads five text fields into a new SearchQuery, stores it on the SearchModel resolved from
 * TinyIoC, then calls the host's IQueryEvents.OnSearch. The host activity must implement
 * IQueryEvents, and OnAttach enforces this before any search can run.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Android.OS;
using Android.Runtime;
using Android.Views;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;

using QuameFen.Shared.Droid.UI.Common;
using QuameFen.Shared.Droid.Barcode;

using QuameFen.Shared.Core.Models.ACL;
using QuameFen.Shared.Core.Models.LotManager;

using TinyIoC;

namespace QuameFen.LotManager.Droid.UI.Search
{
    public class QueryFragment : BaseFragment
    {
        #region variables
        /// <summary>
        /// Host activity seen as IQueryEvents, set in OnAttach. KeyboardGo calls through it, so it
        /// must be set before a search starts.
        /// </summary>
        protected IQueryEvents m_oIQueryEventsCallback;
        #endregion

        #region BaseFragment overrides
        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[QueryFragment:UfPrepareForm]");
            return oInflater.Inflate(Resource.Layout.search_query_content, oContainer, false);
        }

        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[QueryFragment:UfInitializeForm]");

            // Handle the keyboard action for the Barcode text
            EditText  oEditTextBarcode = View.FindViewById<EditText>(Resource.Id.EditTextBarcode);
            // The layout must contain EditTextBarcode. Unlike the buttons below, this lookup is
            // not checked for null.
            oEditTextBarcode.EditorAction += HandleEditorAction;

            Button    oButtonSearch = View.FindViewById<Button>(Resource.Id.ButtonSearch);
            if (oButtonSearch != null)
            {
                // Clicks that EventLimiter.IsEventTooSoon flags for this button are dropped. Other
                // clicks take the same path as the keyboard Go action, calling KeyboardGo with no
                // view.
                oButtonSearch.Click += (object sender, System.EventArgs e) =>
                                            {
                                                if (!EventLimiter.IsEventTooSoon(oButtonSearch))
                                                {
                                                    Logger.Trace("[QueryFragment:UfInitializeForm:Click] Search Clicked!");
                                                    KeyboardGo(null);
                                                }
                                            };
            }

            Button    oButtonReset = View.FindViewById<Button>(Resource.Id.ButtonReset);
            if (oButtonReset != null)
            {
                oButtonReset.Click += (object sender, System.EventArgs e) =>
                                            {
                                                if (!EventLimiter.IsEventTooSoon(oButtonReset))
                                                {
                                                    Logger.Trace("[QueryFragment:UfInitializeForm:Click] Reset Clicked!");
                                                    // The fragment's root view is passed as a ViewGroup.
                                                    // The as-cast yields null if the root is not a
                                                    // ViewGroup.
                                                    ClearEditTextValues(this.View as Android.Views.ViewGroup);
                                                }
                                            };
            }
       }

        public override async System.Threading.Tasks.Task UfPopulateForm()
        {
            Logger.Trace("[QueryFragment:UfPopulateForm]");
        }

        protected override bool HasActionBarMenu()
        {
            return true;
        }

        protected override int GetActionBarMenu()
        {
            return Resource.Menu.search_query_menu;
        }
        
        /// <summary>
        /// Only the ScanBarcode item is claimed. Any other item returns false and is left for other
        /// handlers.
        /// </summary>
        protected override bool HandleActionBarMenu(IMenuItem oItem)
        {
            bool bHandled = false;

            Logger.Trace("[QueryFragment:HandleActionBarMenu]");

            if (oItem.ItemId == Resource.Id.ScanBarcode)
            {
                // Capture a barcode using the camera
                CameraBarcodeScanner  oCameraBarcodeScanner = new CameraBarcodeScanner();
                // The callback gets null when nothing was scanned. With a barcode, the form is
                // cleared first so earlier criteria do not mix into the search. Then the barcode
                // fills EditTextBarcode and Search is clicked in code. Scanning "A1" therefore
                // searches with VehicleBarcode "A1" and every other field empty.
                oCameraBarcodeScanner.ScanBarcodeAsync(Activity, (sBarcode) =>
                                                                            {
                                                                                if (sBarcode != null)
                                                                                {
                                                                                    Logger.Trace("[QueryFragment:HandleActionBarMenu] Barcode Scanned");

                                                                                    ClearEditTextValues(this.View as Android.Views.ViewGroup);

                                                                                    // The field is found through the Activity, the same
                                                                                    // lookup GetTextViewValue uses when it reads the
                                                                                    // value back.
                                                                                    EditText oEditText = Activity.FindViewById<EditText>(Resource.Id.EditTextBarcode);
                                                                                    if (oEditText != null)
                                                                                    {
                                                                                        oEditText.Text = sBarcode;
                                                                                    }
                                                                                    
                                                                                    // PerformClick runs the Search click handler,
                                                                                    // including its EventLimiter check. It assumes
                                                                                    // ButtonSearch exists in the fragment view.
                                                                                    View.FindViewById<Button>(Resource.Id.ButtonSearch).PerformClick();
                                                                                }
                                                                                else
                                                                                {
                                                                                    Logger.Trace("[QueryFragment:HandleActionBarMenu] Barcode NOT Scanned");
                                                                                }
                                                                            });
                // The scan is asynchronous, so the item counts as handled as soon as scanning
                // starts, before any barcode arrives.
                bHandled = true;
            }

            return bHandled;
        }
        #endregion

        #region Init / On / Keyboard Done
        public override void OnAttach(Activity oActivity)
        {
            // This is called when the Fragment's parent Activity is attached to the Fragment,
            // which makes this a logical place to ensure that the parent Activity is implementing the right interface(s).

            base.OnAttach(oActivity);

            // Runs after base.OnAttach, so the cast below happens only once the base attach has
            // finished.
            Logger.Trace("[QueryFragment:OnAttach]");

            // we need to verify that the Activity implements the specific Fragment callback functions
            try
            {
                // CAST the Activity to the Event Delegate
                m_oIQueryEventsCallback = (IQueryEvents)oActivity;
            }
            catch (System.InvalidCastException)
            {
                // Throw Error
                throw new System.InvalidCastException("[QueryFragment:OnAttach] " + oActivity.ToString() + " must implement IQueryEvents");
            }
        }

        /// <summary>
        /// Builds a fresh SearchQuery on every call, always with active and pending lots included.
        /// Empty or missing fields come back as "". For example, a license of "XYZ" alone gives
        /// VehicleLicense "XYZ" and the other four fields "".
        /// </summary>
        protected override void KeyboardGo(View oView)
        {
            base.KeyboardGo(oView);

            Logger.Trace("[QueryFragment:KeyboardGo]");

            // Fill in the search model ... and call execute on search
            SearchQuery oSearchQuery = new SearchQuery();
            oSearchQuery.ShowActive = true;
            oSearchQuery.ShowPending = true;
            oSearchQuery.VehicleBarcode = GetTextViewValue(Resource.Id.EditTextBarcode);
            oSearchQuery.VehicleDescription = GetTextViewValue(Resource.Id.EditTextDescription);
            oSearchQuery.VehicleLicense = GetTextViewValue(Resource.Id.EditTextLicense);
            oSearchQuery.VehicleVINLast4 = GetTextViewValue(Resource.Id.EditTextVINLast4);
            oSearchQuery.VehicleVIN = GetTextViewValue(Resource.Id.EditTextVIN);

            // OnSearch takes no arguments, so the query must be stored here before the callback.
            // Whatever runs the search has to find it through the container's SearchModel.
            TinyIoCContainer.Current.Resolve<SearchModel>().SearchQuery = oSearchQuery;

            m_oIQueryEventsCallback.OnSearch();
        }

        /// <summary>
        /// Returns the view's text, or "" when the view is not found or reading it throws. The
        /// exception is logged and not rethrown.
        /// </summary>
        protected string GetTextViewValue(int iResourceId)
        {
            string sReturn = "";

            try
            {
                // Read the value from the text view
                TextView oTextView = Activity.FindViewById<TextView>(iResourceId);
                if (oTextView != null)
                {
                    sReturn = oTextView.Text;
                }
            }
            catch (System.Exception e)
            {
                Logger.Trace("[QueryFragment:GetTextViewValue] EXCEPTION E=" + e.Message);
            }

            return sReturn;
        }
        #endregion
    }
}
