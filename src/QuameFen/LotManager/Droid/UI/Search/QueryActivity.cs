/*
 * Hosts the search query screen and decides where a search runs. On start it reads the search mode
 * from the launching intent, defaulting to Search, and loads the search_query layout. The query
 * form calls OnSearch through IQueryEvents. If the layout has a ResultsFragment in page_content,
 * as on a tablet, that fragment runs the search in place. Otherwise a ResultsActivity is started
 * and given the same mode.
 */
using System;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Android.Content.PM;

using TinyIoC;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Models;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;

using QuameFen.Shared.Droid.UI.Common;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.LotManager;

using QuameFen.Shared.Droid.Barcode;
using QuameFen.LotManager.Droid.UI.Common;

namespace QuameFen.LotManager.Droid.UI.Search
{
    /// <summary>
    /// The listed configuration changes make rotation and resizing reach the activity without it
    /// being recreated. AdjustResize shrinks the window when the soft keyboard opens, so the query
    /// fields stay reachable.
    /// </summary>
    [Activity(Label = "@string/search_query_activity_title", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation,
              WindowSoftInputMode = SoftInput.AdjustResize)]
    public class QueryActivity : BaseFragmentActivity, IQueryEvents, ISearchMode
    {
        #region variables
        /// <summary>
        /// Extra key for the integer SearchMode. ResultsActivity reads the mode under its own
        /// constant, so the two key strings must stay equal or the mode falls back to Search.
        /// </summary>
        public const string INTENT_QUERY_SEARCH_MODE = "SearchMode";
        #endregion

        #region ISearchMode
        public SearchMode SearchMode { get; protected set; }
		#endregion
		
		#region BaseFragmentActivity overrides
        public override void UfInitializeScreen(Bundle oBundle)
		{
		    Logger.Trace("[QueryActivity:UfInitializeScreen]");
            ActionBar.Title = Resources.GetString(Resource.String.search_query_activity_title);
            // An intent with no mode extra falls back to Search.
            SearchMode = (SearchMode)Intent.GetIntExtra(QueryActivity.INTENT_QUERY_SEARCH_MODE, (int)(SearchMode.Search));
            Logger.Trace("[QueryActivity:UfInitializeScreen] SearchMode=" + SearchMode.ToString());
            SetContentView(Resource.Layout.search_query);
		}
		
        public async override System.Threading.Tasks.Task UfPopulateScreen()
		{
		    Logger.Trace("[QueryActivity:UfPopulateScreen]");
		}
				
        public override void UfPauseScreen()
		{
		    Logger.Trace("[QueryActivity:UfPauseScreen]");
		}

        public override void UfCleanupScreen()
		{
		    Logger.Trace("[QueryActivity:UfCleanupScreen]");
		}
        #endregion

        #region IQueryEvents Impl
        /// <summary>
        /// Returns null when page_content holds no fragment, which is the phone case. A fragment of
        /// another type at that id would make the cast throw.
        /// </summary>
        protected ResultsFragment GetResultFragment()
        {
            return (ResultsFragment)SupportFragmentManager.FindFragmentById(Resource.Id.page_content);
        }

        public void OnSearch()
        {
            Logger.Trace("[QueryActivity:OnSearch]");

            // If the results fragment IS NOT part of the page, then we are on Phone, so start a new activity

            ResultsFragment oResultsFragment = GetResultFragment();

            if (oResultsFragment == null)
            {
                Logger.Trace("[QueryActivity:OnSearch] Phone");

                // We are on Phone, start up ResultActivity
                Intent oIntent = new Intent(this, typeof(ResultsActivity));
                // The enum goes into the intent as an int and is cast back by ResultsActivity,
                // which uses Search as the default when the extra is missing.
                oIntent.PutExtra(QueryActivity.INTENT_QUERY_SEARCH_MODE, (int)(SearchMode));
                StartActivity(oIntent);
            }
            else
            {
                Logger.Trace("[QueryActivity:OnSearch] Tablet");

                // We are on Tablet ... run the search in place
                oResultsFragment.OnSearch();
            }
        }
        #endregion
    }
}
