/*
 * Lists the storage jobs that can be discharged and opens the discharge screen for the one tapped.
 * UfPopulateForm and the Search menu item both run PerformSearch, which shows the busy indicator
 * and queues SearchExecute on the thread pool. SearchExecute fetches results from a new
 * DischargeModel, stores them in m_oSearchResults and hands off to SearchSuccess or SearchFailure,
 * which update the screen through RunOnUiThread. SearchSuccess binds the list through
 * SharedStorageJobSummaryFormatter, which adds one row per result in order, so a tapped row's
 * position indexes straight into m_oSearchResults. A tap stores the chosen job in the container's
 * DischargeModel before DischargeActivity is started.
 */
using System;
using System.Collections.Generic;
using System.Threading;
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
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.LotManager.Discharge;
using QuameFen.Shared.Core.Models.Types;
using QuameFen.Shared.Droid.UI.Common;
using TinyIoC;

namespace QuameFen.LotManager.Droid.UI.Discharge
{
    public class DischargeableFragment : BaseFragment
    {
        #region Members
        /// <summary>
        /// Stores the coordinator of the ui views.
        /// </summary>
        protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();

        /// <summary>
        /// Results of the last search, written on a thread-pool thread by SearchExecute and read by
        /// the list's click handler on the UI thread; null before the first search finishes and
        /// after a failed one.
        /// </summary>
        protected List<StorageJobSummary> m_oSearchResults;

        #endregion

        #region BaseFragment
        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[DischargeableFragment:UfPrepareForm]");

            var view = oInflater.Inflate(Resource.Layout.fragment_discharge_list, /*parent*/ oContainer, false);
            return view;
        }

        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[DischargeableFragment:UfInitializeForm]");

            new RangerActivityIndicatorBuilder(View)
                    .SetTopLabel("Searching")
                    .SetBottomLabel("Please Wait...");

