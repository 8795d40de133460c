/*
 * Loads a vehicle's hold records and shows them in a list, with a busy indicator while the request
 * runs. Setup wires a view coordinator that switches between the list and the indicator, and
 * attaches a click handler to the list. Populating, and the refresh menu item, both run
 * PerformHold, which queues HoldExecute on a thread-pool thread. HoldExecute calls HoldModel and
 * then hands off to HoldSuccess or HoldFailure, which switch back to the UI thread to change
 * views. The result list in m_oSearchResults is shared by the worker, the list builder and the
 * click handler.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;
using QuameFen.LotManager.Droid.UI.Common;
using QuameFen.Shared.Core.Common.Extensions;
using QuameFen.Shared.Core.Models.LotManager.Vehicle.Hold;
using QuameFen.Shared.Droid.UI.Common;

namespace QuameFen.LotManager.Droid.UI.Vehicle.Hold;

public class HoldFragment : BaseFragment
{
    protected const string LIST_ADAPTER_IMAGE = "img";
    protected const string LIST_ADAPTER_TIME = "time";
    /// <summary>
    /// The text-line keys are used twice: as dictionary keys in CreateListItem and as the "from"
    /// array for SimpleAdapter in PopulateList. The two uses must stay identical or the matching
    /// row fields show nothing.
    /// </summary>
    protected const string LIST_ADAPTER_TEXT_LINE_1 = "txt1";
    protected const string LIST_ADAPTER_TEXT_LINE_2 = "txt2";
    protected const string LIST_ADAPTER_TEXT_LINE_3 = "txt3";
    protected const string LIST_ADAPTER_TEXT_LINE_4 = "txt4";
    protected const string LIST_ADAPTER_TEXT_LINE_5 = "txt5";
    protected const string LIST_ADAPTER_TEXT_LINE_6 = "txt6";
    protected const string LIST_ADAPTER_TEXT_LINE_7 = "txt7";
    protected const string LIST_ADAPTER_TEXT_LINE_8 = "txt8";

    /// <summary>
    /// Null until the first successful load. It is replaced on each success from a worker thread,
    /// and click positions index into it directly, so its order has to match the adapter's row
    /// order.
    /// </summary>
    protected List<HoldResult>? m_oSearchResults;
    /// <summary>
    /// Keeps track of which coordinated view group is visible, so switching between the list and
    /// the busy indicator is a single ShowGroup call.
    /// </summary>
    protected readonly ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();

    public override View? UfPrepareForm(LayoutInflater oInflater, ViewGroup? oContainer, Bundle? oBundle)
    {
        Logger.Trace("[HoldFragment:UfPrepareForm]");

        // attachToRoot is false because the fragment host adds the returned view to the container;
        // attaching here as well would add it twice.
        View? oView = oInflater.Inflate(Resource.Layout.vehicle_hold_list, oContainer, false);
        return oView;
    }

    public override void UfInitializeForm(View? view, Bundle? savedInstanceState)
    {
        Logger.Trace("[HoldFragment:UfInitializeForm]");

        // ReSharper disable once UnusedVariable
        RangerActivityIndicatorBuilder oIndicatorBuilder = new RangerActivityIndicatorBuilder(View!).SetTopLabel("Searching").SetBottomLabel("Please Wait...");

        // The coordinator needs the hosting activity for navigation, and the cast requires the
        // host to be a BaseFragmentActivity or it throws.
        m_oViewCoordinator.PlatformNavigation = new AndroidNavigation()
        {
            Activity = (BaseFragmentActivity)Activity!
        };

        // The two groups are the list (Content) and the busy indicator (Activity). Both are looked
        // up from this fragment's own view, so this must run after UfPrepareForm has inflated the
        // layout.
        m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content, new AndroidView()
        {
            View = View!.FindViewById(Resource.Id.content_list)
        }, true));
        m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity, new AndroidView()
        {
            View = View!.FindViewById(Resource.Id.activity_indicator)
        }, false));

        // The indicator is shown straight away, so the screen shows progress instead of an empty
        // list before the first load finishes.
        m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);

        try
        {
            ListView? oListView = View!.FindViewById<ListView>(Resource.Id.content_list);
            if (oListView != null)
            {
                oListView.ItemClick += (sender, e) =>
                {
                    // EventLimiter drops clicks that arrive too soon after the previous one on
                    // this list, so a rapid double tap is handled once.
                    if (!EventLimiter.IsEventTooSoon(oListView))
                    {
                        Logger.Trace("[HoldFragment:UfInitializeForm:ItemClick] Position=" + e.Position);
                        HoldResult? oSelected = null;
                        try
                        {
                            // A null result list or a position past its end throws here. The
                            // exception is swallowed and oSelected stays null, so the click does
                            // nothing.
                            oSelected = m_oSearchResults![e.Position];
                        }
                        catch (Exception)
                        {
                            // ignored   
                        }

                        if (oSelected != null)
                        {
                            // A selected row currently just writes a separator to the trace log.
                            Logger.Trace("[HoldFragment:UfInitializeForm] = = = = = = = = === = = = = = = = = === = = = = = = = === = =");
                        }
                    }
                };
            }
        }
        catch (Exception oException)
        {
            Logger.Trace("[HoldFragment:UfInitializeForm] EXCEPTION E=" + oException);
        }
    }

    public override async Task UfPopulateForm()
    {
        Logger.Trace("[HoldFragment:UfPopulateForm]");
        // PerformHold starts the work in the background and returns at once, so this override
        // finishes before any data arrives.
        PerformHold();
    }

    protected void PerformHold()
    {
        Logger.Trace("[HoldFragment:PerformHold]");

        // HoldPrepare's try block only sets its flag, so as the code stands it returns true and
        // every call goes on to show the indicator and queue a load.
        if (HoldPrepare())
        {
            m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);
            // HoldExecute runs on a thread-pool thread. The Task it returns is dropped, so an
            // exception thrown inside it is not seen or logged here.
            ThreadPool.QueueUserWorkItem(o =>
            {
                HoldExecute();
            });
        }
    }

    protected bool HoldPrepare()
    {
        bool bSuccess = false;
        Logger.Trace("[HoldFragment:HoldPrepare]");
        try
        {
            bSuccess = true;
        }
        catch (ArgumentException oException)
        {
            new AlertDialog.Builder(Activity!).SetTitle("Hold Error").SetMessage(oException.Message)
                .SetPositiveButton("OK", (senderAlert, args) =>
                {
                    Logger.Trace("[HoldFragment:HoldPrepare] OK Pressed");
                }).Show();
        }

        Logger.Trace("[HoldFragment:HoldPrepare] bSuccess=" + bSuccess);

        return bSuccess;
    }

    /// <summary>
    /// Creates a new HoldModel for each call and awaits its result. After the await the code may
    /// still be on a background thread, which is why HoldSuccess and HoldFailure move their UI work
    /// onto the UI thread themselves.
    /// </summary>
    protected async Task<bool> HoldExecute()
    {
        Logger.Trace("[HoldFragment:HoldExecute]");

        HoldModel oModel = new HoldModel();
        Logger.Trace("[HoldFragment:HoldExecute] ===============================================================");
        Logger.Trace("[HoldFragment:HoldExecute] Execute Hold...");
        var oResult = await oModel.Execute();
        Logger.Trace("[HoldFragment:HoldExecute] ...Hold Complete!!");
        Logger.Trace("[HoldFragment:HoldExecute] ===============================================================");
        Logger.Trace("[HoldFragment:HoldExecute] oResult= " + oResult);
        // On success, Result is assumed non-null. On failure, the error code and message go to
        // HoldFailure.
        if (oResult.Success)
            HoldSuccess(oResult.Result!);
        else
            HoldFailure(oResult.ErrorCode, oResult.ErrorMessage!);

        return oResult.Success;
    }

    protected void HoldSuccess(List<HoldResult> oResults)
    {
        Logger.Trace("[HoldFragment:HoldSuccess]");

        // The results are stored before switching threads, so by the time PopulateList runs on the
        // UI thread it reads the new list.
        m_oSearchResults = oResults;

        // Views may only be touched on the UI thread; the list is rebuilt first and then the
        // content group replaces the indicator.
        Activity!.RunOnUiThread(() =>
        {
            Logger.Trace("[HoldFragment:HoldSuccess] Populate the list");

            // ReSharper disable once HeapView.BoxingAllocation
            // ReSharper disable once ImplicitlyCapturedClosure
            PopulateList();
            m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
        });
    }

    protected void HoldFailure(int iErrorCode, string sErrorMessage)
    {
        Logger.Trace("[HoldFragment:HoldFailure]");
        // The shared handler gets the first chance at the error code. Only codes it does not
        // handle get this screen's alert, and only then is the list shown again in place of the
        // indicator.
        if (!WebServiceErrorHandler.Handled(Activity!, iErrorCode))
        {
            Activity!.RunOnUiThread(() =>
            {
                // ReSharper disable once ImplicitlyCapturedClosure
                new AlertDialog.Builder(Activity!).SetTitle("Hold Failure").SetMessage(sErrorMessage)
                    .SetPositiveButton("OK", (senderAlert, args) => { Logger.Trace("[HoldFragment:HoldFailure] OK Pressed"); })
                    .Show();
                // This runs right after Show returns, because the dialog does not block, so the
                // list becomes visible behind the alert.
                m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
            });
        }
    }

    // ReSharper disable once ReturnTypeCanBeEnumerable.Local
    protected IDictionary<string, object> CreateListItem(string sLine1, string sLine2, string sLine3, string sLine4, string sLine5, string sLine6, string sLine7, string sLine8)
    {
        // ReSharper disable once SuggestVarOrType_BuiltInTypes
        IDictionary<string, object> oDictionary = new JavaDictionary<string, object>();
        // A JavaDictionary is used so the Java-side SimpleAdapter can read the row values. Each
        // key holds one of the eight display lines.
        oDictionary.Add(LIST_ADAPTER_TEXT_LINE_1, sLine1);
        oDictionary.Add(LIST_ADAPTER_TEXT_LINE_2, sLine2);
        oDictionary.Add(LIST_ADAPTER_TEXT_LINE_3, sLine3);
        oDictionary.Add(LIST_ADAPTER_TEXT_LINE_4, sLine4);
        oDictionary.Add(LIST_ADAPTER_TEXT_LINE_5, sLine5);
        oDictionary.Add(LIST_ADAPTER_TEXT_LINE_6, sLine6);
        oDictionary.Add(LIST_ADAPTER_TEXT_LINE_7, sLine7);
        oDictionary.Add(LIST_ADAPTER_TEXT_LINE_8, sLine8);

        Logger.Trace("[HoldFragment:CreateTwoLineItem] oDictionary=" + oDictionary);
        return oDictionary;
    }

    protected void PopulateList()
    {
        Logger.Trace("[HoldFragment:PopulateList]");

        // The list is looked up through the activity rather than the fragment's own view, so this
        // depends on content_list being reachable in the activity's view tree.
        ListView? oListView = Activity!.FindViewById<ListView>(Resource.Id.content_list);
        if (oListView != null)
        {
            using JavaList<IDictionary<string, object>> oData = new JavaList<IDictionary<string, object>>();

            // With no results yet, the adapter is still set with an empty data list, which clears
            // any rows shown before.
            if (m_oSearchResults != null)
            {
                foreach (HoldResult resultsTagStatus in m_oSearchResults)
                {
                    Logger.Trace("[HoldFragment:PopulateList] ADD ITEM");
                    // The first line is the bare account code; the other seven lines carry a text
                    // label in front of the value.
                    oData.Add(CreateListItem(resultsTagStatus.AccountCode,
                        "JobId: " + resultsTagStatus.JobID,
                        "Type: " + resultsTagStatus.Type,
                        "Status: " + resultsTagStatus.Status,
                        "Created By: " + resultsTagStatus.CreateName,
                        "Create Comments: " + resultsTagStatus.CreateComments,
                        "Release Comments: " + resultsTagStatus.ReleaseComments,
                        "Created: " + resultsTagStatus.CreateTimestampTzAdjusted));
                }
            }

            Logger.Trace("[HoldFragment:PopulateList] oData=" + oData);
            // SimpleAdapter pairs the two arrays by position: the value under key i goes into the
            // view with ID i, for example txt3 goes to content_hold_list_item_line_3. Both arrays
            // need the same length and order.
            SimpleAdapter oAdapter =
                new SimpleAdapter(Activity, oData, Resource.Layout.vehicle_hold_list_item,
                    new[] { LIST_ADAPTER_TEXT_LINE_1, LIST_ADAPTER_TEXT_LINE_2, LIST_ADAPTER_TEXT_LINE_3, LIST_ADAPTER_TEXT_LINE_4, LIST_ADAPTER_TEXT_LINE_5, LIST_ADAPTER_TEXT_LINE_6, LIST_ADAPTER_TEXT_LINE_7, LIST_ADAPTER_TEXT_LINE_8 },
                    new[] { Resource.Id.content_hold_list_item_line_1, Resource.Id.content_hold_list_item_line_2, Resource.Id.content_hold_list_item_line_3, Resource.Id.content_hold_list_item_line_4,
                        Resource.Id.content_hold_list_item_line_5, Resource.Id.content_hold_list_item_line_6, Resource.Id.content_hold_list_item_line_7, Resource.Id.content_hold_list_item_line_8 });

            if (oListView != null)
            {
                Logger.Trace("[HoldFragment:PopulateList] Set Adapater");
                oListView.Adapter = oAdapter;
                Logger.Trace("[HoldFragment:PopulateList] Adapter has been set");
            }
        }

        Logger.Trace("[HoldFragment:PopulateList] Complete");
    }

    protected override bool HasActionBarMenu()
    {
        return true;
    }

    protected override int GetActionBarMenu()
    {
        return Resource.Menu.global_refresh;
    }

    /// <summary>
    /// Only the refresh item is handled here; it reloads the holds the same way as the first load
    /// and returns true so the click is treated as consumed. Any other item returns false.
    /// </summary>
    protected override bool HandleActionBarMenu(IMenuItem oItem)
    {
        bool bReturn = false;

        Logger.Trace("[HoldFragment:HandleActionBarMenu]");
        if (oItem.ItemId == Resource.Id.action_bar_global_refresh)
        {
            Logger.Trace("[HoldFragment:HandleActionBarMenu] Refresh Notes");
            PerformHold();
            bReturn = true;
        }

        return bReturn;
    }
}
