/*
 * Shows a two-row status list: the user's login details from configuration, and the last
 * picture-upload summary from the background upload model. StatusActivity only sets its title and
 * inflates a layout; StatusFragment does the data work. RefreshList runs on population and from
 * the refresh menu item. It switches the view coordinator to the activity indicator and gathers
 * the items on a thread-pool thread. Back on the UI thread, it turns each StatusItem into a
 * three-key row bound through a SimpleAdapter and switches back to the list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using TinyIoC;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Runtime;

using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;

using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Messenger;
using QuameFen.Shared.Core.Models.Dropbox;
using QuameFen.Shared.Droid.UI.Common;
using BririDex.Shared.Core.Diagnostics;


namespace QuameFen.LotManager.Droid.UI.Status
{
  /// <summary>
  /// Because orientation and screen size are handled here, rotating the device does not recreate
  /// the activity.
  /// </summary>
  [Activity(Label = "@string/status_activity_title"
    , ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize
    )]

  public class StatusActivity : BaseFragmentActivity
  {
    public override void UfInitializeScreen(Bundle oBundle)
    {
      Logger.Trace("[StatusActivity:UfInitializeScreen]");

      ActionBar.Title = Resources.GetString(Resource.String.status_activity_title);

      SetContentView(Resource.Layout.StatusActivity);
    }
    public override async Task UfPopulateScreen()
    {
      Logger.Trace("[StatusActivity:UfPopulateScreen]");
    }

    public override void UfPauseScreen()
    {
      Logger.Trace("[StatusActivity:UfPauseScreen]");
    }

    public override void UfCleanupScreen()
    {
      Logger.Trace("[StatusActivity:UfCleanupScreen]");
    }
  }

  public class StatusFragment : BaseFragment
  {
    /// <summary>
    /// These keys link each row dictionary to the adapter's from-array, so CreateListItem and
    /// PopulateList must use the same three keys.
    /// </summary>
    protected const string LIST_ADAPTER_TEXT_LINE_1 = "txt1";
    protected const string LIST_ADAPTER_TEXT_LINE_2 = "txt2";
    protected const string LIST_ADAPTER_TEXT_LINE_3 = "txt3";

    protected class StatusItem
    {
      public string Line1 { get; set; }
      public string Line2 { get; set; }
      public string Line3 { get; set; }
    }

    /// <summary>
    /// Switches between the list and the loading indicator so that only one of them shows at a
    /// time.
    /// </summary>
    protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();

    // -------------------------------------------------------------------------
    #region Override BaseFragment

    public override View UfPrepareForm(Android.Views.LayoutInflater oInflater, Android.Views.ViewGroup oContainer, Android.OS.Bundle oBundle)
    {
      Logger.Trace("[StatusFragment:UfPrepareForm]");
      return oInflater.Inflate(Resource.Layout.StatusFragmentList, oContainer, false);
    }

    public override void UfInitializeForm(View view, Bundle savedInstanceState)
    {
      Logger.Trace("[StatusFragment:UfInitializeForm]");

      ActivityIndicatorBuilder oActivityIndicator = new RangerActivityIndicatorBuilder(View).SetTopLabel("Loading").SetBottomLabel("Please Wait...");

      m_oViewCoordinator.PlatformNavigation = new AndroidNavigation() { Activity = (BaseFragmentActivity)Activity };
      m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content, new AndroidView() { View = View.FindViewById(Resource.Id.StatusFragment_List) }, true));
      m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity, new AndroidView() { View = View.FindViewById(Resource.Id.ActivityIndicator) }, false));

      // The screen starts on the list; RefreshList switches to the indicator while loading.
      m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
    }

    public override async Task UfPopulateForm()
    {
      Logger.Trace("[StatusFragment:UfPopulateForm]");

      // Not awaited: RefreshList returns at once, and the list fills in later on the UI thread.
      RefreshList();
    }

    protected override bool HasActionBarMenu()
    {
      return true;
    }

    protected override int GetActionBarMenu()
    {
      return Resource.Menu.Status;
    }

    protected override bool HandleActionBarMenu(IMenuItem oItem)
    {
      bool bHandled = false;

      Logger.Trace("[StatusFragment:HandleActionBarMenu]");

      if (oItem.ItemId == Resource.Id.MenuItem_Status_Refresh)
      {
        RefreshList();

        bHandled = true;
      }

      return bHandled;
    }

    protected void RefreshList()
    {
      // Makes sure ShowGroup, which changes views, runs on the UI thread whichever thread called
      // RefreshList.
      Activity.RunOnUiThread(() =>
      {
        m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);

        // Loading runs on a pool thread so the configuration reads do not hold up the UI.
        System.Threading.ThreadPool.QueueUserWorkItem(
          async (cb) =>
          {
            List<StatusItem> oStatusItems = await GetListItems();

            // Activity is read once into a local because the fragment may be detached while
            // loading; if it is, the results are dropped.
            Activity oActivity = Activity;
            if (oActivity == null)
              return;
            oActivity.RunOnUiThread(() =>
            {
              // Checked again because the fragment can be detached between posting this callback
              // and running it.
              if (Activity == null)
                return;
              this.PopulateList(oStatusItems);
              m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
            });
          }
        );
      });
    }

    protected async Task<StatusItem> GetUserStatus()
    {
      string sLine1 = "Login";
      string sLine2 = "";
      string sLine3 = "";

      ConfigurationDataModel oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();
      string sTowCompany = await oConfigDB.Get<string>("CompanyName");
      string sUserName = await oConfigDB.Get<string>("UserName");
      long lSessionID = await oConfigDB.Get<long>("SessionID");

      // Line2 holds two text lines separated by a newline, so a single row shows both the company
      // and the user name.
      sLine2 = "Company: " + sTowCompany + "\nUsername: " + sUserName;
      sLine3 = "Session: " + lSessionID.ToString();
      return new StatusItem { Line1 = sLine1, Line2 = sLine2, Line3 = sLine3 };
    }


    protected StatusItem GetCloudStorateStatus()
    {
      string sLine1 = "Picture Upload";
      string sLine2 = "";
      string sLine3 = "";

      // Dropbox Stats
      CloudStorageEventMessage.UploadSummary oLastUploadSummary = null;
      DropboxBackgroundModel oDropboxBackgroundModel = TinyIoCContainer.Current.Resolve<DropboxBackgroundModel>();
      if (oDropboxBackgroundModel != null)
        oLastUploadSummary = oDropboxBackgroundModel.GetLastUploadSummary();

      // When there is no summary yet, Line2 and Line3 stay empty and only the heading shows.
      if (oLastUploadSummary != null)
      {
        sLine2 = "Last Connection: " + oLastUploadSummary.DateTime.ToString();
        // Example: 1 uploaded and 3 pending give "Uploaded: 1 picture" and "Pending: 3 pictures";
        // only a count of exactly 1 drops the s.
        sLine3 = "Uploaded: " + oLastUploadSummary.SuccessCount.ToString() + " picture" + (oLastUploadSummary.SuccessCount == 1 ? "" : "s")
            + "\n" + "Pending: " + oLastUploadSummary.PendingCount.ToString() + " picture" + (oLastUploadSummary.PendingCount == 1 ? "" : "s");
      }

      return new StatusItem { Line1 = sLine1, Line2 = sLine2, Line3 = sLine3 };
    }

    /// <summary>
    /// The order of the adds sets the row order: user status first, then uploads.
    /// </summary>
    protected async Task<List<StatusItem>> GetListItems()
    {
      List<StatusItem> oList = new List<StatusItem>();

      oList.Add(await GetUserStatus());
      oList.Add(GetCloudStorateStatus());

      return oList;
    }

    protected IDictionary<string, object> CreateListItem(string sLine1, string sLine2, string sLine3)
    {
      // A JavaDictionary is used because SimpleAdapter reads each row as a Java map.
      IDictionary<string, object> oDictionary = new JavaDictionary<string, object>();

      oDictionary.Add(LIST_ADAPTER_TEXT_LINE_1, sLine1);
      oDictionary.Add(LIST_ADAPTER_TEXT_LINE_2, sLine2);
      oDictionary.Add(LIST_ADAPTER_TEXT_LINE_3, sLine3);

      Logger.Trace("[ListCheckFragment:CreateTwoLineItem] oDictionary=" + oDictionary.ToString());
      return oDictionary;
    }

    protected void PopulateList(List<StatusItem> oStatusItems)
    {
      using (JavaList<IDictionary<string, object>> oData = new JavaList<IDictionary<string, object>>())
      {
        // A null list gives an adapter with no rows rather than an error.
        if (oStatusItems != null)
        {
          foreach (StatusItem oStatusItem in oStatusItems)
            oData.Add(CreateListItem(oStatusItem.Line1, oStatusItem.Line2, oStatusItem.Line3));
        }

        Logger.Trace("[ListCheckFragment:InitiailizeList] oData=" + oData.ToString());

        SimpleAdapter oAdapter = new SimpleAdapter(Activity, oData, Resource.Layout.ListView_Item_ThreeLine
            , new string[] { LIST_ADAPTER_TEXT_LINE_1, LIST_ADAPTER_TEXT_LINE_2, LIST_ADAPTER_TEXT_LINE_3 }
            , new int[] { Resource.Id.ListItemThreeLine_Text1, Resource.Id.ListItemThreeLine_Text2, Resource.Id.ListItemThreeLine_Text3 });

        // Looked up through the activity rather than the fragment's own View; if the list is not
        // found, the adapter is built but never attached.
        ListView oListView = Activity.FindViewById<ListView>(Resource.Id.StatusFragment_List);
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
