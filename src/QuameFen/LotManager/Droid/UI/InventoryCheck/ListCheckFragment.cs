/*
 * Shows open inventory checks as a three-line list and lets the user refresh it, add a check,
 * close all checks, or pick one to query. Search and close share one path. A Perform method shows
 * the Activity view group and queues an Execute method on the thread pool. That method awaits the
 * InventoryCheckModel from TinyIoC, then hands off to a Success or Failure method that goes back
 * to the UI thread. A successful search fills m_oSearchResults, which PopulateList turns into rows
 * and the click handler indexes by position. A successful close starts a new search.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.App;
using Android.Widget;


namespace QuameFen.LotManager.Droid.UI.InventoryCheck
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Android.Content.Res;
    using Android.Hardware;
    using Android.Runtime;
    using Android.Views.InputMethods;

    using BririDex.Shared.Core.Diagnostics;
    using BririDex.Shared.Core.UI.ViewCoordination;
    using BririDex.Shared.Droid.UI;
    using BririDex.Shared.Droid.UI.ViewCoordination;
    using QuameFen.LotManager.Droid.UI.Common;
    using QuameFen.LotManager.Droid.UI.Search;
    using QuameFen.Shared.Core.Models.Common;
    using QuameFen.Shared.Core.Models.LotManager.InventoryCheck;
    using QuameFen.Shared.Droid.UI.Common;
    using TinyIoC;


    public class ListCheckFragment : BaseFragment
    {
        #region Class Definition - Data

        /// <summary>
        /// Switches the screen between the Content group (the list) and the Activity group (the
        /// view with id activity). The groups are registered in UfInitializeForm, so every
        /// ShowGroup call depends on that having run first.
        /// </summary>
        protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();

        /// <summary>
        /// Keys that tie each row dictionary from CreateListItem to the SimpleAdapter's from-array.
        /// If a key changes in one place and not the other, SimpleAdapter finds no value and shows
        /// that line as empty text.
        /// </summary>
        protected const string LIST_ADAPTER_TEXT_LINE_1 = "txt1";
        protected const string LIST_ADAPTER_TEXT_LINE_2 = "txt2";
        protected const string LIST_ADAPTER_TEXT_LINE_3 = "txt3";

        #endregion
        #region BaseFragment Overrides

        /// <summary>
        /// Written on a worker thread by SearchExecute and read on the UI thread by PopulateList
        /// and the click handler. It is null before the first search completes and after a failed
        /// search.
        /// </summary>
        protected List<SearchResult> m_oSearchResults;
        
        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[ListCheckFragment:UfPrepareForm]");
            // Inflated with attachToRoot false because the fragment framework adds the returned
            // view to the container itself.
            return oInflater.Inflate(Resource.Layout.ListCheckLayout_List, oContainer, false);
        }

        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[ListCheckFragment:UfInitializeForm]");

            RangerActivityIndicatorBuilder builder = new RangerActivityIndicatorBuilder(View);
            builder.SetTopLabel("Loading").SetBottomLabel("Please Wait...");

            // Set up the View Coordinator for the current form.  
            m_oViewCoordinator.PlatformNavigation = new AndroidNavigation { Activity = (BaseFragmentActivity)Activity };
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content, new AndroidView { View = View.FindViewById(Resource.Id.List) }, true));
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity, new AndroidView { View = View.FindViewById(Resource.Id.activity) }, false));

            // The list starts visible; the search started from UfPopulateForm swaps in the
            // Activity group until results arrive.
            m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);

            try
            {
                ListView oListView = View.FindViewById<ListView>(Resource.Id.List);
                // The handler is async, so the click callback returns at the first await, and the
                // model call and QueryActivity launch finish afterwards.
                oListView.ItemClick += async (sender, e) =>
                {
                    // Clicks that EventLimiter reports as too soon for this list view are dropped
                    // entirely.
                    if (EventLimiter.IsEventTooSoon(oListView) == false)
                    {
                        Logger.Trace("[ListCheckFragment:UfInitializeForm:ItemClick] Position=" + e.Position);

                        SearchResult oSearchResult = null;

                        // A position past the end of m_oSearchResults, or a null list after a
                        // failed search, throws here. The exception is swallowed, leaving
                        // oSearchResult null, so the click does nothing.
                        try
                        {
                            oSearchResult = m_oSearchResults[e.Position];
                        }
                        catch
                        {

                        }

                        if (oSearchResult != null)
                        {
                            Logger.Trace("[ListCheckFragment:UfInitializeForm] = = = = = = = = === = = = = = = = = === = = = = = = = === = =" );
                            // The model receives the selection before QueryActivity starts, so the
                            // query screen opens in InventoryCheck mode after the handover has
                            // completed.
                            await TinyIoCContainer.Current.Resolve<InventoryCheckModel>().UISearchResultSelectedHandler(oSearchResult);

                            Intent intent = new Intent(Activity, typeof(QueryActivity));
                            // The enum is stored as its int value, since intent extras take
                            // primitive types.
                            intent.PutExtra("SearchMode", (int)SearchMode.InventoryCheck);
                            StartActivity(intent);
                        }
                    }
                };
            }
            catch (Exception e)
            {
                Logger.Trace("[ListCheckFragment:UfInitializeForm] EXCEPTION E=" + e);
            }
        }


        public override async Task UfPopulateForm()
        {
            Logger.Trace("[ListCheckFragment:UfPopulateForm]");

            // Not awaited: PerformSearch returns before any results exist, and the work continues
            // on the thread pool.
            PerformSearch();
        }
        #endregion
        #region ActionBar Menu Handling

        protected override bool HasActionBarMenu() { return true; }
        /// <summary>
        /// Items from this menu resource are routed to HandleActionBarMenu.
        /// </summary>
        protected override int GetActionBarMenu() { return Resource.Menu.inventorycheck_list_activity_menu; }

        // This method determines what happens when each of the above menu items is pressed via the ActionBar
        protected override bool HandleActionBarMenu(IMenuItem oItem)
        {
            bool bHandled = false;

            Logger.Trace("[ListCheckFragment:HandleActionBarMenu]");

            // Returns true only for refresh, add and close; any other item id leaves bHandled
            // false so the item is reported as unhandled.
            switch (oItem.ItemId)
            {
                // Refresh
                case Resource.Id.menuitem_refresh:
                    {
                        PerformSearch();
                        bHandled = true;
                        break;
                    }

                    // Add
                case Resource.Id.menuitem_add:
                    {
                        Intent intent = new Intent(Activity, typeof(AddCheckActivity));
                        StartActivity(intent);
                        bHandled = true;
                        break;
                    }


                    // Close
                case Resource.Id.menuitem_close:
                    {
                        // Closing needs confirmation: only Yes calls PerformClose, while No just
                        // logs and dismisses.
                        new AlertDialog.Builder(Activity)
                            .SetTitle("Close")
                            .SetMessage("Close all open inventory checks?")
                            .SetPositiveButton("Yes", (senderAlert, args) => {
                                Logger.Trace("[ListCheckFragment:HandleActionBarMenu] Yes Pressed");
                                PerformClose();
                            })
                            .SetNegativeButton("No", (senderAlert, args) => {
                                Logger.Trace("[ListCheckFragment:HandleActionBarMenu] No Pressed");
                            })
                            .Show();

                        // The item counts as handled once the dialog is shown, whatever the user
                        // then picks.
                        bHandled = true;
                        break;
                    }

            }

            return bHandled;
        }
        #endregion
        #region Search

        protected void PerformSearch()
        {
            Logger.Trace("[ListCheckFragment:PerformSearch]");

            // When SearchPrepare returns false, no indicator is shown and no work is queued.
            if (SearchPrepare())
            {
                m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);
                // The Task returned by SearchExecute is not awaited. Its outcome reaches the
                // screen only through SearchSuccess or SearchFailure.
                System.Threading.ThreadPool.QueueUserWorkItem(o => SearchExecute());
            }
        }

        /// <summary>
        /// Returns bOkay, which starts false and becomes true once the try block runs;
        /// PerformSearch continues only on true.
        /// </summary>
        protected bool SearchPrepare()
        {
            bool bOkay = false;

            Logger.Trace("[ListCheckFragment:SearchPrepare] Done");

            try
            {
                bOkay = true;
            }
            catch (ArgumentException e)
            {
                new AlertDialog.Builder(Activity).SetTitle("List Error").SetMessage(e.Message)
                    .SetPositiveButton("OK", (senderAlert, args) =>
                    {
                        Logger.Trace("[ListCheckFragment:SearchPrepare] OK Pressed");

                    })
                    .Show();
            }

            return bOkay;
        }

        protected async Task SearchExecute()
        {
            InventoryCheckModel oModel = TinyIoCContainer.Current.Resolve<InventoryCheckModel>();

            Logger.Trace("[ListCheckFragment:SearchExecute] ===============================================================");
            Logger.Trace("[ListCheckFragment:SearchExecute] Execute Pending Search...");
            // This runs off the UI thread, so nothing before SearchSuccess or SearchFailure
            // touches a view.
            ExecuteResult<List<SearchResult>> oResult = await oModel.ExecuteSearch();
            Logger.Trace("[ListCheckFragment:SearchExecute] ...Pending Search Complete!!");
            Logger.Trace("[ListCheckFragment:SearchExecute] ===============================================================");
            Logger.Trace("[ListCheckFragment:SearchExecute] oResult= " + oResult);

            if (oResult.Success == true)
            {
                // Assigned before SearchSuccess queues PopulateList, so the UI thread renders this
                // list. Clearing the list on failure makes later clicks do nothing until a search
                // succeeds.
                m_oSearchResults = oResult.Result;
                SearchSuccess();
            }
            else
            {
                m_oSearchResults = null;
                SearchFailure(oResult.ErrorCode, oResult.ErrorMessage);
            }
        }

        protected void SearchSuccess()
        {
            Logger.Trace("[ListCheckFragment:SearchSuccess]");
            Activity.RunOnUiThread(new Action(() => {

                // The rows are rebuilt first, so the list reappears already holding the new
                // results.
                PopulateList();

                m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
            })
            );
        }

        protected void SearchFailure(int iErrorCode, string sErrorMessage)
        {
            Logger.Trace("[ListCheckFragment:SearchFailure]");
            // When the handler starts a forced logout, nothing else happens here and the Activity
            // group stays shown. Otherwise the list comes back with an alert carrying the server
            // message.
            if (WebServiceErrorHandler.Handled(Activity, iErrorCode) == false)
            {
                Activity.RunOnUiThread(new Action(() => {

                    m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);

                    new AlertDialog.Builder(Activity).SetTitle("Search Failure").SetMessage(sErrorMessage)
                        .SetPositiveButton("OK", (senderAlert, args) =>
                        {
                            Logger.Trace("[ListCheckFragment:SearchExecute] OK Pressed");
                        })
                        .Show();
                   }
                )
                );
            }
        }
        #endregion
        #region Close

        protected void PerformClose()
        {
            Logger.Trace("[ListCheckFragment:PerformClose]");

            if (ClosePrepare())
            {
                m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);
                System.Threading.ThreadPool.QueueUserWorkItem(o => CloseExecute());
            }
        }

        /// <summary>
        /// Same gate as SearchPrepare: bOkay becomes true once the try block runs, and PerformClose
        /// proceeds only then.
        /// </summary>
        protected bool ClosePrepare()
        {
            bool bOkay = false;

            Logger.Trace("[ListCheckFragment:ClosePrepare] Done");

            try
            {
                bOkay = true;
            }
            catch (ArgumentException e)
            {
                new AlertDialog.Builder(Activity).SetTitle("Close Error").SetMessage(e.Message)
                    .SetPositiveButton("OK", (senderAlert, args) =>
                    {
                        Logger.Trace("[ListCheckFragment:ClosePrepare] OK Pressed");

                    })
                    .Show();
            }

            return bOkay;
        }

        protected async Task CloseExecute()
        {
            InventoryCheckModel oModel = TinyIoCContainer.Current.Resolve<InventoryCheckModel>();

            Logger.Trace("[ListCheckFragment:CloseExecute] ===============================================================");
            Logger.Trace("[ListCheckFragment:CloseExecute] Execute Close...");
            // One call closes all open checks; no check ids are passed from this screen.
            ExecuteResult oResult = await oModel.ExecuteCloseAllInventoryChecks();
            Logger.Trace("[ListCheckFragment:CloseExecute] ...Close Complete!!");
            Logger.Trace("[ListCheckFragment:CloseExecute] ===============================================================");
            Logger.Trace("[ListCheckFragment:CloseExecute] oResult= " + oResult);

            if (oResult.Success == true)
            {
                CloseSuccess();
            }
            else
            {
                CloseFailure(oResult.ErrorCode, oResult.ErrorMessage);
            }
        }


        protected void CloseSuccess()
        {
            Logger.Trace("[ListCheckFragment:CloseSuccess]");
            // The refresh is a full search, so the Activity group shown by PerformClose stays up
            // until SearchSuccess or SearchFailure. Posting it to the UI thread lets
            // SearchPrepare's dialog code and ShowGroup run where views live.
            Activity.RunOnUiThread(new Action(() => {
                        PerformSearch();
                    })
            );
        }

        protected void CloseFailure(int iErrorCode, string sErrorMessage)
        {
            Logger.Trace("[ListCheckFragment:CloseFailure]");
            // Same split as SearchFailure: a closed session becomes a forced logout, while any
            // other error restores the list and shows the message.
            if (WebServiceErrorHandler.Handled(Activity, iErrorCode) == false)
            {
                Activity.RunOnUiThread(new Action(() => {
                    m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);

                    new AlertDialog.Builder(Activity).SetTitle("Close Failure").SetMessage(sErrorMessage)
                        .SetPositiveButton("OK", (senderAlert, args) =>
                        {
                            Logger.Trace("[ListCheckFragment:CloseFailure] OK Pressed");
                        })
                        .Show();
                    })
                );
            }
        }
        #endregion

        #region List Adapter

        /// <summary>
        /// Builds one adapter row. A null argument is shown by SimpleAdapter as empty text.
        /// </summary>
        protected IDictionary<string,object> CreateListItem(string sLine1, string sLine2, string sLine3)
        {

            // SimpleAdapter reads its rows as Java maps, hence JavaDictionary rather than a
            // managed dictionary.
            IDictionary<string, object> oDictionary = new JavaDictionary<string,object>();
            oDictionary.Add(LIST_ADAPTER_TEXT_LINE_1, sLine1);
            oDictionary.Add(LIST_ADAPTER_TEXT_LINE_2, sLine2);
            oDictionary.Add(LIST_ADAPTER_TEXT_LINE_3, sLine3);

            Logger.Trace("[ListCheckFragment:CreateTwoLineItem] oDictionary=" + oDictionary);

            return oDictionary;
        }

        /// <summary>
        /// Must run on the UI thread, as SearchSuccess arranges, because it replaces the list
        /// view's adapter. When m_oSearchResults is null, it still sets an adapter with no rows,
        /// which clears the list.
        /// </summary>
        protected void PopulateList()
        {
            using (var oData = new JavaList<IDictionary<string, object>>())
            {
                if (m_oSearchResults != null)
                {
                    foreach (SearchResult oSearchResult in m_oSearchResults)
                    {
                        // Worked example: lots described A and B give "Lots: A, B", and a single
                        // lot gives "Lot: A". Null Lots keeps "Lot: None", and so does an empty
                        // Lots list, because the loop never runs and the label stays singular.
                        String sLabel = "Lot: ";
                        String sList = "None";

                        if (oSearchResult.Lots != null)
                        {
                            if (oSearchResult.Lots.Count > 1)
                            {
                                sLabel = "Lots: ";
                            }

                            bool bFirst = true;
                            foreach (SearchResultLot oLot in oSearchResult.Lots)
                            {
                                if (bFirst)
                                {
                                    sList = oLot.Description;
                                }
                                else
                                {
                                    sList += ", " + oLot.Description;
                                }

                                bFirst = false;
                            }
                        }

                        oData.Add(CreateListItem(oSearchResult.Description, "Opened: " + oSearchResult.CreatedDate.ToLongDateString(), sLabel + sList));
                    }
                }

                Logger.Trace("[ListCheckFragment:InitiailizeList] oData=" + oData);

                // The from-keys and to-ids pair up by position, so key txt1 fills
                // List_ListItem_Line1, and the item layout must contain all three ids.
                SimpleAdapter oAdapter = new SimpleAdapter(this.Activity, oData, Resource.Layout.ListCheckLayout_ListItem, new String[]{LIST_ADAPTER_TEXT_LINE_1, LIST_ADAPTER_TEXT_LINE_2, LIST_ADAPTER_TEXT_LINE_3}, new int[] {Resource.Id.List_ListItem_Line1, Resource.Id.List_ListItem_Line2, Resource.Id.List_ListItem_Line3});
                // The list is looked up on the activity, not on this fragment's view. If it isn't
                // found, no adapter is set and the new rows never appear.
                ListView oListView = Activity.FindViewById<ListView>(Resource.Id.List);
                if (oListView != null)
                {
                    Logger.Trace("[ListCheckFragment:InitiailizeList] Set Adapater");
                    oListView.Adapter = oAdapter;
                }
            }
        }
        #endregion
    }
}
