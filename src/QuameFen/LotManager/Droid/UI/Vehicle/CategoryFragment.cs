/*
 * Shows the list of vehicle detail categories and opens the one the user taps. PopulateList builds
 * the adapter rows and, in the same order, fills m_oDisplayedOptions, which the click handler
 * indexes by tapped position. If the activity has a main_content_frame, the matching fragment
 * replaces what is in that frame. Without the frame, the matching activity is started instead.
 * Status has no row and no action.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;


using BririDex.Shared.Core.Diagnostics; // Logger


using BririDex.Shared.Droid.UI;
using QuameFen.LotManager.Droid.UI.Vehicle.Condition;
using QuameFen.LotManager.Droid.UI.Vehicle.Description;
using QuameFen.LotManager.Droid.UI.Vehicle.History;
using QuameFen.LotManager.Droid.UI.Vehicle.Hold;
using QuameFen.LotManager.Droid.UI.Vehicle.Location;
using QuameFen.LotManager.Droid.UI.Vehicle.Note;
using QuameFen.LotManager.Droid.UI.Vehicle.Pictures;
using AndroidX.Fragment.App;

namespace QuameFen.LotManager.Droid.UI.Vehicle
{
  public class CategoryFragment : BaseFragment
  {
    #region --- CONSTANTS --- //
    /// <summary>
    /// The same keys are written into each row dictionary by CreateListItem and passed to the
    /// SimpleAdapter as its from-columns, so both sides must use these exact strings for the row
    /// views to bind.
    /// </summary>
    protected const string LIST_ADAPTER_IMAGE = "img1";
    protected const string LIST_ADAPTER_TEXT_LINE_1 = "txt1";
    protected const string LIST_ADAPTER_TEXT_LINE_2 = "txt2";
    #endregion --- CONSTANTS --- //

    #region --- BASE-FRAGMENT OVERRIDES --- //
    public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
    {
      Logger.Trace("[CategoryFragment:UfPrepareForm]");

      return oInflater.Inflate(Resource.Layout.vehicle_category_fragment, oContainer, false);
    }

    public override void UfInitializeForm(View view, Bundle savedInstanceState)
    {
      Logger.Trace("[CategoryFragment:UfInitializeForm]");

      try
      {
        ListView oListView = View.FindViewById<ListView>(Resource.Id.vehicle_category_fragment_list);
        if (null != oListView)
        {
          // Registered once during initialization. The handler runs later, on each tap, and reads
          // m_oDisplayedOptions as it is at that moment.
          oListView.ItemClick += (sender, e) =>
          {
            if (!EventLimiter.IsEventTooSoon(oListView))  // DEBOUNCE
            {
              Logger.Trace("[CategoryFragment:UfInitializeForm:ItemClick] Position=" + e.Position.ToString());

              // IF GOT-HERE, HAVE NOT DEBOUNCED...LOAD NEW PAGE                    
              ListOption eSelectedListOption = m_oDisplayedOptions[e.Position];
              Logger.Trace("[CategoryFragment:UfInitializeForm:ItemClick] eSelectedListOption=" + eSelectedListOption.ToString());

              bool bIsTablet = Resources.GetBoolean(Resource.Boolean.isTablet);
              Logger.Trace("[CategoryFragment:UfInitializeForm:ItemClick] bIsTablet=" + bIsTablet.ToString());

              // Whether this frame exists in the activity layout decides the path below: if it is
              // present, a fragment is swapped into it in place; if it is absent, a separate
              // activity is started.
              FrameLayout oDetails = Activity.FindViewById<FrameLayout>(Resource.Id.main_content_frame);
              if (null == oDetails)
              {
                Logger.Trace("[CategoryFragment:UfInitializeForm:ItemClick] >>> CONTAINER IS NULL");
              } // [ if ]
              else
              {
                Logger.Trace("[CategoryFragment:UfInitializeForm:ItemClick] >>> CONTAINER IS FOUND!!!!!!!");
              } // [ else ]

              AndroidX.Fragment.App.Fragment oFragment = null;
              Type t = null;

              // Worked case: tapping row 1 reads m_oDisplayedOptions[1], which PopulateList set to
              // ConditionSummary. That yields a SummaryFragment when the frame exists, or the
              // SummaryActivity type when it does not.
              switch (eSelectedListOption)
              {
                case ListOption.ConditionSummary:
                  if (null == oDetails)
                  {
                    t = typeof(Condition.SummaryActivity);
                  }
                  else
                  {
                    oFragment = new Condition.SummaryFragment();
                  }

                  break;
                case ListOption.ConditionItems:
                  if (null == oDetails)
                  {
                    t = typeof(Condition.ConditionActivity);
                  }
                  else
                  {
                    oFragment = new Condition.ConditionFragment();
                  }

                  break;
                case ListOption.Description:
                  if (null == oDetails)
                  {
                    t = typeof(Description.DescriptionActivity);
                  }
                  else
                  {
                    oFragment = new Description.DescriptionFragment();
                  }

                  break;
                case ListOption.History:
                  if (null == oDetails)
                  {
                    t = typeof(History.HistoryActivity);
                  }
                  else
                  {
                    oFragment = new History.HistoryFragment();
                  }

                  break;
                case ListOption.Holds:
                  if (null == oDetails)
                  {
                    t = typeof(Hold.HoldActivity);
                  }
                  else
                  {
                    oFragment = new Hold.HoldFragment();
                  }

                  break;
                case ListOption.Location:
                  if (null == oDetails)
                  {
                    t = typeof(Location.LocationActivity);
                  }
                  else
                  {
                    oFragment = new Location.LocationFragment();
                  }

                  break;
                case ListOption.Notes:
                  if (null == oDetails)
                  {
                    t = typeof(Note.NoteActivity);
                  }
                  else
                  {
                    oFragment = new Note.NoteFragment();
                  }

                  break;
                case ListOption.Pictures:
                  if (null == oDetails)
                  {
                    t = typeof(Pictures.PictureGridActivity);
                  }
                  else
                  {
                    oFragment = new Pictures.PictureGridFragment();
                  }

                  break;
                // Status leaves both oFragment and t null, so neither a transaction nor an
                // activity start happens.
                case ListOption.Status:
                  break;
              } // [ switch() ]

              // Replace removes whatever fragment is in the frame, for example the
              // ConditionFragment that CategoryActivity adds first. No back-stack entry is added,
              // so Back does not restore the previous fragment.
              if (null != oFragment)  // HANDLES TABLET REPLACEMENT
              {
                AndroidX.Fragment.App.FragmentTransaction oTransaction = Activity.SupportFragmentManager.BeginTransaction();
                oTransaction.Replace(Resource.Id.main_content_frame, oFragment);
                oTransaction.Commit();
              }

              if (t != null)
              {
                // The activity is started from its type alone, so it receives no intent extras
                // from this list.
                Activity.StartActivity(t);
              }
            }
          };
        } // [ if ]
      }
      catch (Exception ex)
      {
        // This catch only covers finding the list and attaching the handler. Exceptions thrown
        // inside the click handler happen later, on a tap, and are not caught here.
        Logger.Trace("[CategoryFragment:UfInitializeForm] EXCEPTION E=" + ex);
      }
    }

    /// <summary>
    /// Contains no await, so population runs synchronously within this call.
    /// </summary>
    public override async System.Threading.Tasks.Task UfPopulateForm()
    {
      Logger.Trace("[CategoryFragment:UfPopulateForm]");

      PopulateList();
    } // [ UfPopulateForm() ]
    #endregion --- BASE-FRAGMENT OVERRIDES --- //

    #region --- LIST MANAGEMENT --- //
    protected enum ListOption
    {
      ConditionSummary     ,
      ConditionItems       ,
      Description          ,
      History              ,
      Holds                ,
      Location             ,
      Notes                ,
      Pictures             ,
      Status               ,
    } // [ ListOption ]
    /// <summary>
    /// Maps a list row position to its category. It is cleared and refilled in PopulateList in step
    /// with the adapter rows; a row added without a matching entry here would shift every later tap
    /// to the wrong category.
    /// </summary>
    protected List<ListOption> m_oDisplayedOptions = new List<ListOption>();

    /// <summary>
    /// Uses JavaDictionary so that each row can be passed to the Java SimpleAdapter as a Java map
    /// keyed by the LIST_ADAPTER constants.
    /// </summary>
    protected IDictionary<string, object> CreateListItem(int iImageResource, string sLine1, string sLine2)
    {
      IDictionary<string, object> oDictionary = new JavaDictionary<string, object>();
      oDictionary.Add(LIST_ADAPTER_IMAGE, iImageResource);
      oDictionary.Add(LIST_ADAPTER_TEXT_LINE_1, sLine1);
      oDictionary.Add(LIST_ADAPTER_TEXT_LINE_2, sLine2);

      Logger.Trace("[CategoryFragment:CreateTwoLineItem] oDictionary=" + oDictionary.ToString());

      return oDictionary;
    } // [ CreateListItem() ]

    protected void PopulateList()
    {
      // The JavaList is wrapped in a using block, so its managed wrapper is disposed once the
      // adapter has been built and assigned.
      using (JavaList<IDictionary<string, object>> oData = new JavaList<IDictionary<string, object>>())
      {
        m_oDisplayedOptions.Clear();

        // Rows appear in this order, with Condition Items before Condition Summary even though the
        // enum lists them the other way round. Clicks map through this order, not through enum
        // values.
        oData.Add(CreateListItem(Resource.Drawable.button_abs_green, "Condition Items", "Scratches, dents, and other details"));
        m_oDisplayedOptions.Add(ListOption.ConditionItems);

        oData.Add(CreateListItem(Resource.Drawable.button_abs_green, "Condition Summary", "Drivable, overall damage"));
        m_oDisplayedOptions.Add(ListOption.ConditionSummary);

        oData.Add(CreateListItem(Resource.Drawable.button_abs_green, "Description", "Make, model, VIN, and barcode"));
        m_oDisplayedOptions.Add(ListOption.Description);

        oData.Add(CreateListItem(Resource.Drawable.button_abs_green, "History", "All updates related to the vehicle"));
        m_oDisplayedOptions.Add(ListOption.History);

        oData.Add(CreateListItem(Resource.Drawable.button_abs_green, "Holds", "Vehicles with a hold cannot leave the lot"));
        m_oDisplayedOptions.Add(ListOption.Holds);

        oData.Add(CreateListItem(Resource.Drawable.button_abs_green, "Location", "Lot, row, and slot"));
        m_oDisplayedOptions.Add(ListOption.Location);

        oData.Add(CreateListItem(Resource.Drawable.button_abs_green, "Notes", "Special messages related to the vehicle"));
        m_oDisplayedOptions.Add(ListOption.Notes);

        oData.Add(CreateListItem(Resource.Drawable.button_abs_green, "Pictures", "Photos of the vehicle"));
        m_oDisplayedOptions.Add(ListOption.Pictures);

        Logger.Trace("[CategoryFragment:InitiailizeList] oData=" + oData.ToString());

        SimpleAdapter oAdapter = new SimpleAdapter(Activity, oData, Resource.Layout.vehicle_category_fragment_list_item, new String[] { LIST_ADAPTER_IMAGE, LIST_ADAPTER_TEXT_LINE_1, LIST_ADAPTER_TEXT_LINE_2 },
            new int[] { Resource.Id.vehicle_category_fragment_list_item_image,
              Resource.Id.vehicle_category_fragment_list_item_text_line_1,
              Resource.Id.vehicle_category_fragment_list_item_text_line_2 });

        // Found through the activity rather than the fragment's View. If the list is not found, no
        // adapter is set and the list stays empty.
        ListView m_oVehicleManagementList = Activity.FindViewById<ListView>(Resource.Id.vehicle_category_fragment_list);
        if (null != m_oVehicleManagementList)
        {
          Logger.Trace("[CategoryFragment:InitiailizeList] Set Adapater");
          m_oVehicleManagementList.Adapter = oAdapter;
        }
      } // [ oData ]
    } // [ PopulateList() ]
    #endregion --- LIST MANAGEMENT --- //

  } // [ CategoryFragment ]

} // [ QuameFen.LotManager.Droid.UI.Vehicle ]
