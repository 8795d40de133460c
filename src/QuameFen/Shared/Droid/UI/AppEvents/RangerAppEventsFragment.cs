using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;  // ListView
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;

using QuameFen.Shared.Core.Models.AppEvents;
using QuameFen.Shared.Core.Database.Common.AppEvents;

using QuameFen.Shared.Droid.UI.Common;

using QuameFen.Shared.Core.UI.ContentViewer;
using BririDex.Shared.Droid.UI.Lists;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.UI.Alert;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.UI.Alert;

namespace QuameFen.Shared.Droid.UI.AppEvents
{
    /// <summary>
    /// Displays a list of all Application Events (AppEvent)
    /// </summary>
    public class RangerAppEventsFragment : BaseFragment
    {
        // ==================================================================
        // INTERNAL CLASS VARIABLES
        // ==================================================================
        protected ViewCoordinator<CoordinatedViewType> ViewCoordinator { get; set; }
        /// <summary>
        /// Null until the first Refresh completes. It is replaced as a whole on each refresh, and
        /// the item-click handler reads whichever list is current.
        /// </summary>
        protected List<AppEvent> AppEventList { get; set; }
        /// <summary>
        /// Set only after the first Refresh, so returning to the screen does not reload. Later
        /// reloads come from the refresh menu item.
        /// </summary>
        protected bool InitiallyPopulated { get; set; }



        // ==================================================================
        // CONSTRUCTOR:
        // ==================================================================
        /// <summary>
        /// The constructor method for the class.  Instantiates the view coordinator object.
        /// </summary>
        public RangerAppEventsFragment()
        {
            Logger.Trace("[RangerAppEventsFragment:RangerAppEventsFragment]");
            // Created here because UfInitializeForm registers view groups on it before anything is
            // shown.
            ViewCoordinator = new ViewCoordinator<CoordinatedViewType>();
        }


        // ==================================================================
        // REQUIRED ORC OVERRIDES ...  (CALLED BY BaseFragment)
        // ==================================================================
        /// <summary>
        /// Override to implement UI preparation including inflating the form from XML
        /// </summary>
        /// <param name="oInflater">The inflater</param>
        /// <param name="oContainer">The container</param>
        /// <param name="oBundle">The savedInstanceState</param>
        /// <returns>The view</returns>
        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[RangerAppEventsFragment:UfPrepareForm]");

            // Return do view inflation
            return oInflater.Inflate(Resource.Layout.appevents_fragment, oContainer, false);
        }
        
         
        /// <summary>
        /// Override to implement initial UI initialization and view coordination etc.
        /// </summary>
        /// <param name="view">The view</param>
        /// <param name="savedInstanceState">The savedInstanceState</param>
        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[RangerAppEventsFragment:UfInitializeForm]");
	
            // Set up notice
            new RangerActivityIndicatorBuilder(View).SetTopLabel("Loading").SetBottomLabel("Please Wait...");
	
