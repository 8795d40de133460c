/*
 * Shows a vehicle's condition entries either as a tappable diagram or as a list, loading them in
 * the background. UfInitializeForm registers three view groups with the coordinator (list,
 * diagram, activity indicator) and wires the toggle button and list-row clicks. UfPopulateForm and
 * the Refresh menu item both call PerformListCondition. It remembers the content view, shows the
 * indicator, and runs ListConditionExecute on a thread-pool thread. On success the results go to
 * m_oSearchResults and the item manager, and the diagram and list are rebuilt on the UI thread
 * before the saved view returns; on failure an alert is shown. A list row, a diagram tap or the
 * Add menu item fills the VehicleConditionModel resolved from TinyIoC and opens
 * ConditionItemSaveActivity.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Database;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Core.UI.ViewCoordination.Dispatcher;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;
using QuameFen.LotManager.Droid.UI.Common;
using QuameFen.LotManager.Droid.UI.Vehicle.Condition.ItemManagement;
using QuameFen.Shared.Core.CodeTables;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.LotManager;
using QuameFen.Shared.Core.Models.LotManager.Vehicle.Condition;
using QuameFen.Shared.Droid.UI.Common;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TinyIoC;
using static BririDex.Shared.Core.Utilities.StringUtilities;

namespace QuameFen.LotManager.Droid.UI.Vehicle.Condition
{
    /// <summary>
    /// Implements View.IOnTouchListener so SetImageView can register the fragment itself as the
    /// diagram image's touch handler.
    /// </summary>
    public class ConditionFragment: BaseFragment, View.IOnTouchListener
    {
        #region Protected Methods

        #endregion Protected Methods

        #region Common Methods
        #endregion Common Methods

        #region BaseFragment Methods
        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[ConditionFragment:UfPrepareForm]");
            // Inflates with attachToRoot false because the fragment host adds the returned view to
            // oContainer itself.
            return oInflater.Inflate(Resource.Layout.ConditionFragment, oContainer, false);
        }

        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[ConditionFragment:UfInitializeForm]");

            // The manager must exist before the first load finishes, because ListConditionSuccess,
            // SetImageView and OnTouch all use it.
            m_oConditionItemManager = new ConditionItemManager();
            RangerActivityIndicatorBuilder oActivityIndicatorBuilder = new RangerActivityIndicatorBuilder(View).SetTopLabel("Searching").SetBottomLabel("Please Wait...");

            // The cast throws InvalidCastException if the hosting activity is not a
            // BaseFragmentActivity.
            m_oViewCoordinator.PlatformNavigation = new AndroidNavigation() { Activity = (BaseFragmentActivity)Activity };
            // mDimsProgress is in both the list and the diagram groups, so it stays visible
            // whichever content view is shown.
            m_oViewCoordinator.AddInferHidden( new CoordinatedViewGroup<VehicleConditionViewType>(
                VehicleConditionViewType.ListContent,
                new List<IPlatformView> { new AndroidView() { View = View.FindViewById(Resource.Id.mListView) },
                                          new AndroidView() { View = View.FindViewById(Resource.Id.mDimsProgress) }},
                true));
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<VehicleConditionViewType>(
                VehicleConditionViewType.ImageContent,
                new List<IPlatformView> { new AndroidView() { View = View.FindViewById(Resource.Id.mImageScroller) },
                                          new AndroidView() { View = View.FindViewById(Resource.Id.mDimsProgress) }},
                true ));

            // This group holds only the loading indicator; PerformListCondition switches to it
            // while a load runs.
            m_oViewCoordinator.AddInferHidden( new CoordinatedViewGroup<VehicleConditionViewType>(
                VehicleConditionViewType.Activity,
                new AndroidView() { View = View.FindViewById(Resource.Id.mActivityIndicator) },
                false ));

            // Starting on the diagram matches the default of m_eSavedContentView, so the first
            // load returns to this same view.
            m_oViewCoordinator.ShowGroup( VehicleConditionViewType.ImageContent );

            Button oButtonToggle = View.FindViewById<Button>( Resource.Id.mButtonToggle );
            if( oButtonToggle != null )
            {
                oButtonToggle.Click += ( a, c ) =>
                {
                    // Clicks that the limiter reports as too soon after a previous one are
                    // dropped.
                    if( !EventLimiter.IsEventTooSoon( oButtonToggle ) )
                    {
                        Logger.Trace( "[ConditionFragment:UfInitializeForm:Click] Toggle Clicked!" );
                        // Any view other than the diagram, including the loading indicator,
                        // switches to the diagram. The label is set to name the view the next tap
                        // will show. A tap during a load does not change m_eSavedContentView, so
                        // the load's end still restores the view saved before it started.
                        if( m_oViewCoordinator.CurrentID == VehicleConditionViewType.ImageContent )
                        {
                            m_oViewCoordinator.ShowGroup( VehicleConditionViewType.ListContent );
                            oButtonToggle.Text = "SHOW DIAGRAM";
                        }
                        else
                        {
                            m_oViewCoordinator.ShowGroup( VehicleConditionViewType.ImageContent );
                            oButtonToggle.Text = "SHOW LIST";
                        }
                    }
                };
            }

            ListView oListView = View.FindViewById<ListView>( Resource.Id.mListView );
            if( oListView != null )
            {
                oListView.ItemClick += ( sender, e ) =>
                {
                    // e.Position indexes m_oSearchResults directly. This works because
                    // PopulateList adds exactly one row per result, in order, even for a result
                    // that fails to format.
                    if( !EventLimiter.IsEventTooSoon( oListView ) )
                    {
                        Logger.Trace( "[ConditionFragment:UfInitializeForm:ItemClick] Position=" + e.Position );
                        ConditionResult oResult = null;
                        // A null list or an out-of-range position throws; the exception is
                        // swallowed and oResult stays null, so the click does nothing.
                        try
                        {
                            oResult = m_oSearchResults[e.Position];
                        }
                        catch( Exception )
                        {
                            //DON'T CARE
                        }

                        if( oResult != null )
                        {
                            Logger.Trace( "[ConditionFragment:UfInitializeForm] = = = = = = = = === = = = = = = = = === = = = = = = = === = =" );
                            // The numeric ID is stored as a string. NavigateToEdit then writes the
                            // same four values to the model again through PopulateModel.
                            VehicleConditionModel oModel = TinyIoCContainer.Current.Resolve<VehicleConditionModel>();
                            oModel.Notes = oResult.Notes;
                            oModel.DamageLevel = oResult.DamageLevel;
                            oModel.ID = oResult.ID.ToString();
                            oModel.Section = oResult.Section;
                            NavigateToEdit(  oModel.ID, oModel.Section, oModel.DamageLevel, oModel.Notes );
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Returns once the load has been queued; the results arrive later on a pool thread, so the
        /// returned task finishing does not mean the data is loaded.
        /// </summary>
        public override async Task UfPopulateForm()
        {
            Logger.Trace( "[ConditionFragment:UfPopulateForm]" );
            PerformListCondition();
        }
        #endregion BaseFragment Methods

        protected void NavigateToEdit(string sID, string sSection, string sDamageLevel, string  sNotes )
        {
            // The model is filled before StartActivity so its values are already set when the edit
            // screen opens.
            PopulateModel( sID, sSection, sDamageLevel, sNotes);
            Logger.Trace( "[ConditionFragment:NavigateToEdit] Move to Edit Screen" );
            var intent = new Intent( Activity, typeof( ConditionItemSaveActivity ) );
            StartActivity( intent );
        }

        /// <summary>
        /// GetX and GetY are relative to the touched view, so the coordinates are view pixels, not
        /// source-image pixels. Only the Up action does anything. Returning true for every action,
        /// Down included, keeps the view delivering the rest of the gesture and consumes it.
        /// </summary>
        public bool OnTouch( View v, MotionEvent oEvent )
        {
            Logger.Trace( "[ConditionFragment:OnTouch]" );
            MotionEventActions iAction = oEvent.Action;
            int iTouchX = (int)oEvent.GetX();
            int iTouchY = (int)oEvent.GetY();
            Logger.Trace( "[ConditionFragment:OnTouch] iTouchX=" + iTouchX );
            Logger.Trace( "[ConditionFragment:OnTouch] iTouchY=" + iTouchY );

            switch( iAction )
            {
                case MotionEventActions.Down:   
                    break;
                case MotionEventActions.Up:
                    int iTouchColor;
                    try
                    {
                        // The colour is read from mImageHotspot at the coordinates of the touch on
                        // the image view. A tap lands on the right region only if the two views
                        // are the same size and position.
                        iTouchColor = GetHotspotColor( Resource.Id.mImageHotspot, iTouchX, iTouchY);
                    }
                    catch( Java.Lang.IllegalArgumentException )
                    {
                        // A release outside the image has no pixel to read, so the tap does nothing.
                        break;
                    }
                    Logger.Trace("[ConditionFragment:OnTouch] iTouchColor=0x" + iTouchColor.ToString("X"));
                    Logger.Trace( "[ConditionFragment:OnTouch] iTouchColor=" + new Android.Graphics.Color(iTouchColor).ToString() );
                    Logger.Trace( "[ConditionFragment:OnTouch] Color.Blue=0x" + Android.Graphics.Color.Blue.ToArgb().ToString( "X" ) );
                    Logger.Trace( "[ConditionFragment:OnTouch] Color.Green=0x" + Android.Graphics.Color.Green.ToArgb().ToString( "X" ) );

                    // A null result means the colour chosen no item, and the tap does nothing
                    // more. Otherwise the item's values open the edit screen, with its
                    // VehicleSection turned into text by ToString.
                    ConditionItem oConditionItem = m_oConditionItemManager.ToggleConditionItem( new Android.Graphics.Color( iTouchColor ) );
                    if( oConditionItem != null )
                    {
                        NavigateToEdit( oConditionItem.ID, oConditionItem.Section.ToString(), oConditionItem.DamageLevel, oConditionItem.Notes );
                    }
                    break;
            }

            return true;
        }

        /// <summary>
        /// Returns the ARGB int of the view's rendered pixel at (x, y); for example, opaque blue
        /// comes back as 0xFF0000FF. The drawing cache is copied into a new bitmap before the cache
        /// is disabled, because disabling it destroys the cached bitmap. The copy is recycled once
        /// the pixel has been read. GetPixel throws IllegalArgumentException when x or y lies
        /// outside the bitmap, and OnTouch catches that.
        /// </summary>
        public int GetHotspotColor( int hotspotId, int x, int y )
        {
            Logger.Trace( "[ConditionFragment:GetHotspotColor]" );
            var img = Activity.FindViewById<ImageView>( hotspotId );
            img.DrawingCacheEnabled = true;
            Bitmap hotspots = Bitmap.CreateBitmap( img.DrawingCache );
            img.DrawingCacheEnabled = false;
            var pixel = hotspots.GetPixel( x, y );
            Logger.Trace( "[ConditionFragment:GetHotspotColor] iPixel=" + pixel );
            Logger.Trace( "[ConditionFragment:GetHotspotColor] iPixel=0x" + pixel.ToString("X") );
            hotspots.Recycle();
            hotspots = null;
            return pixel;
        }
        
        protected override bool HasActionBarMenu()
        {
            return true;
        }

        protected override int GetActionBarMenu()
        {
            return Resource.Menu.condition_actionbar;
        }

        /// <summary>
        /// Returns true only for Add and Refresh; any other item returns false.
        /// </summary>
        protected override bool HandleActionBarMenu( IMenuItem oItem )
        {
            bool bHandled = false;
            Logger.Trace( "[ConditionFragment:HandleActionBarMenu]" );

            switch( oItem.ItemId )
            {
                case Resource.Id.mActionBarMenu_AddCondition:
                    Logger.Trace( "[ConditionFragment:HandleActionBarMenu] Toggle Condition" );
                    // Empty strings clear all four model fields, so the edit screen opens with no
                    // existing entry's values.
                    NavigateToEdit( "", "", "", "" );
                    bHandled = true;
                    break;
                case Resource.Id.mActionBarMenu_Refresh:
                    Logger.Trace( "[ConditionFragment:HandleActionBarMenu] Refresh Condition List" );
                    // Uses the same load path as UfPopulateForm, including the indicator and the
                    // restoring of the saved view.
                    PerformListCondition();
                    bHandled = true;
                    break;
            }
            return bHandled;
        }

        /// <summary>
        /// Sets the fields on the model instance that the container resolves. All values are
        /// strings; they are empty when the call comes from the Add menu item.
        /// </summary>
        protected void PopulateModel(string sID, string sSection, string sDamageLevel, string sNotes )
        {
            VehicleConditionModel oVehicleConditionModel = TinyIoCContainer.Current.Resolve<VehicleConditionModel>();
            oVehicleConditionModel.Section = sSection;
            oVehicleConditionModel.DamageLevel = sDamageLevel;
            oVehicleConditionModel.ID = sID;
            oVehicleConditionModel.Notes = sNotes;
        }


        /// <summary>
        /// The current view is saved only when it is not the indicator. Without this check, a
        /// Refresh during a running load would save the indicator as the view to return to. The
        /// work item runs off the UI thread, so every later UI change is posted through
        /// RunOnUiThread.
        /// </summary>
        protected void PerformListCondition()
        {
            Logger.Trace( "[ConditionFragment:PerformListCondition]" );
            if( ListConditionPrepare() )
            {
                if( m_oViewCoordinator.CurrentID != VehicleConditionViewType.Activity )
                {
                    m_eSavedContentView = m_oViewCoordinator.CurrentID;
                }

                m_oViewCoordinator.ShowGroup( VehicleConditionViewType.Activity );

                ThreadPool.QueueUserWorkItem( o => ListConditionExecute() );
            }
        }

        /// <summary>
        /// The try block only sets the flag, so this returns true.
        /// </summary>
        protected bool ListConditionPrepare()
        {
            bool bSuccess = false;
            Logger.Trace( "[ConditionFragment:ListConditionPrepare]" );

            try
            {
                bSuccess = true;
            }
            catch( ArgumentException oException )
            {
                new AlertDialog.Builder( Activity )
                .SetTitle( "Condition Item Error" )
                .SetMessage( oException.Message )
                .SetPositiveButton( "OK", delegate ( object senderAlert, DialogClickEventArgs args )
                {
                    Logger.Trace( "[ConditionFragment:ListConditionPrepare] OK Pressed" );
                }).Show();
            }

            Logger.Trace( "[ConditionFragment:ListConditionPrepare] bSuccess=" + bSuccess );
            return bSuccess;
        }

        /// <summary>
        /// Runs on a pool thread, which has no synchronization context, so the code after the await
        /// also runs off the UI thread. The success and failure handlers must therefore post their
        /// own UI work.
        /// </summary>
        protected async Task<bool> ListConditionExecute()
        {
            Logger.Trace( "[ConditionFragment:ListConditionExecute]" );

            ConditionModel oConditionModel = new ConditionModel();
            Logger.Trace( "[ConditionFragment:ListConditionExecute] ===============================================================" );
            Logger.Trace( "[ConditionFragment:ListConditionExecute] Execute ListCondition..." );
            ExecuteResult<List<ConditionResult>> oResult = await oConditionModel.ExecuteList();
            Logger.Trace( "[ConditionFragment:ListConditionExecute] ...ListCondition Complete!!" );
            Logger.Trace( "[ConditionFragment:ListConditionExecute] ===============================================================" );
            Logger.Trace( "[ConditionFragment:ListConditionExecute] oResult=" + oResult );
            if( oResult.Success )
            {
                ListConditionSuccess( oResult.Result );
            }
            else
            {
                ListConditionFailure( oResult.ErrorCode, oResult.ErrorMessage );
            }

            return oResult.Success;
        }

        /// <summary>
        /// m_oSearchResults and the manager are updated on the background thread before the UI
        /// posts, so the drawable and the list both use the new results. Posts from RunOnUiThread
        /// run in the order they are queued. SetImageView's post shows the diagram first; this post
        /// then restores the saved view, for example ListContent if the user was on the list when
        /// Refresh was pressed.
        /// </summary>
        protected void ListConditionSuccess( List<ConditionResult> oResults )
        {
            Logger.Trace( "[ConditionFragment:ListConditionSuccess]" );

            m_oSearchResults = oResults;
            m_oConditionItemManager.UpdateCondition( oResults );


            SetImageView();
            Activity.RunOnUiThread( () =>
            {
                Logger.Trace( "[ConditionFragment:ListConditionSuccess] Populate the list" );
                PopulateList();
                m_oViewCoordinator.ShowGroup( m_eSavedContentView );
            });

        }
        /// <summary>
        /// The touch listener is set again on each load; each call replaces the previous one. The
        /// diagram group is shown even when the image view is not found.
        /// </summary>
        protected void SetImageView()
        {
            Activity.RunOnUiThread( () =>
            {
                Logger.Trace( "[ConditionFragment:SetImageView] On ui thread..." );
                ImageView oImageView = Activity.FindViewById<ImageView>( Resource.Id.mImageView );

                if( oImageView != null )
                {
                    Logger.Trace( "[ConditionFragment:SetImageView] Valid image view" );
                    oImageView.SetOnTouchListener( this );
                    Logger.Trace( "[ConditionFragment:SetImageView] Create layers" );
                    oImageView.SetImageDrawable( m_oConditionItemManager.BuildDrawable( Activity ) );
                    Logger.Trace( "[ConditionFragment:ListConditionSuccess] SET" );
                }
                // Shows the diagram even when the list was on screen before the load;
                // ListConditionSuccess's later post restores the saved view afterwards.
                m_oViewCoordinator.ShowGroup( VehicleConditionViewType.ImageContent );
            } );
        }

        protected void ListConditionFailure( int iErrorCode, string sErrorMessage )
        {
            Logger.Trace( "[ConditionFragment:ListConditionFailure]" );
            // When the handler reports that it dealt with the error code, nothing more happens
            // here, and the coordinator stays on whatever group it was showing.
            if( !WebServiceErrorHandler.Handled( Activity, iErrorCode ) )
            {
                Activity.RunOnUiThread( () =>
                {
                    new AlertDialog.Builder( Activity )
                    .SetTitle( "Condition Item Failure" )
                    .SetMessage( sErrorMessage )
                    .SetPositiveButton( "OK", delegate ( object senderAlert, DialogClickEventArgs args )
                    {
                        Logger.Trace( "[ConditionFragment:ListConditionFailure] OK Pressed" );
                    }).Show();

                    m_oViewCoordinator.ShowGroup( m_eSavedContentView );
                });
            }
        }

        /// <summary>
        /// Builds one row as a JavaDictionary so that Android's SimpleAdapter can read it. The keys
        /// must match the from-array in PopulateList, and the image value is a drawable resource
        /// ID.
        /// </summary>
        protected IDictionary<string, object> CreateListItem( int iImageResource, string sLine1, string sLine2, string sLine3, string sLine4 )
        {
            IDictionary<string, object> oDictionary = new Android.Runtime.JavaDictionary<string, object>();
            oDictionary.Add( LIST_ADAPTER_IMAGE, iImageResource );
            oDictionary.Add( LIST_ADAPTER_TEXT_LINE_1, sLine1 );
            oDictionary.Add( LIST_ADAPTER_TEXT_LINE_2, sLine2 );
            oDictionary.Add( LIST_ADAPTER_TEXT_LINE_3, sLine3 );
            oDictionary.Add( LIST_ADAPTER_TEXT_LINE_4, sLine4 );

            Logger.Trace( "[ConditionFragment:CreateListItem] oDictionary=" + oDictionary );
            return oDictionary;
        }

        /// <summary>
        /// Rebuilds the adapter from m_oSearchResults, with one row per result. A damage-level code
        /// maps to an icon; for example, a level whose code-table match has Code "30" gets
        /// cond_medium.
        /// </summary>
        protected void PopulateList()
        {
            Logger.Trace( "[ConditionFragment:PopulateList]" );
            ListView oListView = Activity.FindViewById<ListView>( Resource.Id.mListView );
            if( oListView != null )
            {
                VehicleConditionItemDamageLevelCodeTable oVehicleConditionItemDamageLevelCodeTable = new VehicleConditionItemDamageLevelCodeTable();
                VehicleSectionCodeTable oVehicleSectionCodeTable = new VehicleSectionCodeTable( false );
                Dictionary<string, int> oResourceCodeTable = new Dictionary<string, int>()
                {
                    {"10",  Resource.Drawable.cond_tiny },
                    {"20",  Resource.Drawable.cond_small },
                    {"30",  Resource.Drawable.cond_medium },
                    {"40",  Resource.Drawable.cond_large },
                    {"50",  Resource.Drawable.cond_vlarge },
                };

                using ( Android.Runtime.JavaList<IDictionary<string, object>> oData = new Android.Runtime.JavaList<IDictionary<string, object>>() )
                {
                    if( m_oSearchResults != null )
                    {
                        foreach( ConditionResult oResult in m_oSearchResults )
                        {
                            // A record that fails to format is logged and shown with its raw
                            // values, so each row index still matches m_oSearchResults.
                            try
                            {
                                Logger.Trace( "[ConditionFragment:PopulateList] ADD ITEM" );
                                int sDamageResourceValue = 0;
                                // An unknown code (KeyNotFoundException) or a failed match leaves
                                // the icon at 0, and the row is still added with its text.
                                try
                                {
                                    sDamageResourceValue = oResourceCodeTable[oVehicleConditionItemDamageLevelCodeTable.Match( oResult.DamageLevel ).Code];
                                }
                                catch( System.Exception )
                                {
                                    //DON'T CARE
                                }

                                // An exception from any lookup here, such as a section with no
                                // match, drops to the fallback row below.
                                oData.Add( CreateListItem( sDamageResourceValue, oVehicleSectionCodeTable.Match( oResult.Section ).Display,
                                    "Damage Level: " + oVehicleConditionItemDamageLevelCodeTable.Match( oResult.DamageLevel ).Display,
                                    "Notes: " + oResult.Notes,
                                    "Modified " + oResult.CreatedTimeFormatted.ToString() + " by " + oResult.LastModifiedBy ) );
                            }
                            catch( System.Exception oException )
                            {
                                Logger.Trace( "[ConditionFragment:PopulateList] EXCEPTION E=" + oException );
                                Logger.Trace( "[ConditionFragment:PopulateList] oResult=" + ForceString( oResult ) );
                                // The null-conditional reads cover a null entry in the list; the
                                // fourth line is left empty.
                                oData.Add( CreateListItem( 0, oResult?.Section,
                                    "Damage Level: " + oResult?.DamageLevel,
                                    "Notes: " + oResult?.Notes,
                                    "" ) );
                            }
                        }
                    }

                    Logger.Trace( "[ConditionFragment:PopulateList] oData=" + oData );
                    // Keys and view IDs pair up by position: img to mImageIcon, txt1 to
                    // mTextMessage, txt2 to mTextAddress, txt3 to mTextNotes and txt4 to
                    // mTextStatus.
                    SimpleAdapter oSimpleAdapter = new SimpleAdapter( Activity, oData,
                        Resource.Layout.ConditionListItem,
                        new String[] { LIST_ADAPTER_IMAGE, LIST_ADAPTER_TEXT_LINE_1, LIST_ADAPTER_TEXT_LINE_2, LIST_ADAPTER_TEXT_LINE_3, LIST_ADAPTER_TEXT_LINE_4 },
                        new int[] { Resource.Id.mImageIcon, Resource.Id.mTextMessage, Resource.Id.mTextAddress, Resource.Id.mTextNotes, Resource.Id.mTextStatus } );


                    if ( oListView != null )
                    {
                        Logger.Trace( "[ConditionFragment:PopulateList] Set Adapater" );
                        oListView.Adapter = oSimpleAdapter;
                        Logger.Trace("[ConditionFragment:PopulateList] Adapter has been set");
                    }
                }
            }
            Logger.Trace( "[ConditionFragment:PopulateList] Complete" );
        }


        /// <summary>
        /// Keys for the coordinator's view groups: the two content views and the loading indicator.
        /// </summary>
        protected enum VehicleConditionViewType
        {
            ListContent,
            ImageContent,
            Activity
        };

        /// <summary>
        /// Created together with the fragment, so it exists before UfInitializeForm registers the
        /// groups.
        /// </summary>
        protected ViewCoordinator<VehicleConditionViewType> m_oViewCoordinator = new ViewCoordinator<VehicleConditionViewType>();
        /// <summary>
        /// The content view to return to when a load ends; PerformListCondition sets it, and it
        /// starts as ImageContent.
        /// </summary>
        protected VehicleConditionViewType m_eSavedContentView = VehicleConditionViewType.ImageContent;
        protected ConditionItemManager m_oConditionItemManager;

        protected const string LIST_ADAPTER_IMAGE = "img";
        protected const string LIST_ADAPTER_TIME = "time";
        protected const string LIST_ADAPTER_TEXT_LINE_1 = "txt1";
        protected const string LIST_ADAPTER_TEXT_LINE_2 = "txt2";
        protected const string LIST_ADAPTER_TEXT_LINE_3 = "txt3";
        protected const string LIST_ADAPTER_TEXT_LINE_4 = "txt4";

        /// <summary>
        /// Null until the first successful load; it is written on a pool thread and read by row
        /// position in the list click handler.
        /// </summary>
        protected List<ConditionResult> m_oSearchResults;

        public int ClickCount { get; set; }
    }
}
