using System.Collections.Generic;
using Android.App;
using BririDex.Shared.Core.Diagnostics;
using Android.Runtime;
using Android.Widget;
using QuameFen.Shared.Core.Models.Types;

namespace QuameFen.LotManager.Droid.UI.Common
{
    /// <summary>
    /// Turns storage job summaries into rows for a SimpleAdapter with an icon, the days in storage
    /// and three text lines.
    /// </summary>
    public class SharedStorageJobSummaryFormatter
    {
        #region Constants
        /// <summary>
        /// Image Item
        /// </summary>
        protected const string LIST_ADAPTER_IMAGE = "img";

        /// <summary>
        /// Time Item
        /// </summary>
        protected const string LIST_ADAPTER_TIME = "time";

        /// <summary>
        /// Main Line One Item
        /// </summary>
        protected const string LIST_ADAPTER_TEXT_LINE_1 = "txt1";

        /// <summary>
        /// Main Line Two Item
        /// </summary>
        protected const string LIST_ADAPTER_TEXT_LINE_2 = "txt2";

        /// <summary>
        /// Main Line Three Item
        /// </summary>
        protected const string LIST_ADAPTER_TEXT_LINE_3 = "txt3";
        #endregion

        #region Members
        /// <summary>
        /// The parent activity being used.
        /// </summary>
        public Activity Activity { get; set; }
        #endregion

        #region Construction
        public SharedStorageJobSummaryFormatter(Activity oActivity)
        {
            Logger.Trace("[SharedStorageJobSummaryFormatter:SharedStorageJobSummaryFormatter]");

            // Set the Activity
            Activity = oActivity;
        }
        #endregion

        #region Lists
        /// <summary>
        /// Creates a list item used for showing line info with an image
        /// </summary>
        /// <param name="iImageResource">The resource id of the image for this item</param>
        /// <param name="sTime">The time to show for this item</param>
        /// <param name="sLine1">The first line of text to show</param>
        /// <param name="sLine2">The 2nd line of text to show</param>
        /// <param name="sLine3">The 3rd line of text to show</param>
        /// <returns>The list item</returns>
        protected IDictionary<string, object> CreateListItem(int iImageResource, string sTime, string sLine1, string sLine2, string sLine3)
        {
            // A JavaDictionary lets the Java SimpleAdapter read each row's values by key.
            JavaDictionary<string, object> oItem = new JavaDictionary<string, object>();
            oItem.Add(LIST_ADAPTER_IMAGE, iImageResource);
            oItem.Add(LIST_ADAPTER_TIME, sTime);
            oItem.Add(LIST_ADAPTER_TEXT_LINE_1, sLine1);
            oItem.Add(LIST_ADAPTER_TEXT_LINE_2, sLine2);
            oItem.Add(LIST_ADAPTER_TEXT_LINE_3, sLine3);

            return oItem;
        }
        #endregion

        #region Population
        public bool PopulateList(List<StorageJobSummary> oItems, int iListViewResourceId)
        {
            bool bSuccess = false;
            // oData is disposed when this block ends while the adapter still refers to it.
            using (var oData = new JavaList<IDictionary<string, object>>())
            {
                // Add the summary items
                if (oItems != null)
                {
                    foreach(StorageJobSummary oItem in oItems)
                    {
                        oData.Add(CreateListItem(Resource.Drawable.icon_lot_manager,
                                                        oItem.StorageElapsedDays.ToString("0") + " Days",
                                                        oItem.GetFormattedDescription(),
                                                        oItem.GetFormattedDetail(),
                                                        oItem.GetFormattedLot()));
                    }
                }

                Logger.Trace("[SharedStorageJobSummaryFormatter:PopulateList] oData=" + oData);

                // The from keys and to view ids are matched by position, so both arrays must stay
                // in the same order.
                SimpleAdapter oSimpleAdapter = new SimpleAdapter(Activity, oData, Resource.Layout.fragment_discharge_list_item, new string[] { LIST_ADAPTER_IMAGE, LIST_ADAPTER_TIME, LIST_ADAPTER_TEXT_LINE_1, LIST_ADAPTER_TEXT_LINE_2, LIST_ADAPTER_TEXT_LINE_3 }, new int[] { Resource.Id.image, Resource.Id.time, Resource.Id.text_line_1, Resource.Id.text_line_2, Resource.Id.text_line_3 });
                // The list is looked up on the activity, so the id must be in the layout currently
                // hosted there.
                ListView oListView = Activity.FindViewById<ListView>(iListViewResourceId);
                if (oListView != null)
                {
                    Logger.Trace("[SharedStorageJobSummaryFormatter:PopulateList] Set Adapater");

                    oListView.Adapter = oSimpleAdapter;
                    bSuccess = true;
                }
                else
                {
                    Logger.Trace("[SharedStorageJobSummaryFormatter:PopulateList] ERROR - List not found!");
                }
            }
            Logger.Trace("[SharedStorageJobSummaryFormatter:PopulateList] bSuccess=" + bSuccess);
            return bSuccess;
        }
        #endregion
    }
}
