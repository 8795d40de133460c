/*
 * Main menu of the lot manager app. PopulateList builds seven fixed menu entries, tags each with a
 * ListOption value as its Id, and binds them to the list view through MainListAdapter. The click
 * handler set up in UfInitializeForm reads the tapped item's Id, casts it back to ListOption and
 * starts the matching screen, so the enum is the only link between list rows and their
 * destinations.
 */
using System;
using System.Collections.Generic;
using Android.Bluetooth;
using Android.Content;
using Android.Net.Wifi;
using Android.Text.Format;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI.ViewCoordination;
using QuameFen.LotManager.Droid.UI.Admit;
using QuameFen.LotManager.Droid.UI.Discharge;
using QuameFen.LotManager.Droid.UI.InventoryCheck;
using QuameFen.LotManager.Droid.UI.Logout;
using QuameFen.LotManager.Droid.UI.Preference;
using QuameFen.LotManager.Droid.UI.Search;
using QuameFen.Shared.Core.Models.LotManager;
using QuameFen.Shared.Droid.UI.Main;

namespace QuameFen.LotManager.Droid.UI.Main
{
  public class MainFragment : RangerMainFragment
  {
    /// <summary>
    /// Values are stored as int Ids on menu items and cast back on click, so the members run 0 to 6
    /// in declaration order; reordering them keeps the mapping consistent because both sides use
    /// the enum.
    /// </summary>
    protected enum ListOption
    {
      Admit,
      Discharge,
      Search,
      Inventory,
      Settings,
      Advanced,
      Logout
    }

    //================================================================================================
    public override void UfInitializeForm(View view, Android.OS.Bundle savedInstanceState)
    {
      Logger.Trace("[MainFragment:UfInitializeForm]");

      try
      {
        // Looked up from the fragment's own root view, whereas PopulateList searches the activity;
        // both use the same resource id.
        var oListView = View.FindViewById<ListView>(Resource.Id.ranger_fragment_main_list);

        oListView.ItemClick += (sender, e) =>
        {
          // Clicks that EventLimiter reports as too soon for this list view are dropped entirely.
          if (!EventLimiter.IsEventTooSoon(oListView))
          {
            Logger.Trace("[MainFragment:UfInitializeForm:ItemClick] Position=" + e.Position.ToString());

            // Position indexes the adapter's data; an Id with no matching ListOption case falls
            // through the switch and nothing opens.
            MainListItem oListItem = ((MainListAdapter)oListView.Adapter)[e.Position];
            Logger.Trace("[MainFragment:UfInitializeForm:ItemClick] oListItem=" + oListItem);

            switch ((ListOption)oListItem.Id)
            {
              case ListOption.Admit:
                {
                  Activity.StartActivity(typeof(PendingActivity));
                }
                break;

              case ListOption.Discharge:
                {
                  Activity.StartActivity(typeof(DischargeableActivity));
                }
                break;

              case ListOption.Search:
                {
                  var intent = new Intent(Activity, typeof(QueryActivity));
                  // The search screen receives its mode as an int extra named SearchMode.
                  intent.PutExtra("SearchMode", (int)SearchMode.Search);
                  Activity.StartActivity(intent);
                }
                break;

              case ListOption.Inventory:
                {
                  Activity.StartActivity(typeof(ListCheckActivity));
                }
                break;

              case ListOption.Settings:
                {
                  Activity.StartActivity(typeof(LotManagerPreferenceActivity));
                }
                break;

              case ListOption.Advanced:
                {
                  Activity.StartActivity(typeof(QuameFen.Shared.Droid.UI.AppEvents.RangerAppEventsActivity));
                }
                break;

              case ListOption.Logout:
                {
                  Activity.StartActivity(typeof(LogoutActivity));
                }
                break;
            }
          }
        };
      }
      catch (Exception e)
      {
        Logger.Trace("[MainFragment:UfInitializeForm] EXCEPTION E=" + e.ToString());
      }
    }

    //================================================================================================
    public override async System.Threading.Tasks.Task UfPopulateForm()
    {
      Logger.Trace("[MainFragment:UfPopulateForm]");

      // Runs synchronously; this method awaits nothing.
      PopulateList();
    }

    protected void PopulateList()
    {
      ListView oListView = Activity.FindViewById<ListView>(Resource.Id.ranger_fragment_main_list);

      // If the list is not in the activity's layout, nothing is bound.
      if (oListView != null)
      {
        Logger.Trace("[MainFragment:InitiailizeList] Set Adapter");

        List<MainListItem> oList = new List<MainListItem>();

        oList.Add(new MainListItem()
        {
          Id = (int)ListOption.Admit,
          ImageId1 = Resource.Drawable.main_menu_admit,
          Line1 = "Admit / Pending",
          Line2 = "Add vehicles to the lot"
        });

        oList.Add(new MainListItem()
        {
          Id = (int)ListOption.Discharge,
          ImageId1 = Resource.Drawable.main_menu_discharge,
          Line1 = "Discharge",
          Line2 = "Remove vehicles from the lot"
        });

        oList.Add(new MainListItem()
        {
          Id = (int)ListOption.Search,
          ImageId1 = Resource.Drawable.main_menu_search,
          Line1 = "Search",
          Line2 = "Look-up an exising vehicle to update its condition"
        });

        oList.Add(new MainListItem()
        {
          Id = (int)ListOption.Inventory,
          ImageId1 = Resource.Drawable.main_menu_inventory,
          Line1 = "Inventory",
          Line2 = "Walk the lot to verify the location and condition of every vehicle"
        });

        oList.Add(new MainListItem()
        {
          Id = (int)ListOption.Settings,
          ImageId1 = Resource.Drawable.main_menu_settings,
          Line1 = "Settings",
          Line2 = "Options and configuration"
        });

        oList.Add(new MainListItem()
        {
          Id = (int)ListOption.Advanced,
          ImageId1 = Resource.Drawable.main_menu_advanced,
          Line1 = "Advanced",
          Line2 = "View the application event log"
        });

        oList.Add(new MainListItem()
        {
          Id = (int)ListOption.Logout,
          ImageId1 = Resource.Drawable.main_menu_logout,
          Line1 = "Logout",
          Line2 = "Disconnect from " + Resources.GetString(Resource.String.entity_shortname)
        });

        Logger.Trace("[MainFragment:PopulateList] Set Adapter");

        // A new adapter replaces any previous one each time the form populates, so repeated
        // population does not duplicate entries.
        oListView.Adapter = new MainListAdapter()
        {
          AdapterData = oList,
          AdapterContext = Activity
        };
      }
    }
  }
}
