/*
 * Shows the pending storage jobs and lets the user pick one to admit. Each UfPopulateForm and the
 * Search menu item run the same search: the indicator is shown, PendingModel.ExecuteSearch runs on
 * a thread pool thread, and the result list is stored and drawn into the list view on the UI
 * thread. Tapping a row passes that job summary to PendingModel's selection handler and then opens
 * AdmitActivity. The Add menu item opens the add vehicle screen.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using Android.Views;
using Android.Widget;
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
using QuameFen.Shared.Core.Models.Types.Common;
using QuameFen.Shared.Core.Models.Types.Common.Geolocation;
using QuameFen.Shared.Droid.UI.Common;
using System;
using System.Threading;
using System.Threading.Tasks;
using TinyIoC;

namespace QuameFen.LotManager.Droid.UI.Admit
{
    public class PendingFragment : BaseFragment
    {
        /// <summary>
        /// Kept in the same order as the rows drawn by SearchSuccess, so a row position indexes it
        /// directly; null after a failed search.
        /// </summary>
        protected System.Collections.Generic.List<StorageJobSummary> m_oSearchResults;

        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[PendingFragment:UfPrepareForm]");
            return oInflater.Inflate(Resource.Layout.Admit_Pending_Fragment, oContainer, false);
        }

        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[PendingFragment:UfInitializeForm]");

            RangerActivityIndicatorBuilder oBuilder = new RangerActivityIndicatorBuilder(View).SetTopLabel("Searching").SetBottomLabel("Please Wait...");

            //Define attached handles of our display and navigation environment
            m_oViewCoordinator.PlatformNavigation = new AndroidNavigation() { Activity = (BaseFragmentActivity)Activity };
            // The content group's view is the list view itself, looked up again below by the same
            // id.
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content, new AndroidView() { View = View.FindViewById(Resource.Id.Admit_Pending_Fragment_Content) }, true));
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity, new AndroidView() { View = View.FindViewById(Resource.Id.Main_Activity_Indicator_Window) }, false));
            m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);

            // Sets up listener for list
            try
            {
                var listView = View.FindViewById<ListView>(Resource.Id.Admit_Pending_Fragment_Content);
                // The handler is async, so the selection handler is awaited before the admit
                // screen opens.
                listView.ItemClick += async (object sender, AdapterView.ItemClickEventArgs e) =>
                {
                    if (EventLimiter.IsEventTooSoon(listView))
                        return;

                    Logger.Trace("[PendingFragment:UfInitializeForm:ItemClick] Position=" + e.Position);
                    StorageJobSummary oSearchResult = null;
                    // An out-of-range position or a null list gives null, and the tap is ignored.
                    try { oSearchResult = m_oSearchResults[e.Position]; } catch (Exception) { }
                    if (oSearchResult != null)
                    {
                        Logger.Trace("[ResultsFragment:UfInitializeForm] = = = = = = = = === = = = = = = = = === = = = = = = = === = =");

                        PendingModel oModel = TinyIoCContainer.Current.Resolve<PendingModel>();
                        // The selection is recorded in the shared model before AdmitActivity
                        // starts.
                        await oModel.UISearchResultSelectedHandler(m_oSearchResults[e.Position]);

                        Intent intent = new Intent(base.Activity, typeof(AdmitActivity));
                        StartActivity(intent);
                    }
                };
            }
            catch (Exception exc)
            {
                Logger.Trace("[PendingFragment:UfInitializeForm] EXCEPTION E=" + exc);
            }
        }

        /// <summary>
        /// The search runs on every populate, so the list is fetched again each time the base
        /// fragment fills the form.
        /// </summary>
        public override async Task UfPopulateForm()
        {
            Logger.Trace("[PendingFragment:UfPopulateForm]");

            // Perform search when tab opened
            PerformSearch();
        }

        protected override bool HasActionBarMenu()
        {
            return true;
        }

        protected override int GetActionBarMenu()
        {
            return Resource.Menu.Admit_Pending_Fragment;
        }

        /// <summary>
        /// Both items set the return value to true; any other item is reported as not handled.
        /// </summary>
        protected override bool HandleActionBarMenu(IMenuItem oItem)
        {
            bool bHandled = false;
            Logger.Trace("[PendingFragment:HandleActionBarMenu]");

            switch (oItem.ItemId)
            {
                case Resource.Id.Admit_Pending_Fragment_Add:
                    Intent oAddIntent = new Intent(base.Activity, typeof(AddVehicleActivity));
                    StartActivity(oAddIntent);
                    bHandled = true;
                    break;

                case Resource.Id.Admit_Pending_Fragment_Search:
                    PerformSearch();
                    bHandled = true;
                    break;
            }

            return bHandled;
        }

        /// <summary>
        /// The indicator is shown only once SearchPrepare succeeds, and the search is then queued
        /// off the UI thread.
        /// </summary>
        protected void PerformSearch()
        {
            Logger.Trace("[PendingFragment:PerformSearch]");

            if (SearchPrepare())
            {
                m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);
                ThreadPool.QueueUserWorkItem(o => { SearchExecute(); });
            }
        }

        #region Search Support

        /// <summary>
        /// A field initializer, so the coordinator exists before UfInitializeForm sets it up, even
        /// though it is declared in this region.
        /// </summary>
        protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();

        protected bool SearchPrepare()
        {
            bool bUIValid = false;

            Logger.Trace("[PendingFragment:SearchPrepare] Done");

            try
            {
                bUIValid = true;
            }
            catch (ArgumentException exc)
            {
                new AlertDialog.Builder(Activity)
                    .SetTitle("Search Error")
                    .SetMessage(exc.Message)
                    .SetPositiveButton("OK", (senderAlert, args) => { Logger.Trace("[PendingFragment:SearchPrepare] OK Pressed"); })
                    .Show();
            }

            return bUIValid;
        }

        /// <summary>
        /// Runs on a thread pool thread; the results are stored before the success handler so the
        /// UI thread drawing reads the new list.
        /// </summary>
        protected async Task<bool> SearchExecute()
        {
            PendingModel oModel = TinyIoCContainer.Current.Resolve<PendingModel>();

            Logger.Trace("[PendingFragment:SearchExecute] ===============================================================");
            Logger.Trace("[PendingFragment:SearchExecute] Execute Pending Search...");
            ExecuteResult<System.Collections.Generic.List<StorageJobSummary>> oResult = await oModel.ExecuteSearch();
            Logger.Trace("[PendingFragment:SearchExecute] ...Pending Search Complete!!");
            Logger.Trace("[PendingFragment:SearchExecute] ===============================================================");
            Logger.Trace("[PendingFragment:SearchExecute] oResult.Success= " + oResult.Success);

            if (oResult.Success)
            {
                m_oSearchResults = oResult.Result;
                SearchSuccess();
            }
            else
            {
                // Clearing the results on failure keeps row taps from picking an entry from an
                // earlier search.
                m_oSearchResults = null;
                SearchFailure(oResult.ErrorCode, oResult.ErrorMessage);
            }
            return oResult.Success;
        }

        /// <summary>
        /// Draws m_oSearchResults into the list on the UI thread, then hides the indicator.
        /// </summary>
        protected void SearchSuccess()
        {
            Logger.Trace("[PendingFragment:SearchSuccess]");

            Activity.RunOnUiThread(() =>
            {
                SharedStorageJobSummaryFormatter oFormatter = new SharedStorageJobSummaryFormatter(Activity);
                oFormatter.PopulateList(m_oSearchResults, Resource.Id.Admit_Pending_Fragment_Content);
                m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
            });
        }

        protected void SearchFailure(int iErrorCode, string sErrorMessage)
        {
            Logger.Trace("[PendingFragment:SearchFailure]");

            // As on the admit screen, the shared error handler acts first; here the content is
            // brought back before the alert is shown.
            if (WebServiceErrorHandler.Handled(Activity, iErrorCode) == false)
            {
                Activity.RunOnUiThread(() =>
                {
                    m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
                    new AlertDialog.Builder(Activity)
                        .SetTitle("Search Failure")
                        .SetMessage(sErrorMessage)
                        .SetPositiveButton("OK", (senderAlert, args) => { Logger.Trace("[PendingFragment:SearchExecute] OK Pressed"); })
                        .Show();
                });
            }
        }

        #endregion Search Support
    }
}
