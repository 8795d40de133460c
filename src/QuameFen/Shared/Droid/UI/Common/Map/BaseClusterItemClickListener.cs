using Xamarin.Essentials;

using Android.Gms.Maps.Model;

using Com.Google.Maps.Android.Clustering;

using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Droid.UI.Common.Map
{
    /// <summary>
    /// Base cluster item default click listener to determine when a point of interest is selected.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    // Previous way to handle nested classes: https://forums.xamarin.com/discussion/4018/how-to-generate-a-binding-to-an-inner-class
    // Universal Coordinator version: https://forums.xamarin.com/discussion/18898/issues-with-binding-java
    public class BaseClusterItemClickListener<T> : Java.Lang.Object, ClusterManager.IOnClusterItemClickListener
    {
        /// <summary>
        /// Return the Cluster Item
        /// </summary>
        /// <returns>The item</returns>
        public BaseClusterItem<T> Selected { get; protected set; }


        /// <summary>
        /// Constructor
        /// </summary>
        public BaseClusterItemClickListener() : base()
        {
            // Selected starts null and stays null until an item of type BaseClusterItem<T> is
            // clicked, so readers must handle null.
            Logger.Trace("[BaseClusterItemClickListener:BaseClusterItemClickListener]");
        }


        /// <summary>
        /// Called when cluster item is selected    
        /// </summary>
        /// <param name="oBaseClusterItem">Checks if the object is of type QuameFen.Shared.Droid.UI.Common.Map.BaseClusterItem, and if so, saves it as Selected</param>
        /// <returns>false, so that the default behaviour (showing the info window) still takes place</returns>
        public bool OnClusterItemClick(Java.Lang.Object oBaseClusterItem)
        {
            // Check for it:
            if (oBaseClusterItem is BaseClusterItem<T>)
            {
                // Only items of this exact T are recorded. A click on any other item leaves the
                // previous selection in place, so Selected may still point at an earlier marker.
                Logger.Trace("[BaseClusterItemClickListener:OnClusterItemClick] Save");

                // Save
                Selected = (BaseClusterItem<T>)oBaseClusterItem;
            }

            // Returning false lets the default click handling continue
            return false;
        }

    }
}
