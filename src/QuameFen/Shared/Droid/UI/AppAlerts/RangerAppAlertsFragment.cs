/*
 * Shows the app alerts in a list, with a loading panel, a refresh menu item and per-row
 * formatting. UfPrepareForm inflates the layout, UfInitializeForm registers the list and the
 * activity panel with a view coordinator and wires item clicks, and UfPopulateForm loads the data
 * once. Refresh swaps the activity panel in, fetches the alerts from AppAlertModel, binds a new
 * AppAlertListAdapter and swaps the list back. The refresh menu item runs Refresh again on the UI
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.App;
using Android.Widget;
using Android.Content;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;
using QuameFen.Shared.Core.Database.Common.AppAlerts;
using QuameFen.Shared.Core.Models.AppAlerts;
using BririDex.Shared.Droid.UI.Lists;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.Droid.UI.Common;

namespace QuameFen.Shared.Droid.UI.AppAlerts
{
  public class RangerAppAlertsFragment : BaseFragment
  {
    #region Properties (Protected)

    /// <summary>
    /// Switches which of the two registered groups, the list content or the activity panel, is
    /// visible.
    /// </summary>
    protected ViewCoordinator<CoordinatedViewType> ViewCoordinator { get; set; }

    protected List<AppAlert> AppAlertList { get; set; }

    /// <summary>
    /// Set after the first successful load, so returning to the fragment does not refetch; after
    /// that, only the menu refresh reloads.
    /// </summary>
    protected bool InitiallyPopulated { get; set; }

    #endregion
    #region Constructors

    public RangerAppAlertsFragment() : base()
    {
      Logger.Trace("[RangerAppAlertsFragment:RangerAppAlertsFragment]");

      ViewCoordinator = new ViewCoordinator<CoordinatedViewType>();
    }
    #endregion
    #region Initialization Methods

    public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
    {
      Logger.Trace("[RangerAppAlertsFragment:UfPrepareForm]");

      return oInflater.Inflate(Client.Android.Resource.Layout.app_alert_list, oContainer, false); ;
    }
    
    public override void UfInitializeForm(View view, Bundle savedInstanceState)
    {
      Logger.Trace("[RangerAppAlertsFragment:UfInitializeForm]");

      var oActivityIndicator = new RangerActivityIndicatorBuilder(View).SetTopLabel("Loading").SetBottomLabel("Please Wait...");

      ViewCoordinator.PlatformNavigation = new AndroidNavigation { Activity = (BaseFragmentActivity)Activity };
      // Registers the list as the Content group and the activity panel as the Activity group;
      // Refresh switches between these two.
      ViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content, new AndroidView { View = View.FindViewById(Client.Android.Resource.Id.lstAppEvents) }, true));
      ViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity, new AndroidView { View = View.FindViewById(Client.Android.Resource.Id.linActivity) }, false));

      // Show the content group on startup
      ViewCoordinator.ShowGroup(CoordinatedViewType.Content);

      try
      {
        ListView oListView = View.FindViewById<ListView>(Client.Android.Resource.Id.lstAppEvents);

        // Clicks that EventLimiter reports as too soon are ignored; others only log the position.
        oListView.ItemClick += async (sender, e) =>
        {
          if (EventLimiter.IsEventTooSoon(oListView) == false)
          {
            Logger.Trace("[Patrols.ListFragment:UfInitializeForm:ItemClick] Position=" + e.Position);
          }
        };
      }
      catch (Exception e)
      {
        // A missing list view or a wiring error is logged and leaves the form without a click
        // handler.
        Logger.Trace("[RangerAppAlertsFragment:UfInitializeForm] EXCEPTION E=" + e);
      }
    }
    /// <summary>
    /// Loads only on the first call. If Refresh throws, the flag stays false so the next call
    /// retries, and the exception goes to the caller.
    /// </summary>
    public override async Task UfPopulateForm()
    {
      Logger.Trace("[RangerAppAlertsFragment:UfPopulateForm]");

      if (!InitiallyPopulated)
      {
        await Refresh();

        InitiallyPopulated = true;
      }
    }

    /// <summary>
    /// Returns true once it finishes. An exception from GetAppAlerts escapes before the Content
    /// group is shown again, which leaves the activity panel visible unless the caller restores it,
    /// as HandleActionBarMenu does.
    /// </summary>
    protected async Task<bool> Refresh()
    {
      Logger.Trace("[RangerAppAlertsFragment:Refresh]");

      ViewCoordinator.ShowGroup(CoordinatedViewType.Activity);

      // A fixed half-second pause before the fetch, so the loading panel shows for at least 500
      // ms.
      await Task.Delay(500);

      AppAlertList = await new AppAlertModel().GetAppAlerts();

      ListView oListView = View.FindViewById<ListView>(Client.Android.Resource.Id.lstAppEvents);

      if (oListView != null)
      {
        // A new adapter is bound on each refresh rather than updating the data of the old one.
        oListView.Adapter = new AppAlertListAdapter { AdapterData = AppAlertList, AdapterContext = Activity };
      }

      ViewCoordinator.ShowGroup(CoordinatedViewType.Content);

      return true;
    }
  
    protected override bool HasActionBarMenu()
    {
      return true;
    }

    protected override int GetActionBarMenu()
    {
      return Client.Android.Resource.Menu.appalert_menu;
    }

    /// <summary>
    /// Only the refresh item is handled, and it returns true at once, before the refresh completes;
    /// other items return false.
    /// </summary>
    protected override bool HandleActionBarMenu(IMenuItem oItem)
    {
      bool bHandled = false;

      Logger.Trace("[RangerAppAlertsFragment:HandleActionBarMenu]");

      if (oItem.ItemId == Client.Android.Resource.Id.mnuRefresh)
      {
        // The refresh runs on the UI thread because it changes view visibility and the list
        // adapter.
        Activity.RunOnUiThread(async () =>
        {
          try
          {
            await Refresh();
          }
          catch (Exception e)
          {
            Logger.Trace("[RangerAppAlertsFragment:HandleActionBarMenu] EXCEPTION E=" + e);

            ViewCoordinator.ShowGroup(CoordinatedViewType.Content);
          }
        });

        bHandled = true;
      }

      return bHandled;
    }
    #endregion

    #region Adapter Classes

    /// <summary>
    /// Binds one AppAlert per row into the app_alert_list_item layout.
    /// </summary>
    protected class AppAlertListAdapter : BaseListCollectionAdapter<AppAlert>
    {
      #region Methods (Public)

      /// <summary>
      /// Every row reports the same layout resource id as its view type.
      /// </summary>
      public override int GetItemViewType(int position)
      {
        return Client.Android.Resource.Layout.app_alert_list_item;
      }

      /// <summary>
      /// Fills the title, message and timestamp views of the given row. A null item or a missing
      /// view is skipped, and the row is still returned.
      /// </summary>
      public override View PopulateView(int iPosition, View oView, ViewGroup parent)
      {
        Logger.Trace("[RangerAppAlertsFragment:AppEventListAdapter:PopulateView] iPosition=" + iPosition);

        AppAlert oItem = this[iPosition];

        if (oItem != null)
        {
          Logger.Trace("[RangerAppAlertsFragment:AppEventListAdapter:PopulateView] oItem=" + oItem);

          TextView oTitleTextView = oView.FindViewById<TextView>(Client.Android.Resource.Id.lblTitle);
          if (oTitleTextView != null)
          {
            oTitleTextView.Text = oItem.Title.ForceString();
          }

          TextView oMessageTextView = oView.FindViewById<TextView>(Client.Android.Resource.Id.lblMessage);
          if (oMessageTextView != null)
          {
            oMessageTextView.Text = oItem.Message.ForceString();
          }

          TextView oTimestampTextView = oView.FindViewById<TextView>(Client.Android.Resource.Id.lblTimestamp);
          if (oTimestampTextView != null)
          {
            // Reads like "ID #42 created " followed by the abbreviated weekday, month and day,
            // then a 12-hour time with seconds and AM/PM, with @ kept as a literal between date
            // and time.
            oTimestampTextView.Text = "ID #" + oItem.AppAlertInternalID + " created " + oItem.CreatedDate.ToString("ddd, MMM d @ h:mm:ss tt");
          }
        }
        Logger.Trace("[RangerAppAlertsFragment:AppEventListAdapter:PopulateView] Done");
        return oView;
      }
      #endregion
    }
    #endregion
  }
}
