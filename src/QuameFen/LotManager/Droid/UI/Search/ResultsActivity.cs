/*
 * Shows search results as a screen of their own, as started by QueryActivity on phones. It takes
 * the search mode from the intent extra, defaulting to Search, and sets the search_results layout.
 * When the screen is populated it finds the ResultsFragment in page_content and starts its search,
 * which runs against whatever query the query form left behind.
 */
using System;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Android.Content.PM;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Models;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;

using QuameFen.Shared.Droid.UI.Common;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.LotManager;

namespace QuameFen.LotManager.Droid.UI.Search
{
    [Activity(Label = "@string/search_results_activity_title", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class ResultsActivity : BaseFragmentActivity, ISearchMode
    {
        #region variables
        /// <summary>
        /// QueryActivity writes the mode under its own constant. This value must equal that key
        /// string, or the mode silently becomes Search.
        /// </summary>
        public const string INTENT_RESULTS_SEARCH_MODE = "SearchMode";
        #endregion

        #region ISearchMode
        public SearchMode SearchMode { get; protected set; }
		#endregion
		
		#region BaseFragmentActivity overrides
        /// <summary>
        /// The mode is read from the intent before the layout is set, so it is already available
        /// once the layout is loaded.
        /// </summary>
        public override void UfInitializeScreen(Bundle oBundle)
		{
		    Logger.Trace("[ResultsActivity:UfInitializeScreen]");
            ActionBar.Title = Resources.GetString(Resource.String.search_results_activity_title);
            // An intent with no mode extra falls back to Search.
            SearchMode = (SearchMode)Intent.GetIntExtra(ResultsActivity.INTENT_RESULTS_SEARCH_MODE, (int)(SearchMode.Search));
            Logger.Trace("[ResultsActivity:UfInitializeScreen] SearchMode=" + SearchMode.ToString());

            SetContentView(Resource.Layout.search_results);
		}
		
        public async override System.Threading.Tasks.Task UfPopulateScreen()
		{
		    Logger.Trace("[ResultsActivity:UfPopulateScreen]");

            // If page_content holds no fragment, no search starts. A fragment of a different type
            // there would make the cast throw.
            ResultsFragment oResultsFragment = (ResultsFragment)SupportFragmentManager.FindFragmentById(Resource.Id.page_content);
            if (oResultsFragment != null)
            {
                Logger.Trace("[ResultsActivity:UfPopulateScreen] Initiate Search");
                oResultsFragment.OnSearch();
            }
        }
		
        public override void UfPauseScreen()
		{
		    Logger.Trace("[ResultsActivity:UfPauseScreen]");
		}

        public override void UfCleanupScreen()
		{
		    Logger.Trace("[ResultsActivity:UfCleanupScreen]");
		}
        #endregion
    }
}
