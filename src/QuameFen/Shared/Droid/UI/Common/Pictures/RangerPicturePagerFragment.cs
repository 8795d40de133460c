/*
 * Shows a swipeable gallery of images whose URLs come from the DropboxBackgroundModel registered
 * in TinyIoC. UfPrepareForm fills the URL array and the shared Universal Image Loader display
 * options before attaching the pager adapter, so the adapter's Count and InstantiateItem read
 * ready state. Each page the adapter builds starts an asynchronous load whose listener shows a
 * spinner, hides it on success or failure, and alerts the user on failure. Successful loads also
 * pass through the base listener, which counts loads across all listeners and forces a garbage
 * collection every fifteenth one.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;
using QuameFen.Shared.Core.Models.Dropbox;

namespace QuameFen.Shared.Droid.UI.Common.Pictures
{
    /// <summary>
    /// Displays pictures within a picture pager fragment
    /// </summary>
    public class RangerPicturePagerFragment : BaseFragment
    {
        // METHOD-LEVEL VARIABLES (Class-level to allow access by child classes)
        protected string[] m_sImageUrls;
        /// <summary>
        /// One options object is built per form and reused for every page's load, so all pages
        /// share the same caching, scaling and fade settings.
        /// </summary>
        protected Com.Nostra13.Universalimageloader.Core.DisplayImageOptions m_oUILDisplayOptions;


        /// <summary>
        /// Override to implement UI preparation including inflating the form from XML
        /// </summary>
        /// <param name="oInflater">The inflater</param>
        /// <param name="oContainer">The container</param>
        /// <param name="oBundle">The savedInstanceState</param>
        /// <returns>The view</returns>
        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[RangerPicturePagerFragment:UfPrepareForm]");

            // Retrieve the image names to display from the model
            var oBackgroundModel = TinyIoC.TinyIoCContainer.Current.Resolve<DropboxBackgroundModel>();
            // If the model can't be resolved, the URL array stays null and the adapter reports
            // zero pages, giving an empty pager.
            if (oBackgroundModel != null)
            {
                m_sImageUrls = oBackgroundModel.Images;
            }

            // Null or empty URIs show the images drawable and failed loads show images_null;
            // RGB_565 stores two bytes per pixel, halving bitmap memory compared with ARGB_8888,
            // and each loaded image fades in over 300 ms.
            m_oUILDisplayOptions = new Com.Nostra13.Universalimageloader.Core.DisplayImageOptions.Builder()
                    .ShowImageForEmptyUri(Resource.Drawable.images)
                    .ShowImageOnFail(Resource.Drawable.images_null)
                    .ResetViewBeforeLoading(true)
                    .CacheOnDisk(true)
                    .ImageScaleType(Com.Nostra13.Universalimageloader.Core.Assist.ImageScaleType.Exactly)
                    .BitmapConfig(Bitmap.Config.Rgb565)
                    .ConsiderExifParams(true)
                    .Displayer(new Com.Nostra13.Universalimageloader.Core.Display.FadeInBitmapDisplayer(300))
                    .Build();

            var view = oInflater.Inflate(Resource.Layout.picture_pager, oContainer, false);
            var pager = view.FindViewById<ViewPager>(Resource.Id.dxPicturePager);
            // The adapter must be attached after m_sImageUrls is set, because Count reads the
            // array when the pager first lays out.
            pager.Adapter = new PicturePagerImageAdapter(this);
            // The starting page comes from the launching intent's "IEImageIndex" extra, defaulting
            // to the first image; with three URLs, valid values are 0 to 2.
            pager.CurrentItem = Activity.Intent.GetIntExtra("IEImageIndex", 0);

            Logger.Trace("[RangerPicturePagerFragment:UfPrepareForm] Done");
            return view;
        }


        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[RangerPicturePagerFragment:UfInitializeForm]");
        }


        public override async Task UfPopulateForm()
        {
            Logger.Trace("[RangerPicturePagerFragment:UfPopulateForm]");
        }


        /** PICTURE PAGER ADAPTER OBJECT (Within RangerPicturePagerFragment) */
        private class PicturePagerImageAdapter : PagerAdapter
        {
            /// <summary>
            /// Holds the fragment so Count and InstantiateItem read its URL array and display
            /// options live rather than from a copy taken at construction.
            /// </summary>
            private readonly RangerPicturePagerFragment outerInstance;

            internal LayoutInflater inflater;

            internal PicturePagerImageAdapter(RangerPicturePagerFragment outerInstance)
            {
                this.outerInstance = outerInstance;
                inflater = LayoutInflater.From(outerInstance.Activity);
            }

            public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object obj)
            {
                // InstantiateItem returns the inflated page view itself as the page key, so the
                // key can be cast back to a View and removed here.
                container.RemoveView((View)obj);
            }

            public override int Count
            {
                get
                {
                    // A null array counts as zero pages so the pager can lay out before any URLs
                    // are known.
                    if (outerInstance.m_sImageUrls == null)
                    {
                        return 0;
                    }
                    return outerInstance.m_sImageUrls.Length;
                }
            }

            public override Java.Lang.Object InstantiateItem(ViewGroup view, int position)
            {
                // Inflating with attachToRoot false lets the page be added to the container
                // explicitly below, after its load has been started.
                View imageLayout = inflater.Inflate(Resource.Layout.picture_item, view, false);
                var m_oImageView = imageLayout.FindViewById<ImageView>(Resource.Id.dxImage);
                var spinner = imageLayout.FindViewById<ProgressBar>(Resource.Id.loading);

                // The load runs asynchronously; the listener receives this page's spinner so it
                // can toggle that spinner without looking it up again.
                Com.Nostra13.Universalimageloader.Core.ImageLoader.Instance.DisplayImage(outerInstance.m_sImageUrls[position], m_oImageView, outerInstance.m_oUILDisplayOptions, new PicturePagerImageLoadingListener(this, view, spinner, outerInstance));
                view.AddView(imageLayout, 0);
                return imageLayout;
            }


            public override bool IsViewFromObject(View view, Java.Lang.Object obj1)
            {
                // Matches the key returned by InstantiateItem, which is the page view itself, so
                // reference equality identifies the page.
                return view.Equals(obj1);
            }


            /// <summary>
            /// Left empty so any saved pager state is ignored when restored.
            /// </summary>
            public override void RestoreState(IParcelable state, Java.Lang.ClassLoader loader)
            {
            }
        }


        /// <summary>
        /// Extends the garbage-collecting listener, so successful loads also advance its shared
        /// counter.
        /// </summary>
        private class PicturePagerImageLoadingListener : QuameFen.Shared.Droid.UI.Common.Pictures.UIL.RangerGarbageCollectedSimpleImageLoadingListener
        {
            private readonly PicturePagerImageAdapter m_oOuterInstance;
            private readonly RangerPicturePagerFragment m_oOuterFragmentInstance;

            private ViewGroup m_oView;
            private ProgressBar m_oProgressSpinner;


            public PicturePagerImageLoadingListener(PicturePagerImageAdapter outerInstance, ViewGroup view, ProgressBar spinner, RangerPicturePagerFragment outerFragmentInstance)
            {
                this.m_oOuterInstance = outerInstance;
                this.m_oView = view;
                this.m_oProgressSpinner = spinner;
                this.m_oOuterFragmentInstance = outerFragmentInstance;
            }


            public override void OnLoadingStarted(string imageUri, View view)
            {
                // Shows the spinner for the page whose load has just begun.
                m_oProgressSpinner.Visibility = Android.Views.ViewStates.Visible;
            }

            public override void OnLoadingFailed(string imageUri, View view, Com.Nostra13.Universalimageloader.Core.Assist.FailReason failReason)
            {
                // Any failure type not matched below leaves the message null, and the alert is
                // still raised with that null text.
                string message = null;
                if (failReason.Type == Com.Nostra13.Universalimageloader.Core.Assist.FailReason.FailType.IoError)
                {
                    message = "Input/Output error";
                }
                else if (failReason.Type == Com.Nostra13.Universalimageloader.Core.Assist.FailReason.FailType.DecodingError)
                {
                    message = "Image can't be decoded";
                }
                else if (failReason.Type == Com.Nostra13.Universalimageloader.Core.Assist.FailReason.FailType.NetworkDenied)
                {
                    message = "Downloads are denied";
                }
                else if (failReason.Type == Com.Nostra13.Universalimageloader.Core.Assist.FailReason.FailType.OutOfMemory)
                {
                    message = "Out Of Memory error";
                }
                else if (failReason.Type == Com.Nostra13.Universalimageloader.Core.Assist.FailReason.FailType.Unknown)
                {
                    message = "Unknown error";
                }

                // Failures raise a timed, logged alert only when an alert manager is registered;
                // otherwise the failure passes silently apart from hiding the spinner.
                var oAlertManager = TinyIoC.TinyIoCContainer.Current.Resolve<BririDex.Shared.Core.UI.Alert.IAlertManager<QuameFen.Shared.Core.UI.Alert.RangerAlertType>>();
                if (oAlertManager != null)
                {
                    // Notify the user
                    oAlertManager.Notify("Image Loading Error", message, QuameFen.Shared.Core.UI.Alert.RangerAlertType.TimedAndLogged, BririDex.Shared.Core.UI.Alert.AlertPriority.Normal);
                }


                // Hidden on failure so the fallback images_null drawable is visible without a
                // spinner over it.
                m_oProgressSpinner.Visibility = Android.Views.ViewStates.Gone;
            }


            public override void OnLoadingComplete(string imageUri, View view, Bitmap loadedImage)
            {
                // Base Class (Rolling Garbage Collection):
                base.OnLoadingComplete(imageUri, view, loadedImage);

                // Hides the spinner once the bitmap has been displayed.
                m_oProgressSpinner.Visibility = Android.Views.ViewStates.Gone;
            }
        }
    }
}
