/*
 * Shows a grid of image thumbnails whose URLs come from the DropboxBackgroundModel resolved from
 * TinyIoC, and opens RangerPicturePagerActivity at the tapped position. UfPrepareForm configures
 * the Universal Image Loader singleton and the display options, UfInitializeForm wires the
 * adapter, view coordinator and messenger subscriptions, and UfPopulateForm either starts a
 * background load or re-reads the model. The URL array m_sImageUrls is the state shared by the
 * loading thread and the adapter: the background work assigns it, then LoadUrlsComplete posts
 * NotifyDataSetChanged and the switch from loading indicator to grid onto the UI thread. Cloud
 * storage FileUploaded and FileCreated messages clear the array and repeat the load, and the
 * action bar's camera item launches the camera after a permission check.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TinyMessenger;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Messenger;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Core.Utilities;

using QuameFen.Shared.Core.Messenger;
using QuameFen.Shared.Core.Models.Dropbox;
using QuameFen.Shared.CloudStorage.Common.FileSystem;
using QuameFen.Shared.Droid.UI.Common.Pictures.UIL;
using QuameFen.Shared.Droid.Integration.Camera;

using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;

using TinyIoC;

using Com.Nostra13.Universalimageloader.Core;
using Com.Nostra13.Universalimageloader.Cache.Disc.Naming;
using Com.Nostra13.Universalimageloader.Core.Assist;
using Com.Nostra13.Universalimageloader.Core.Download;
using Com.Nostra13.Universalimageloader.Core.Listener;
using Com.Nostra13.Universalimageloader.Utils;

namespace QuameFen.Shared.Droid.UI.Common.Pictures
{
    /// <summary>
    /// Subclasses can change the pager launch, the post-upload step and the cloud file name type
    /// through the virtual members LaunchPagerActivity, FileUpdatedPostProcessing and
    /// GetCloudFileNameType.
    /// </summary>
    public class RangerPictureGridFragment : BaseFragment
    {
        /// <summary>
        /// Set in UfInitializeForm to the GridView with id gridview, whose adapter is
        /// m_oPictureGridImageAdapter.
        /// </summary>
        protected AbsListView m_oListView;
        /// <summary>
        /// One grid cell per entry. Null means not loaded yet or cleared for a reload:
        /// UfPopulateForm then starts a fresh load, and the adapter reports a count of 0.
        /// </summary>
        protected string[] m_sImageUrls;
        /// <summary>
        /// Toggles between the two groups registered in UfInitializeForm: Content, the grid, and
        /// Activity, the loading layout.
        /// </summary>
        protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();
        protected PictureGridImageAdapter m_oPictureGridImageAdapter;
        /// <summary>
        /// Built in UfPrepareForm and passed to every DisplayImage call in GetView, so it must be
        /// set before the grid asks for cell views.
        /// </summary>
        protected DisplayImageOptions m_oUilOptions;

        /// <summary>
        /// Null when nothing is subscribed, which lets UnsubscribeFromMessengerEvents run more than
        /// once without effect.
        /// </summary>
        protected List<TinyMessageSubscriptionToken> TinyMessageSubscriptionTokens { get; set; }

        /// <summary>
        /// Configures the image loader, which also empties its caches, then builds the display
        /// options and inflates the grid layout without attaching it to the container.
        /// </summary>
        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[RangerPictureGridFragment:UfPrepareForm]");
            //
            initImageLoader(this.Activity);
            //
            m_oUilOptions = new DisplayImageOptions.Builder()
            .ShowImageOnLoading(Resource.Drawable.empty_photo)
            .ShowImageForEmptyUri(Resource.Drawable.ic_empty) // resource or drawable
                .ShowImageOnFail(Resource.Drawable.ic_error) // resource or drawable
                .CacheInMemory(true)
                .CacheOnDisk(true)
                .ConsiderExifParams(true)
                .BitmapConfig(Android.Graphics.Bitmap.Config.Rgb565)
                .Build();
            //
            View oView = oInflater.Inflate(Resource.Layout.c_ranger_picture_grid, oContainer, false);
            //
            Logger.Trace("[RangerPictureGridFragment:UfPrepareForm] Done");
            //
            return oView;
        }

        /// <summary>
        /// Reads its views through the fragment's View, so the layout from UfPrepareForm must
        /// already be in place; it ends in the loading state with message subscriptions active.
        /// </summary>
        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[RangerPictureGridFragment:UfInitializeForm]");
            //
            Logger.Trace("[RangerPictureGridFragment:UfInitializeForm] Initialize Grid");
            m_oListView = View.FindViewById<GridView>(Resource.Id.gridview);
            m_oPictureGridImageAdapter = new PictureGridImageAdapter(this);
            m_oListView.Adapter = m_oPictureGridImageAdapter;
            // A tap that EventLimiter.IsEventTooSoon flags for this grid opens nothing; otherwise
            // the tapped position becomes the pager's start index.
            m_oListView.ItemClick += (sender, e) =>
            {
                if (!EventLimiter.IsEventTooSoon(this.m_oListView))
                {
                    LaunchPagerActivity(e.Position);
                }
            };
            //
            Logger.Trace("[RangerPictureGridFragment:UfInitializeForm] Initialize Activity Indicator");
            RangerActivityIndicatorBuilder oActivityIndicatorBuilder = new RangerActivityIndicatorBuilder(View)
                .SetTopLabel("Loading Picture List")
                .SetBottomLabel("Please Wait...");
            //
            Logger.Trace("[RangerPictureGridFragment:UfInitializeForm] Initialize View Coordinator");
            // The hosting activity is cast to BaseFragmentActivity, so a host of any other type
            // makes this line throw.
            m_oViewCoordinator.PlatformNavigation = new AndroidNavigation()
            {
                Activity = (BaseFragmentActivity)Activity,
            };
            // Content and Activity are the two states this fragment switches between:
            // ShowGroup(Activity) while URLs load, ShowGroup(Content) from LoadUrlsComplete.
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(
                CoordinatedViewType.Content,
                new AndroidView()
                {
                    View = View.FindViewById(Resource.Id.gridview),
                }, true));
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(
                CoordinatedViewType.Activity,
                new AndroidView()
                {
                    View = View.FindViewById(Resource.Id.rl_common_loading),
                }, true));
            // The shown code switches to the grid only in LoadUrlsComplete, so the indicator stays
            // up until a load finishes.
            m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);
            //
            // Subscribe to messenger events
            SubscribeToMessengerEvents();
            //
            Logger.Trace("[RangerPictureGridFragment:UfInitializeForm] Complete");
        }

        /// <summary>
        /// Chooses between a first load and a refresh by whether m_sImageUrls is null. The load
        /// path only queues work and returns, so awaiting this does not wait for the URLs;
        /// exceptions are only logged.
        /// </summary>
        public override async Task UfPopulateForm()
        {
            Logger.Trace("[RangerPictureGridFragment:UfPopulateForm]");
            //
            try
            {
                if (m_sImageUrls == null)
                {
                    Logger.Trace("[RangerPictureGridFragment:UfPopulateForm] Load");
                    PerformLoadUrls();
                }
                else
                {
                    Logger.Trace("[RangerPictureGridFragment:UfPopulateForm] Refresh");
                    // Unlike the load path, the refresh re-reads the model's Images directly,
                    // without showing the indicator or waiting for thumbnail URLs.
                    GridView gridView = View.FindViewById<GridView>(Resource.Id.gridview);
                    DropboxBackgroundModel oDropboxModel = TinyIoCContainer.Current.Resolve<DropboxBackgroundModel>();
                    m_sImageUrls = oDropboxModel.Images;
                    ((PictureGridImageAdapter)gridView.Adapter).NotifyDataSetChanged();
                }
            }
            catch (Exception oException)
            {
                Logger.Trace("[RangerPictureGridFragment:UfPopulateForm] EXCEPTION E=" + oException);
            }
        }

        /// <summary>
        /// Dropping both subscriptions means later FileUploaded or FileCreated messages no longer
        /// start reloads for this fragment.
        /// </summary>
        public override void OnDestroy()
        {
            Logger.Trace("[RangerPictureGridFragment:OnDestroy]");
            //
            UnsubscribeFromMessengerEvents();
            //
            base.OnDestroy();
        }

        //
        // Picture grid
        //

        private class ViewHolder : Java.Lang.Object
        {
            /// <summary>
            /// Cell views are found once when a cell is inflated and reused when the grid recycles
            /// it; the holder derives from Java.Lang.Object because View.Tag holds one.
            /// </summary>
            public ImageView imageView;
            public ProgressBar progressBar;
        }

        /// <summary>
        /// Keeps no copy of the data: it reads the outer fragment's m_sImageUrls on each call, so
        /// after the array is replaced a NotifyDataSetChanged makes the grid use the new one.
        /// </summary>
        protected class PictureGridImageAdapter : BaseAdapter
        {
            private readonly RangerPictureGridFragment outerInstance;

            /// <summary>
            /// Taken from the fragment's activity at construction and used for every new cell.
            /// </summary>
            internal Android.Views.LayoutInflater inflater;

            internal PictureGridImageAdapter(RangerPictureGridFragment outerInstance)
            {
                Console.WriteLine("[RangerPictureGridFragment:PictureGridImageAdapter:ImageAdapter]");
                this.outerInstance = outerInstance;

                inflater = LayoutInflater.From(outerInstance.Activity);
                Console.WriteLine("[RangerPictureGridFragment:PictureGridImageAdapter:ImageAdapter] Complete");
            }

            /// <summary>
            /// The URL array length, or 0 when the array is null; for example a 12-entry array
            /// gives 12 cells.
            /// </summary>
            public override int Count
            {
                get
                {
                    int iResult = 0;
                    if (outerInstance != null && outerInstance.m_sImageUrls != null)
                    {
                        iResult = outerInstance.m_sImageUrls.Length;
                    }
                    Console.WriteLine("[RangerPictureGridFragment:PictureGridImageAdapter:Count] iResult=" + iResult);
                    return iResult;
                }
            }

            /// <summary>
            /// Items are not exposed as objects; the click handler works from the position instead.
            /// </summary>
            public override Java.Lang.Object GetItem(int position)
            {
                return null;
            }

            /// <summary>
            /// The position doubles as the item id.
            /// </summary>
            public override long GetItemId(int position)
            {
                return position;
            }

            /// <summary>
            /// With a recycled convertView the holder is read back from its tag; otherwise
            /// c_ranger_picture_grid_item is inflated and tagged with a new holder. Each call
            /// starts a DisplayImage with new listeners bound to this cell's holder.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                Console.WriteLine("[RangerPictureGridFragment:PictureGridImageAdapter:GetView] position=" + position);
                ViewHolder holder;
                View view = convertView;
                if (view == null)
                {
                    view = inflater.Inflate(Resource.Layout.c_ranger_picture_grid_item, parent, false);
                    holder = new ViewHolder();
                    holder.imageView = view.FindViewById<ImageView>(Resource.Id.image);
                    holder.progressBar = (ProgressBar)view.FindViewById(Resource.Id.progress);
                    view.Tag = holder;
                }
                else
                {
                    holder = (ViewHolder)view.Tag;
                }

                // Indexes m_sImageUrls directly; the grid asks only for positions below Count,
                // which comes from the same array.
                Com.Nostra13.Universalimageloader.Core.ImageLoader.Instance.DisplayImage(outerInstance.m_sImageUrls[position], holder.imageView, outerInstance.m_oUilOptions,
                    new PictureGridImageLoadingListener(holder, this.outerInstance.Activity, this), new PictureGridImageLoadingProgressListener(holder));

                return view;
            }
        }

        /// <summary>
        /// Drives a cell's progress bar during a UIL load: shown at the start, hidden on failure or
        /// completion, while the placeholder and error drawables come from m_oUilOptions.
        /// </summary>
        private class PictureGridImageLoadingListener : RangerGarbageCollectedSimpleImageLoadingListener
        {
            protected ViewHolder m_oViewHolder;
            private AndroidX.Fragment.App.FragmentActivity m_oFragmentActivity;
            private PictureGridImageAdapter m_oAdapter;

            public PictureGridImageLoadingListener(ViewHolder holder, AndroidX.Fragment.App.FragmentActivity oActivity, PictureGridImageAdapter oAdapter)
            {
                m_oViewHolder = holder;
                m_oFragmentActivity = oActivity;
                m_oAdapter = oAdapter;
            }

            public override void OnLoadingStarted(string imageUri, View view)
            {
                // Reset to 0 because the holder may belong to a recycled cell whose bar showed an
                // earlier load.
                m_oViewHolder.progressBar.Progress = 0;
                m_oViewHolder.progressBar.Visibility = ViewStates.Visible;
            }

            public override void OnLoadingFailed(string imageUri, View view, FailReason failReason)
            {
                m_oViewHolder.progressBar.Visibility = ViewStates.Gone;
            }

            public override void OnLoadingComplete(string imageUri, View view, Android.Graphics.Bitmap loadedImage)
            {
                base.OnLoadingComplete(imageUri, view, loadedImage);
                m_oViewHolder.progressBar.Visibility = ViewStates.Gone;
            }

        }

        /// <summary>
        /// Turns UIL load progress into the 0 to 100 value of the cell's progress bar.
        /// </summary>
        private class PictureGridImageLoadingProgressListener : Java.Lang.Object, IImageLoadingProgressListener
        {
            protected ViewHolder m_oViewHolder;

            public PictureGridImageLoadingProgressListener(ViewHolder holder)
            {
                m_oViewHolder = holder;
            }

            public void OnProgressUpdate(string imageUri, View view, int current, int total)
            {
                // Computed in float before rounding: current 512 of total 2048 gives 100 × 512 /
                // 2048 = 25, and 1 of 3 gives 33.33, which rounds to 33.
                m_oViewHolder.progressBar.Progress = (int)Math.Round(100.0f * current / total);
            }
        }

        //
        // Pager
        //

        public virtual void LaunchPagerActivity(int iIndex)
        {
            Logger.Trace("[RangerPictureGridFragment:LaunchPagerActivity] iIndex=" + iIndex);
            // Only the index is sent, under INTENT_EXTRA_IMAGE_INDEX, not the URLs themselves.
            Intent oIntent = new Intent(this.Activity, typeof(RangerPicturePagerActivity));
            oIntent.PutExtra(RangerPicturePagerActivity.INTENT_EXTRA_IMAGE_INDEX, iIndex);
            StartActivity(oIntent);
        }

        //
        // Load Data
        //

        protected void PerformLoadUrls()
        {
            // Shows the indicator on the calling thread, then runs LoadUrlsExecute on a thread
            // pool thread; the work item starts that task without awaiting it, so this returns at
            // once.
            Logger.Trace("[RangerPictureGridFragment:PerformLoadUrls]");
            //
            m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);
            //
            ThreadPool.QueueUserWorkItem(o => LoadUrlsExecute());
        }

        /// <summary>
        /// Assigns m_sImageUrls before LoadUrlsComplete posts the UI update, so the adapter sees
        /// the new array when notified. Returns true only when WaitForThumbnailUrls reported
        /// success and nothing threw.
        /// </summary>
        protected async Task<bool> LoadUrlsExecute()
        {
            bool bSuccess = false;
            Logger.Trace("[RangerPictureGridFragment:LoadUrlsExecute]");
            //
            DropboxBackgroundModel oDropboxModel = TinyIoCContainer.Current.Resolve<DropboxBackgroundModel>();
            try
            {
                if (await oDropboxModel.WaitForThumbnailUrls())
                {
                    m_sImageUrls = oDropboxModel.Images;
                    Logger.Trace("[RangerPictureGridFragment:LoadUrlsExecute] Images Loaded");
                    bSuccess = true;
                }
                else
                {
                    // A failed wait clears the array, so the grid shows no cells instead of the
                    // previous list.
                    m_sImageUrls = null;
                }
                // Reached in both branches, so the indicator is replaced by the grid even when no
                // URLs arrived. After an exception the catch below completes the load instead.
                LoadUrlsComplete();
            }
            catch (Exception oException)
            {
                Logger.Trace("[RangerPictureGridFragment:LoadUrlsExecute] ERROR=" + oException.Message);
                // After an exception m_sImageUrls keeps the value it had before this call.
                LoadUrlsComplete();
            }
            //
            Logger.Trace("[RangerPictureGridFragment:LoadUrlsExecute] bSuccess=" + bSuccess);
            return bSuccess;
        }

        /// <summary>
        /// Runs on the thread pool thread of LoadUrlsExecute, so the adapter and view work is
        /// posted to the activity's UI thread.
        /// </summary>
        protected void LoadUrlsComplete()
        {
            Logger.Trace("[RangerPictureGridFragment:LoadUrlsComplete]");
            //
            try
            {
                // Without an activity there is no UI thread to post to; the update is skipped and
                // only logged.
                if (Activity != null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            // The adapter is notified before the Content group is shown, so the
                            // grid is rebuilt from the new array when it appears.
                            m_oPictureGridImageAdapter.NotifyDataSetChanged();
                            m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
                        }
                        catch (Exception oException)
                        {
                            Logger.Trace("[RangerPictureGridFragment:LoadUrlsComplete] EXCEPTION E2=" + oException);
                        }
                    });
                }
                else
                {
                    Logger.Trace("[RangerPictureGridFragment:LoadUrlsComplete] Activity is NULL.  User probably navigated away.");
                }
            }
            catch (Exception oException)
            {
                Logger.Trace("[RangerPictureGridFragment:LoadUrlsComplete] EXCEPTION E=" + oException);
            }
        }

        //
        // Messenger Events
        //

        protected bool SubscribeToMessengerEvents()
        {
            // Unsubscribing first keeps a repeated call from leaving duplicate subscriptions, each
            // of which would start its own reload per message.
            Logger.Trace("[RangerPictureGridFragment:SubscribleToMessengerEvents] Unsubscribe first");
            UnsubscribeFromMessengerEvents();
            //
            Logger.Trace("[RangerPictureGridFragment:SubscribleToMessengerEvents] Subscribe second");
            // Two subscriptions to the same message type, filtered by CloudStorageEvent to
            // FileUploaded and FileCreated; both queue HandleMessengerFileUpdated, so either event
            // leads to the same full reload.
            TinyMessageSubscriptionTokens = new List<TinyMessageSubscriptionToken>();
            //
            TinyMessageSubscriptionTokens.Add(BaseMessage.Subscribe<CloudStorageEventMessage>(oMessage =>
            {
                Logger.Trace("[RangerPictureGridFragment:SubscribleToMessengerEvents] CloudStorageEvent.FileUploaded Received!");
                // Queued to the thread pool so the post-processing and one-second delay run off
                // the thread that delivered the message.
                ThreadPool.QueueUserWorkItem(async o => await HandleMessengerFileUpdated(oMessage));
            }, oMessage1 => oMessage1.CloudStorageEvent == CloudStorageEvent.FileUploaded));
            //
            TinyMessageSubscriptionTokens.Add(BaseMessage.Subscribe<CloudStorageEventMessage>(oMessage =>
            {
                Logger.Trace("[RangerPictureGridFragment:SubscribleToMessengerEvents] CloudStorageEvent.FileCreated Received!");
                ThreadPool.QueueUserWorkItem(async o => await HandleMessengerFileUpdated(oMessage));
            }, oMessage1 => oMessage1.CloudStorageEvent == CloudStorageEvent.FileCreated));
            //
            return true;
        }

        /// <summary>
        /// Unsubscribes every stored non-null token, then drops the list.
        /// </summary>
        protected bool UnsubscribeFromMessengerEvents()
        {
            Logger.Trace("[RangerPictureGridFragment:UnsubscribeFromMessengerEvents]");
            //
            if (TinyMessageSubscriptionTokens != null)
            {
                foreach (TinyMessageSubscriptionToken oToken in TinyMessageSubscriptionTokens)
                {
                    if (oToken != null)
                    {
                        Logger.Trace("[RangerPictureGridFragment:UnsubscribeFromMessengerEvents] oToken=" + oToken);
                        BaseMessage.Unsubscribe(oToken);
                    }
                }
                TinyMessageSubscriptionTokens = null;
            }
            //
            return true;
        }

        /// <summary>
        /// Awaits the FileUpdatedPostProcessing step, waits one second, then on the UI thread
        /// clears m_sImageUrls and calls UfPopulateForm; with the array null that always takes the
        /// load path, showing the indicator and fetching the URLs again.
        /// </summary>
        public async Task HandleMessengerFileUpdated(CloudStorageEventMessage oMessage)
        {
            Logger.Trace("[RangerPictureGridFragment:HandleMessengerFileUpdated] oMessage=" + StringUtilities.ForceString(oMessage));

            //
            await FileUpdatedPostProcessing();
            Logger.Trace("[RangerPictureGridFragment:HandleMessengerFileUpdated] Post processing complete");
            //
            // Wait for the file system to normalize.  Not sure why there seems to be a quiet period immediately after a file is uploaded...
            //
            await Task.Delay(TimeSpan.FromSeconds(1));
            Logger.Trace("[RangerPictureGridFragment:HandleMessengerFileUpdated] Delay finished");

            //
            // Reload and refresh view
            //
            try
            {
                if (Activity != null)
                {
                    // RunOnUiThread does not wait for the async lambda, so UfPopulateForm's
                    // exceptions are caught inside it.
                    Activity.RunOnUiThread(async () =>
                    {
                        try
                        {
                            Logger.Trace("[RangerPictureGridFragment:HandleMessengerFileUpdated] Reload from scratch");
                            //
                            m_sImageUrls = null;
                            await UfPopulateForm();
                        }
                        catch (Exception oException)
                        {
                            Logger.Trace("[RangerPictureGridFragment:HandleMessengerFileUpdated] EXCEPTION E2=" + oException);
                        }
                    });
                }
                else
                {
                    Logger.Trace("[RangerPictureGridFragment:HandleMessengerFileUpdated] Activity is NULL.  User probably navigated away.");
                }
            }
            catch (Exception oException)
            {
                Logger.Trace("[RangerPictureGridFragment:HandleMessengerFileUpdated] EXCEPTION E=" + oException);
            }
        }

        /// <summary>
        /// Awaited before the reload in HandleMessengerFileUpdated and outside its try, so an
        /// exception here ends that method before any reload; the base version does nothing.
        /// </summary>
        public virtual async Task FileUpdatedPostProcessing()
        {
            Logger.Trace("[RangerPictureGridFragment:FileUpdatedPostProcessing] Nothing to do");
        }

        /// <summary>
        /// Only notifies the adapter on the UI thread, so the grid redraws from the current
        /// m_sImageUrls without asking the model for new URLs.
        /// </summary>
        public void HandleMessengerFileUploaded(CloudStorageEventMessage oMessage)
        {
            Logger.Trace("[RangerPictureGridFragment:HandleMessengerFileUploaded] oMessage=" + StringUtilities.ForceString(oMessage));
            //
            // Refresh view
            //
            try
            {
                if (Activity != null)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            Logger.Trace("[RangerPictureGridFragment:HandleMessengerFileUploaded] Notify");
                            m_oPictureGridImageAdapter.NotifyDataSetChanged();
                        }
                        catch (Exception oException)
                        {
                            Logger.Trace("[RangerPictureGridFragment:HandleMessengerFileUploaded] EXCEPTION E2=" + oException);
                        }
                    });
                }
                else
                {
                    Logger.Trace("[RangerPictureGridFragment:HandleMessengerFileUploaded] Activity is NULL.  User probably navigated away.");
                }
            }
            catch (Exception oException)
            {
                Logger.Trace("[RangerPictureGridFragment:HandleMessengerFileUploaded] EXCEPTION E=" + oException);
            }
        }

        //
        // Action Bar Menu
        //

        protected override bool HasActionBarMenu()
        {
            // Turns on the action bar menu, whose items come from cm_picture_menu.
            return true;
        }

        protected override int GetActionBarMenu()
        {
            return Resource.Menu.cm_picture_menu;
        }

        /// <summary>
        /// Handles only the camera item; any other item returns false.
        /// </summary>
        protected override bool HandleActionBarMenu(IMenuItem oItem)
        {
            bool bResult = false;
            Logger.Trace("[RangerPictureGridFragment:HandleActionBarMenu]");

            if (oItem.ItemId == Resource.Id.mm_picture_camera)
            {
                // Posted to the UI thread and not awaited, so true is returned while the
                // permission check may still be pending.
                Activity.RunOnUiThread(async () =>
                {
                    Logger.Trace("[RangerPictureGridFragment:HandleActionBarMenu] Check camera permission");
                    // The permission check needs a BaseFragmentActivity host; with another host
                    // the camera is not launched.
                    if (Activity is BaseFragmentActivity)
                    {
                        BaseFragmentActivity oActivity = Activity as BaseFragmentActivity;
                        if (await oActivity.CheckCameraPermission())
                        {
                            Logger.Trace("[RangerPictureGridFragment:HandleActionBarMenu] Launch the camera");
                            AndroidCamera oAndroidCamera =
                                TinyIoCContainer.Current.Resolve<AndroidCamera>();
                            if (oAndroidCamera != null)
                            {
                                Logger.Trace("[RangerPictureGridFragment:HandleActionBarMenu] Launch");
                                // The file name type comes from GetCloudFileNameType, so a
                                // subclass override changes how the captured picture is named.
                                await oAndroidCamera.Launch(this.Activity, GetCloudFileNameType());
                            }
                        }
                    }
                });
                bResult = true;
            }

            return bResult;
        }

        /// <summary>
        /// ItemPicture is the default type passed to the camera launch.
        /// </summary>
        public virtual CloudFileName.CloudFileNameTypeEnum GetCloudFileNameType()
        {
            CloudFileName.CloudFileNameTypeEnum eType = CloudFileName.CloudFileNameTypeEnum.ItemPicture;
            Logger.Trace("[RangerPictureGridFragment:GetCloudFileNameType] eType=" + eType);
            return eType;
        }


        //===================================================================
        //
        // initImageLoader
        //
        //===================================================================

        public static void initImageLoader(Context context)
        {
            Console.WriteLine("[RangerPictureGridFragment:initImageLoader]");
            // Global UIL setup: thread priority 3, one cached size per image in memory, MD5-based
            // disk file names, a disk cache of 50 × 1024 × 1024 = 52,428,800 bytes,
            // last-in-first-out loading so the most recently requested cells load first, and
            // RangerThumbnailImageDownloader for fetching.
            ImageLoaderConfiguration config = new ImageLoaderConfiguration.Builder(context)
                    .ThreadPriority(3)
                    .DenyCacheImageMultipleSizesInMemory()
                    .DiskCacheFileNameGenerator(new Md5FileNameGenerator())
                    .DiskCacheSize(50 * 1024 * 1024) // 50 Mb
                    .TasksProcessingOrder(QueueProcessingType.Lifo)
                    .WriteDebugLogs()
                    .ImageDownloader(new RangerThumbnailImageDownloader(context))
                    .Build();
            // Initialize ImageLoader with configuration.
            ImageLoader.Instance.Init(config);
            L.EnableLogging();
            //
            Console.WriteLine("[RangerPictureGridFragment:initImageLoader] WARNING - CLEARING IMAGE CACHE");
            // UfPrepareForm calls this each time, so both caches are emptied and thumbnails are
            // fetched again after every form preparation.
            Com.Nostra13.Universalimageloader.Core.ImageLoader.Instance.ClearMemoryCache();
            Com.Nostra13.Universalimageloader.Core.ImageLoader.Instance.ClearDiskCache();
            Console.WriteLine("[RangerPictureGridFragment:initImageLoader] Cache cleared");

            Console.WriteLine("[RangerPictureGridFragment:initImageLoader] Complete!");
        }

        /// <summary>
        /// UIL's PauseOnScrollListener pauses image loading while the grid scrolls or flings and
        /// resumes it when scrolling stops.
        /// </summary>
        private void ApplyScrollListener()
        {
            Console.WriteLine("[RangerPictureGridFragment:applyScrollListener]");
            bool pauseOnScroll = true;
            bool pauseOnFling = true;
            m_oListView.SetOnScrollListener(new PauseOnScrollListener(ImageLoader.Instance, pauseOnScroll, pauseOnFling));
            Console.WriteLine("[RangerPictureGridFragment:applyScrollListener] Complete");
        }
    }
}
