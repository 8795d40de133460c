using System;

using Com.Google.Maps.Android.Clustering;

using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Droid.UI.Common.Map
{
    /// <summary>
    /// A generic implementation of ClusterManager.IOnClusterItemInfoWindowClickListener that is to be
    /// used in a class to provide Map operations on an Android Device.
    /// 
    /// https://developers.google.com/android/reference/com/google/maps/android/clustering/ClusterManager.OnClusterItemInfoWindowClickListener
    /// </summary>
    // Previous way to handle nested classes: https://forums.xamarin.com/discussion/4018/how-to-generate-a-binding-to-an-inner-class
    // Universal Coordinator version: https://forums.xamarin.com/discussion/18898/issues-with-binding-java
    public class BaseClusterItemInfoWindowClickListener<T> : Java.Lang.Object, ClusterManager.IOnClusterItemInfoWindowClickListener
    {
        // MEMBER VARIABLES
        public Action<BaseClusterItem<T>> InfoWindowClicked { get; set; }


        /// <summary>
        /// Constructor
        /// </summary>
        public BaseClusterItemInfoWindowClickListener() : base()
        {
            Logger.Trace("[BaseClusterItemInfoWindowClickListener:BaseClusterItemInfoWindowClickListener]");
        }


        /// <summary>
        /// Called when an cluster item info window is clicked.
        /// </summary>
        /// <param name="oBaseClusterItem">Checks if the object is of type QuameFen.Shared.Droid.UI.Common.Map.BaseClusterItem, and if so, calls InfoWindowClicked with it</param>
        public virtual void OnClusterItemInfoWindowClick(Java.Lang.Object oBaseClusterItem)
        {
            // Virtual, so a subclass can replace the type check and the callback with its own
            // handling.
            Logger.Trace("[BaseClusterItemInfoWindowClickListener:OnClusterItemInfoWindowClick]");

            // Check for it:
            if (oBaseClusterItem is BaseClusterItem<T>)
            {
                // Info-window clicks on items of any other type are ignored here.
                Logger.Trace("[BaseClusterItemInfoWindowClickListener:OnClusterItemInfoWindowClick] Invoke");
                // InfoWindowClicked is invoked directly, so it must be assigned before the map can
                // raise this callback.
                InfoWindowClicked((BaseClusterItem<T>)oBaseClusterItem);
            }
        }
    }
}