            // Always call Subscribe to Complete View Events
            m_oViewCoordinator.PlatformNavigation = new AndroidNavigation { Activity = (BaseFragmentActivity)Activity };
            // The list view is registered as the Content group and the indicator layout as the
            // Activity group; PerformSearch and the search handlers switch between the two.
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content, new AndroidView { View = View.FindViewById(Resource.Id.discharge_list_view) }, true));
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity, new AndroidView { View = View.FindViewById(Resource.Id.portraitActivityIndicatorLayout) }, false));
            m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);

            try
            {
                // If the list view is missing, the ItemClick subscription throws; the surrounding
                // catch only traces it, so the screen has no tap handling.
                ListView oListView = View.FindViewById<ListView>(Resource.Id.discharge_list_view);
                oListView.ItemClick += async (sender, e) =>
                {
                    if (!EventLimiter.IsEventTooSoon(oListView))
                    {
                        Logger.Trace("[DischargeableFragment:UfInitializeForm:ItemClick] Position=" + e.Position);

                        // Get the item from the adapter
                        StorageJobSummary oItem = null;
                        // Indexing throws when no search has succeeded (null list) or the position
                        // is out of range; the empty catch turns either case into a null oItem, so
                        // the tap is ignored, as when position 5 is tapped on a 3-item list.
                        try
                        {
                            oItem = m_oSearchResults[e.Position];
                        }
                        catch (Exception)
                        {
                        }

                        if (oItem != null)
                        {
                            Logger.Trace("[DischargeableFragment:UfInitializeForm] = = = = = = = = === = = = = = = = = === = = = = = = = === = =");

                            // Load back into the model
                            await TinyIoCContainer.Current.Resolve<DischargeModel>().UISearchResultSelectedHandler(m_oSearchResults[e.Position]);

                            // Switch to the discharge page
                            Intent oIntent = new Intent(Activity, typeof(DischargeActivity));
                            // DischargeActivity is opened only after the awaited handler has
                            // stored the selection, which the discharge screen reads back through
                            // GetSelectedVehicle.
                            StartActivity(oIntent);
                        }
                    }
                };
            }
            catch (Exception ex)
            {
                Logger.Trace("[DischargeableFragment:UfInitializeForm] EXCEPTION E=" + ex);
            }
        }

        public override async Task UfPopulateForm()
        {
            Logger.Trace("[DischargeableFragment:UfPopulateForm]");

            // Not awaited: PerformSearch returns as soon as the work is queued, so form population
            // finishes while the search is still running.
            PerformSearch();
        }
        #endregion

        #region Action Bar Helpers
        /// <summary>
        /// Returns if the Fragment should show the main menu.
        /// </summary>
        /// <returns>If the Fragment should show the main menu</returns>
        protected override bool HasActionBarMenu()
        {
            return true;
        }

        /// <summary>
        /// Gets the main menu resource to show.
        /// </summary>
        /// <returns>The main menu resource to show</returns>
        protected override int GetActionBarMenu()
        {
            return Resource.Menu.menu_discharge_list;
        }

        /// <summary>
        /// Handles a menu option being clicked.
        /// </summary>
        /// <param name="oItem">The item that was clicked</param>
        /// <returns>If the item is handled</returns>
        protected override bool HandleActionBarMenu(IMenuItem oItem)
        {
            bool blHandled = false;
            
            Logger.Trace("[DischargeableFragment:HandleActionBarMenu]");

            // Only the search item is claimed; any other id returns false.
            if (oItem.ItemId == Resource.Id.discharge_list_menu_search)
            {
                PerformSearch();
                blHandled = true;
            }

            return blHandled;
        }
        #endregion

        #region Search
        /// <summary>
        /// Performs the search processing
        /// </summary>
        protected void PerformSearch()
        {
            // The Activity group is shown before the search is queued and stays until
            // SearchSuccess or SearchFailure shows Content again, except when
            // WebServiceErrorHandler handles a failure.
            Logger.Trace("[DischargeableFragment:PerformSearch]");

            // First make sure we are prepared to search
            if (SearchPrepare())
            {
                // Show the activity indicator
                m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);

                // Performing the actual search on a separate thread and pass our results
                ThreadPool.QueueUserWorkItem(new WaitCallback(o => { SearchExecute(); }));
            }
        }

        /// <summary>
        /// Checks whether the search can be performed
        /// </summary>
        /// <returns>If the search should be attempted</returns>
        protected bool SearchPrepare()
        {
            bool bCanSearch = false;

            Logger.Trace("[DischargeableFragment:SearchPrepare] Done");

            try
            {
                bCanSearch = true;
            }
            catch (ArgumentException ex)
            {
                new AlertDialog.Builder(Activity).SetTitle("Search Error").SetMessage(ex.Message).SetPositiveButton("OK", delegate (object senderAlert, DialogClickEventArgs args) { Logger.Trace("[DischargeableFragment:SearchPrepare] OK Pressed"); }).Show();
            }

            return bCanSearch;
        }

        protected async Task<bool> SearchExecute()
        {
            // A new DischargeModel is created here instead of being resolved from TinyIoC, so the
            // search does not go through the container's instance.
            DischargeModel oModel = new DischargeModel();

            Logger.Trace("[DischargeableFragment:SearchExecute] ===============================================================");
            Logger.Trace("[DischargeableFragment:SearchExecute] Execute Dischargable Search...");

            ExecuteResult<List<StorageJobSummary>> oResult = await oModel.ExecuteSearch();

            Logger.Trace("[DischargeableFragment:SearchExecute] ...Dischargable Search Complete!!");
            Logger.Trace("[DischargeableFragment:SearchExecute] ===============================================================");
            Logger.Trace("[DischargeableFragment:SearchExecute] oResult.Success= " + oResult.Success);

            // Check if we were successful
            if (oResult.Success)
            {
                // Store the data
                m_oSearchResults = oResult.Result;

                SearchSuccess();
            }
            else
            {
                // Make sure old data is cleared
                m_oSearchResults = null;

                SearchFailure(oResult.ErrorCode, oResult.ErrorMessage);
            }

            return oResult.Success;
        }

        protected void SearchSuccess()
        {
            Logger.Trace("[DischargeableFragment:SearchSuccess]");

            Activity.RunOnUiThread(() =>
            {
                // Built on the UI thread because PopulateList looks up the ListView and sets its
                // adapter; PopulateList also accepts a null list and binds an empty one.
                SharedStorageJobSummaryFormatter oQuickFormatter = new SharedStorageJobSummaryFormatter(Activity);
                oQuickFormatter.PopulateList(m_oSearchResults, Resource.Id.discharge_list_view);
                m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
            });
        }

        protected void SearchFailure(int iErrorCode, string sErrorMessage)
        {
            Logger.Trace("[DischargeableFragment:SearchFailure]");

            // When WebServiceErrorHandler handles the code, neither the Content group nor the
            // dialog is shown from here.
            if (!WebServiceErrorHandler.Handled(Activity, iErrorCode))
            {
                Activity.RunOnUiThread(() =>
                {
                    // Content is restored before the dialog so the list is visible behind it;
                    // after a failure it still shows the previous adapter's rows while
                    // m_oSearchResults is null, so taps on them are ignored.
                    m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
                    new AlertDialog.Builder(Activity).SetTitle("Search Failure").SetMessage(sErrorMessage).SetPositiveButton("OK", delegate (object senderAlert, DialogClickEventArgs args) { Logger.Trace("[DischargeableFragment:SearchExecute] OK Pressed"); }).Show();
                });
            }
        }
        #endregion
    }
}
