/*
 * Results list of a vehicle search. PerformSearch shows a busy indicator, awaits
 * SearchModel.ExecuteSearch from the container, reports failures, and stores the results through
 * the SearchResults setter, which schedules UfPopulateForm on the UI thread. UfPopulateForm either
 * starts a new search when the model reports the selected vehicle as invalidated or draws the
 * stored results. Tapping a row hands the summary to the model and then opens the category or
 * confirm screen, depending on the hosting activity's search mode.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using BririDex.Shared.Core.Networking;
using BririDex.Shared.Core.UI.Adapters;
using BririDex.Shared.Droid.UI;
using QuameFen.LotManager.Droid.UI.Admit;
using QuameFen.LotManager.Droid.UI.Common;
using QuameFen.LotManager.Droid.UI.Vehicle;
using QuameFen.LotManager.Droid.UI.Logout;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Session;
using QuameFen.Shared.Core.Models.Types;
using QuameFen.Shared.Droid.UI.Common;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Droid.UI.ViewCoordination;
using Android.Bluetooth;
using Android.Net.Wifi;
using Android.Text.Format;
using BririDex.Shared.Core.UI;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.LotManager.Droid.UI.InventoryCheck;
using QuameFen.Shared.Core.Models.LotManager;

namespace QuameFen.LotManager.Droid.UI.Search
{
  public class ResultsFragment : BaseFragment, IQueryEvents
  {
    protected List<StorageJobSummary> m_oSearchResults;
    public List<StorageJobSummary> SearchResults
    {
      get
      {
        return m_oSearchResults;
      }

      set
      {
        m_oSearchResults = value;

        // The refresh goes through the thread pool and then the activity's UI thread, so the
        // setter can be called from any thread and returns before the list is redrawn.
        System.Threading.ThreadPool.QueueUserWorkItem((o) => {

          // Activity is null once the fragment is detached, so a result arriving after that is
          // only stored, not displayed.
          Activity oActivity = Activity;
          if (oActivity == null)
          {
            return;
          }
          oActivity.RunOnUiThread(() => {
            UfPopulateForm();
          });
        });
      }
    }

    /// <summary>
    /// Holds the two view groups, Content and Activity, that are registered in UfInitializeForm;
    /// ShowGroup selects which one is visible.
    /// </summary>
    protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();

    public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
    {
      Logger.Trace("[ResultsFragment:UfPrepareForm]");
      return oInflater.Inflate(Resource.Layout.query_activity, oContainer, false);
    }

    public override void UfInitializeForm(View view, Bundle savedInstanceState)
    {
      Logger.Trace("[ResultsFragment:UfInitializeForm]");

      new RangerActivityIndicatorBuilder(View)
        .SetTopLabel("Searching")
        .SetBottomLabel("Please Wait...");

      m_oViewCoordinator.PlatformNavigation = new AndroidNavigation()
      {
        Activity = (BaseFragmentActivity)Activity
      };

      // The content group is registered with true and the activity group with false, and Content
      // is then shown, so the list is visible before any search starts.
      m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(
        CoordinatedViewType.Content, new AndroidView() { View = View.FindViewById(Resource.Id.content_view) }, true));

      m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(
        CoordinatedViewType.Activity, new AndroidView() { View = View.FindViewById(Resource.Id.activity_view) }, false));

      m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);

      // Defaults to Search when the hosting activity does not implement ISearchMode; the failed
      // cast is caught and logged.
      SearchMode eSearchMode = SearchMode.Search;
      try
      {
        eSearchMode = ((ISearchMode)Activity).SearchMode;
      }
      catch (Exception e)
      {
        Logger.Trace("[ResultsFragment:UfInitializeForm] EXCEPTION E=" + e.ToString());
      }

      Logger.Trace("[ResultsFragment:UfInitializeForm] eSearchMode=" + eSearchMode.ToString());

      try
      {
        var oListView = View.FindViewById<ListView>(Resource.Id.content_view);

        oListView.ItemClick += async (sender, e) =>
        {
          if (!EventLimiter.IsEventTooSoon(oListView))
          {
            Logger.Trace("[ResultsFragment:UfInitializeForm:ItemClick] Position=" + e.Position.ToString());
            StorageJobSummary oSummary = null;

            // A null list or a position beyond its end throws here; the exception is swallowed and
            // the click is ignored.
            try
            {
              oSummary = m_oSearchResults[e.Position];
            }
            catch (Exception) {}

            if (oSummary != null)
            {
              Logger.Trace("[ResultsFragment:UfInitializeForm] = = = = = = = = === = = = = = = = = === = = = = = = = === = =");
              // The model's handler is awaited before navigating, so the next screen opens only
              // after the handler completes.
              await TinyIoC.TinyIoCContainer.Current.Resolve<SearchModel>().UISearchResultSelectedHandler(m_oSearchResults[e.Position]);
              Logger.Trace("[ResultsFragment:UfInitializeForm] Navigate.  eSearchMode=" + eSearchMode.ToString());

              // Modes other than Search and InventoryCheck select a row without opening any
              // screen.
              if (eSearchMode == SearchMode.Search)
              {
                var intent = new Intent(Activity, typeof(CategoryActivity));
                StartActivity(intent);
              }
              else if (eSearchMode == SearchMode.InventoryCheck)
              {
                var intent = new Intent(Activity, typeof(ConfirmActivity));
                StartActivity(intent);
              }
            }
          }
        };
      }
      catch (Exception e)
      {
        Logger.Trace("[ResultsFragment:UfInitializeForm] EXCEPTION E=" + e.ToString());
      }
    }

    public override async Task UfPopulateForm()
    {
      Logger.Trace("[ResultsFragment:UfPopulateForm]");

      // Passing true to the model's check decides between re-running the search and redrawing the
      // results already held.
      if (TinyIoC.TinyIoCContainer.Current.Resolve<SearchModel>().IsSelectedVehicleInvalidated(true))
      {
        Logger.Trace("[ResultsFragment:UfPopulateForm] Search");
        OnSearch();
      }
      else
      {
        Logger.Trace("[ResultsFragment:UfPopulateForm] Populate");

        SharedStorageJobSummaryFormatter oFormatter = new SharedStorageJobSummaryFormatter(Activity);
        // Fills the list from the stored results, which stay null until the first search assigns
        // them.
        oFormatter.PopulateList(m_oSearchResults, Resource.Id.content_view);
        m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
      }
    }
    //================================================================================================ 
    protected async void PerformSearch()
    {
      Logger.Trace("[ResultsFragment:PerformSearch] Done");

      SearchModel oModel = TinyIoC.TinyIoCContainer.Current.Resolve<SearchModel>();

      bool bValidated = false;

      try
      {
        bValidated = true;
      }
      catch (ArgumentException e)
      {
        new AlertDialog.Builder(Activity)
          .SetTitle("Search Error")
          .SetMessage(e.Message)
          .SetPositiveButton("OK", (senderAlert, args) =>
          {
            Logger.Trace("[ResultsFragment:PerformSearch] OK Pressed");
          })
          .Show();
      }

      Logger.Trace("[ResultsFragment:PerformSearch] bValidated=" + bValidated.ToString());

      if (bValidated)
      {
        // The busy indicator is shown by hopping through the thread pool to the UI thread, so it
        // may appear after the search call has begun.
        System.Threading.ThreadPool.QueueUserWorkItem((o) => {

          Activity.RunOnUiThread(() => {
            m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);
          });
        });

        Logger.Trace("[ResultsFragment:PerformSearch] ===============================================================");
        Logger.Trace("[ResultsFragment:PerformSearch] Execute Search...");
        ExecuteResult<List<StorageJobSummary>> oResult = await oModel.ExecuteSearch();
        Logger.Trace("[ResultsFragment:PerformSearch] ...Search Complete!!");
        Logger.Trace("[ResultsFragment:PerformSearch] ===============================================================");

        Logger.Trace("[QueryFragment:PerformSearch] oResult.Success= " + oResult.Success.ToString());

        if (oResult.Success)
        {
          Logger.Trace("[QueryFragment:PerformSearch] Success");
        }
        else if (!WebServiceErrorHandler.Handled(Activity, oResult.ErrorCode))
        {
          new AlertDialog.Builder(Activity)
            .SetTitle("Search Failure")
            .SetMessage(oResult.ErrorMessage)
            .SetPositiveButton("OK", (senderAlert, args) =>
            {
              Logger.Trace("[QueryFragment:PerformLogin] OK Pressed");
            })
            .Show();
        }

        // Assigned whether or not the search succeeded, so the setter always schedules a redraw
        // with whatever the result carries.
        SearchResults = oResult.Result;
      }
    }

    //================================================================================================ 
    public void OnSearch()
    {
      // Public entry point for starting a search; it also runs from UfPopulateForm when the model
      // reports invalidation.
      Logger.Trace("[ResultsFragment:OnSearch]");
      PerformSearch();
    }
  }
}
