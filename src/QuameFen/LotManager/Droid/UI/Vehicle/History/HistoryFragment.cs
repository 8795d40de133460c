/*
 * Loads and lists a vehicle's history. Setup labels the activity indicator, registers the list and
 * the indicator with a ViewCoordinator, shows the indicator and hooks list item clicks. Populating
 * calls PerformHistory. If HistoryPrepare succeeds, HistoryExecute runs on a thread-pool thread
 * and awaits HistoryModel.Execute. On success, HistorySuccess stores the results and, on the UI
 * thread, fills the list and switches to the content. On failure, HistoryFailure leaves the error
 * to WebServiceErrorHandler or shows an alert. m_oSearchResults is written from the worker path
 * and read by the UI thread.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Runtime;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;

using QuameFen.Shared.Droid.UI.Common;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.LotManager.Vehicle.History;
using QuameFen.LotManager.Droid.UI.Common;

namespace QuameFen.LotManager.Droid.UI.Vehicle.History
{
    public class HistoryFragment : BaseFragment
    {
        #region var´s
        protected const string LIST_ADAPTER_IMAGE         = "img";
        protected const string LIST_ADAPTER_TIME          = "time";
        /// <summary>
        /// The three text-line keys link row dictionaries to row views. CreateListItem writes under
        /// them, and PopulateList maps them to the row's text views.
        /// </summary>
        protected const string LIST_ADAPTER_TEXT_LINE_1   = "txt1";
        protected const string LIST_ADAPTER_TEXT_LINE_2   = "txt2";
        protected const string LIST_ADAPTER_TEXT_LINE_3   = "txt3";

        /// <summary>
        /// Null until the first successful load. It is set from a worker thread, then read on the
        /// UI thread by PopulateList and the item click handler.
        /// </summary>
        protected List<HistoryResult>      m_oSearchResults;

        /// <summary>
        /// Switches the screen between the Content group, the list, and the Activity group, the
        /// busy indicator.
        /// </summary>
        protected ViewCoordinator<CoordinatedViewType>  m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();
        #endregion

        #region BaseFragment overrides
        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[HistoryFragment:UfPrepareForm]");
            return oInflater.Inflate(Resource.Layout.vehicle_history, oContainer, false);
        }

        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[HistoryFragment:UfInitializeForm]");

            new RangerActivityIndicatorBuilder(View)
                .SetTopLabel("Searching")
                .SetBottomLabel("Please Wait...");

            // Navigation needs the host cast to BaseFragmentActivity, and the cast throws for any
            // other host.
            m_oViewCoordinator.PlatformNavigation = new AndroidNavigation
            {
                Activity = (BaseFragmentActivity)Activity
            };

            // Add the views to the coordinator
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content, new AndroidView
            {
                View           = View.FindViewById(Resource.Id.ListView)
            }, true));

            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity, new AndroidView
            {
                View           = View.FindViewById(Resource.Id.ActivityIndicator)
            }, false));
            

            // Default to the activity showing
            m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);

            // Initialize the list view
            try
            {
                ListView  oListView = View.FindViewById<ListView>(Resource.Id.ListView);
                if (oListView != null)
                {
                    // e.Position indexes m_oSearchResults directly. A click before results exist
                    // (null list) or an index out of range throws, the exception is swallowed, and
                    // the click does nothing.
                    oListView.ItemClick += (sender, e) =>
                                                {
                                                    if (!EventLimiter.IsEventTooSoon(oListView))
                                                    {
                                                        Logger.Trace("[HistoryFragment:UfInitializeForm:ItemClick] Position=" + e.Position.ToString());
                                                                                                       
                                                        HistoryResult oHistoryResult = null;
                                                        try { oHistoryResult = m_oSearchResults[e.Position]; }
                                                        catch (Exception) { }

                                                        if (oHistoryResult != null) 
                                                        {
                                                            Logger.Trace("[HistoryFragment:UfInitializeForm] = = = = = = = = === = = = = = = = = === = = = = = = = === = =");
                                                        }

                                                    }
                                                };
                }
            }
            catch (Exception e)
            {
                Logger.Trace("[HistoryFragment:UfInitializeForm] EXCEPTION E=" + e.ToString());
            }
        }
        



        /// <summary>
        /// Nothing here is awaited. PerformHistory returns once work is queued, so this task
        /// finishes before the history arrives.
        /// </summary>
        public override async System.Threading.Tasks.Task UfPopulateForm()
        {
            Logger.Trace("[HistoryFragment:UfPopulateForm]");
			PerformHistory();
		}
		#endregion

        #region History
        protected void PerformHistory()
        {
            Logger.Trace("[HistoryFragment:PerformHistory]");
            // The indicator is shown again before each load, so a repeated populate covers the
            // list that is already showing.
            if (HistoryPrepare())
            {
                m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);

                // Use the .NET  managed thread pool to do the work in a separate thread.
                // Need this since WebServices will block the UI thread
                System.Threading.ThreadPool.QueueUserWorkItem(o => HistoryExecute());
            }
        }

        /// <summary>
        /// Validation gate for PerformHistory. A false result skips the load and leaves the current
        /// view group showing. Errors are shown in an alert built on the calling thread, which is
        /// the UI thread when called from PerformHistory.
        /// </summary>
        protected bool HistoryPrepare()
        {
            bool bSuccess = false;
			Logger.Trace("[HistoryFragment:HistoryPrepare]");

            // Validate the data that we will want to supply while preparing to update
            try
            {
                bSuccess = true;
            }
            catch (System.ArgumentException exc)
            {
                // Show a warning to the operator regarding the error
                AlertDialog.Builder   oBuilder = new AlertDialog.Builder(Activity);
    			oBuilder.SetTitle("History Error")
    			  	    .SetMessage(exc.Message)
                        .SetPositiveButton("OK", (EventHandler<DialogClickEventArgs>)delegate(object senderAlert, DialogClickEventArgs args) 
                        {
                            Logger.Trace("[HistoryFragment:HistoryPrepare] OK Pressed");
				        })
    			  	    .Show();
            }

            Logger.Trace("[HistoryFragment:HistoryPrepare] bSuccess=" + bSuccess.ToString());

            return bSuccess;
        }

        /// <summary>
        /// A new HistoryModel is used on each call. Code after the await may continue on a pool
        /// thread, so both result handlers post their UI work to the UI thread themselves.
        /// </summary>
        protected async System.Threading.Tasks.Task<bool> HistoryExecute()
        {
            Logger.Trace("[HistoryFragment:HistoryExecute]");

            HistoryModel oHistoryModel = new HistoryModel();
                        
			Logger.Trace("[HistoryFragment:HistoryExecute] ===============================================================");
			Logger.Trace("[HistoryFragment:HistoryExecute] Execute History...");

			//Start the lookup
			ExecuteResult<List<HistoryResult>> oResult = await oHistoryModel.Execute();

			Logger.Trace("[HistoryFragment:HistoryExecute] ...History Complete!!");
			Logger.Trace("[HistoryFragment:HistoryExecute] ===============================================================");

            Logger.Trace("[HistoryFragment:HistoryExecute] oResult= " + oResult);
            if (oResult.Success)
            {
                HistorySuccess(oResult.Result);
            }
            else
            {
                HistoryFailure(oResult.ErrorCode, oResult.ErrorMessage);
            }

            return oResult.Success;
        }

        /// <summary>
        /// The results are stored before the UI work is posted, so PopulateList reads the new list.
        /// </summary>
        protected void HistorySuccess(List<HistoryResult> oResults)
        {
            Logger.Trace("[HistoryFragment:HistorySuccess]");

            // Save the results
            m_oSearchResults = oResults;

            // Need to run any UI manipulation on the UI thread
            // This is no different from WPF ... just dont have BeginInvokeOnMainThread
            Activity.RunOnUiThread(() =>
            {

                Logger.Trace("[HistoryFragment:HistorySuccess] Populate the list");
                PopulateList();

                // Transition to the content
                m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);

            });
        }

        protected void HistoryFailure(int iErrorCode, string sErrorMessage)
        {
            Logger.Trace("[HistoryFragment:HistoryFailure]");

            // When WebServiceErrorHandler reports the code as handled, no alert appears and no
            // switch to the content happens here.
            if (!WebServiceErrorHandler.Handled(Activity, iErrorCode))
            {
                // Need to run any UI manipulation on the UI thread
                // This is no different from WPF ... just dont have BeginInvokeOnMainThread
                Activity.RunOnUiThread(() =>
                {

                    AlertDialog.Builder oBuilder = new AlertDialog.Builder(Activity);
                    oBuilder.SetTitle("History Failure")
                            .SetMessage(sErrorMessage)
                            .SetPositiveButton("OK", (EventHandler<DialogClickEventArgs>)delegate(object senderAlert, DialogClickEventArgs args) 
                            {
                                Logger.Trace("[HistoryFragment:HistoryFailure] OK Pressed");
                    })
                            .Show();

                    // Transition to the content
                    m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);

                });
            }
        }

		/// <summary>
		/// Builds one row keyed by the three text-line constants. It uses a JavaDictionary so the
		/// map can be passed to the Java SimpleAdapter.
		/// </summary>
		protected IDictionary<string, object> CreateListItem(string sLine1, string sLine2, string sLine3)
		{
			IDictionary<string, object>  oDictionary = new JavaDictionary<string, object>();
			oDictionary.Add(LIST_ADAPTER_TEXT_LINE_1, sLine1);
	        oDictionary.Add(LIST_ADAPTER_TEXT_LINE_2, sLine2);            
	        oDictionary.Add(LIST_ADAPTER_TEXT_LINE_3, sLine3); 
	        Logger.Trace("[HistoryFragment:CreateTwoLineItem] oDictionary=" + oDictionary.ToString()); 
			return oDictionary;
        }

        /// <summary>
        /// A null result list produces an empty adapter. Each result fills one row: the
        /// description, "Message Id: " plus the id (for example "Message Id: 42"), and the
        /// time-zone-adjusted timestamp.
        /// </summary>
        protected void PopulateList()
        {
            Logger.Trace("[HistoryFragment:PopulateList]");
            ListView oListView = Activity.FindViewById<ListView>(Resource.Id.ListView);
            if (oListView != null)
            {
                using (JavaList<IDictionary<string, object>> oData = new JavaList<IDictionary<string, object>>())
                {
                    if (m_oSearchResults != null)
                    {
                        foreach (HistoryResult oHistoryResult in m_oSearchResults)
                        {
                            Logger.Trace("[HistoryFragment:PopulateList] ADD ITEM");
                            oData.Add(CreateListItem(oHistoryResult.TransactionDescription, "Message Id: " + oHistoryResult.MessageID.ToString(), oHistoryResult.TimestampFormattedTzAdjusted));
                        }
                    }

                    Logger.Trace("[HistoryFragment:PopulateList] oData=" + oData.ToString()); 
                    // The from keys and to view ids pair by position, so txt1 goes to
                    // HistoryListTextLine1, txt2 to HistoryListTextLine2 and txt3 to
                    // HistoryListTextLine3.
                    SimpleAdapter oAdapter = new SimpleAdapter(Activity, oData, Resource.Layout.history_listview_row, new string[] { LIST_ADAPTER_TEXT_LINE_1, LIST_ADAPTER_TEXT_LINE_2, LIST_ADAPTER_TEXT_LINE_3 }, new int[] { Resource.Id.HistoryListTextLine1, Resource.Id.HistoryListTextLine2, Resource.Id.HistoryListTextLine3 });

                    if (oListView != null)
                    {
                        Logger.Trace("[HistoryFragment:PopulateList] Set Adapater");
                        oListView.Adapter = oAdapter;
                        Logger.Trace("[HistoryFragment:PopulateList] Adapter has been set");
                    }
                }
            }

            Logger.Trace("[HistoryFragment:PopulateList] Complete");
        }
        #endregion

    }
}