            // Set up view coordination
            ViewCoordinator.PlatformNavigation = new AndroidNavigation{Activity = (BaseFragmentActivity) Activity};
            // Refresh switches between these two groups with ShowGroup, so both must be registered
            // before the first Refresh runs.
            ViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content,
                                                                                         new AndroidView {View = View.FindViewById(Resource.Id.list)}, true));
            ViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity,
                                                                                         new AndroidView {View = View.FindViewById(Resource.Id.indicator)}, false));
            // The list is shown first, and Refresh swaps in the indicator while it loads.
            ViewCoordinator.ShowGroup(CoordinatedViewType.Content);

            try { 
                // Configure the List View object
                // http://developer.android.com/guide/topics/ui/declaring-layout.html#AdapterViews
                // http://developer.android.com/reference/android/widget/AdapterView.html
                var oListView = View.FindViewById<ListView>(Resource.Id.list);
                // Attached once. The handler reads AppEventList when tapped, so it sees the most
                // recently refreshed list.
                oListView.ItemClick += (sender, e) => {
                    // Debounce
                    if (EventLimiter.IsEventTooSoon(oListView)) {
                        // Repeated taps within the limiter's window are dropped, so one tap opens
                        // only one dialog.
                        return;
                    }

                    // Show ITEM Details View
                    Logger.Trace("[RangerAppEventsFragment:UfInitializeForm:ItemClick] Position=" + e.Position.ToString());

                    AppEvent oCurrentEvent = null;
                    // A position outside the current list produces no dialog.
                    if (e.Position >= 0 && e.Position < AppEventList.Count) {
                        oCurrentEvent = AppEventList[e.Position];
		            } 

                    if (oCurrentEvent != null) {

                        // Built once and reused in both the prompt and the result alert: the
                        // subject, a newline, then the formatted id and time.
                        string sSummary = oCurrentEvent.Subject + "\n" + oCurrentEvent.GetFormattedIdAndDateTime();
                        
                        new AlertDialog.Builder(Activity)
                            .SetTitle("Upload")
                            .SetMessage("Upload this Event Log entry?\n\n" + sSummary)
                            .SetPositiveButton("Yes", async (senderAlert, args) => {
                                Logger.Trace("[RangerAppEventsFragment:UfInitializeForm:ItemClick] Yes Pressed");
                                var oAppEventModel = new AppEventModel();
                                // The subject is sent as its own argument, and the body is the
                                // description plus the id and time. The captured oCurrentEvent is
                                // the row that was tapped, even if the list is refreshed before
                                // Yes is pressed.
                                ExecuteResult oResult = await oAppEventModel.RemoteLog(oCurrentEvent.Subject, oCurrentEvent.Description + "\n" + oCurrentEvent.GetFormattedIdAndDateTime());
                                
                                // Notify the user
                                var oAlertManager = TinyIoC.TinyIoCContainer.Current.Resolve<IAlertManager<RangerAlertType>>();
                                // The same alert reports success or failure. When no alert manager
                                // is registered, the outcome is not shown.
                                if (oAlertManager != null) {
                                    oAlertManager.Notify("Upload " + (oResult.Success ? "Successful" : "Failed"), "Event Log entry:\n" + sSummary, RangerAlertType.Timed, AlertPriority.Normal);
                                }
                            })
                            .SetNegativeButton("No", (sender2, e2) => {
                                Logger.Trace("[RangerAppEventsFragment:UfInitializeForm:ItemClick] No Pressed");
                            })
                            .Show();	
		            }
                };
            } catch (Exception E) {
                // There was an exception
                Logger.Trace("[RangerAppEventsFragment:UfInitializeForm] EXCEPTION E=" + E.ToString());
            }
        }


        /// <summary>
        /// Override to implement setting values within UI elements
        /// </summary>
        public override async Task UfPopulateForm()
        {
            Logger.Trace("[RangerAppEventsFragment:UfPopulateForm]");
            // Generic "Wait" message first time, else re-use what we've got
            if (!InitiallyPopulated) {
                // The flag is set only after Refresh returns, so if Refresh throws, the next
                // populate call loads again.
                await Refresh();
                this.InitiallyPopulated = true;
            }
        }


	    /// <summary>
        /// Refresh
        /// 
        /// Retrieve the application events and repopulate the list.
        /// </summary>
    	protected async Task<bool> Refresh()
        {
            Logger.Trace("[RangerAppEventsFragment:Refresh]");
            // Generic "Wait" message first time, else re-use what we've got
            ViewCoordinator.ShowGroup(CoordinatedViewType.Activity);
            // Yields for half a second so the indicator can be drawn before the event query
            // starts.
            await Task.Delay(500);  // Give UI interface time to update

            AppEventList = await new AppEventModel().GetAppEvents(AppEventPriorityType.Verbose);

            var oListView = View.FindViewById<ListView>(Resource.Id.list);
            // A missing list view leaves the fetched events stored with no adapter, and the
            // content group is still shown.
            if (oListView != null) {
                // Populate the catalog adapter for display
                oListView.Adapter = new AppEventListAdapter() {
                    AdapterData = AppEventList,
                    AdapterContext = Activity
	            };
            }

            // Content is shown even when no list view was found, so the indicator does not stay up
            // after a completed load.
            ViewCoordinator.ShowGroup(CoordinatedViewType.Content);
            return true;
        }




        // ==================================================================
        // DERRIVED FRAGMENT METHOD OVERRIDES (To Load Menu Banner):
        // ==================================================================
        // Called inside of BaseFragment:
        protected override bool HasActionBarMenu()
        {
            return true;
        }
       
        
        protected override int GetActionBarMenu()
        {
            return Resource.Menu.log_fragment_menu;
        }


        protected override bool HandleActionBarMenu(IMenuItem oItem)
        {
            bool bIsHandled = false;
            Logger.Trace("[RangerAppEventsFragment:HandleActionBarMenu]");

            if (oItem.ItemId == Resource.Id.menu_refresh) {
                // Runs on the UI thread because Refresh touches views. The item is reported as
                // handled at once, before the reload finishes.
                Activity.RunOnUiThread(async () => {
                    // Reload with indicator
                    await Refresh();
                });
                bIsHandled = true;
            }

            return bIsHandled;
        }
        
        
        
        // ==================================================================
        // HELPER CLASS WITHIN A CLASS
        // ==================================================================
        /// <summary>
        /// The adapter to render the rows of the active list
        /// </summary>
        protected class AppEventListAdapter : BaseListCollectionAdapter<AppEvent>
        {
            // METHODS
            public override int GetItemViewType(int position)
            {
                // Single layout type
                return Resource.Layout.appevents_list_item_main;
            }
            
            /// <summary>
            /// Fills the row view passed in by the base adapter. Each text view is optional, and a
            /// null item returns the view as it was passed in.
            /// </summary>
            public override View PopulateView(int iPosition, View oView, ViewGroup parent)
            {
                Logger.Trace("[RangerAppEventsFragment:AppEventListAdapter:PopulateView] iPosition=" + iPosition.ToString());

                // Find the item (by position) within the array/List
 			    AppEvent oItem = this[iPosition];
 			    if (oItem != null) {
                    Logger.Trace("[RangerAppEventsFragment:AppEventListAdapter:PopulateView] oItem=" + oItem);

                    // Populate the subject field
                    var oTextView1 = oView.FindViewById<TextView>(Resource.Id.AppEventSubject);
                    if (oTextView1 != null) {
                        oTextView1.Text = StringUtilities.ForceString(oItem.Subject);
                    }

                    // Populate the description field
                    var oTextView2 = oView.FindViewById<TextView>(Resource.Id.AppEventDescription);
                    if (oTextView2 != null) {
                        oTextView2.Text = StringUtilities.ForceString(oItem.Description);
					}
				
                    // Populate the date time field
                    var oTextView3 = oView.FindViewById<TextView>(Resource.Id.AppEventDateTime);
                    if (oTextView3 != null) {
                        oTextView3.Text = oItem.GetFormattedIdAndDateTime();
                    }
			    }
 		
			    Logger.Trace("[RangerAppEventsFragment:AppEventListAdapter:PopulateView] Done");
 			    return oView;
 		}

	}
    }
}
