using System;
using Android.Graphics;
using Android.Views;

using Com.Nostra13.Universalimageloader.Core.Listener;

namespace QuameFen.Shared.Droid.UI.Common.Pictures.UIL
{
    /// <summary>
    /// Ranger Garbage Collection IImage Loading Listener
    /// 
    /// Add an appropriate garbage collection "roll" to the base classes class imlementation
    /// of the OnLoadingComplete method.
    /// </summary>
    public abstract class RangerGarbageCollectedSimpleImageLoadingListener : SimpleImageLoadingListener
    {
        /// <summary>
        /// Requests garbage collection every 15 images
        /// </summary>
        protected const int GABAGE_COLLECTION_THRESHOLD = 15;
        /// <summary>
        /// Counter for images loaded.  This value will roll over to and from zero when
        /// the image loading is continued over a long period of time.
        /// </summary>
        protected static int c_iImagesLoadedCounter = 0;


        /// <summary>
        /// Called when image loading task has been finished successfully
        /// </summary>
        /// <param name="imageUri">URI that was loaded</param>
        /// <param name="view">View to display image (may be null)</param>
        /// <param name="loadedImage">Bitmap loaded for the specified URI</param>
        public override void OnLoadingComplete(string imageUri, View view, Bitmap loadedImage)
        {
        // Garbage Collection:
        c_iImagesLoadedCounter++;
            // The counter is static and shared by every listener instance across screens. A
            // collection therefore runs on every 15th completed load overall, e.g. loads 15, 30
            // and 45, whichever gallery finished them.
            if (c_iImagesLoadedCounter % GABAGE_COLLECTION_THRESHOLD == 0) {
                Console.WriteLine("[RangerGarbageCollectedSimpleImageLoadingListener:OnLoadingComplete] GARBAGE COLLECTION");
                // Forces a full managed collection, which pauses the app. The threshold limits
                // this to once per 15 loads.
                GC.Collect();
            } else {
                Console.WriteLine("[RangerGarbageCollectedSimpleImageLoadingListener:OnLoadingComplete] Nothing to do.  c_iImagesLoadedCounter=" + c_iImagesLoadedCounter);
            }
        }
    }
}
