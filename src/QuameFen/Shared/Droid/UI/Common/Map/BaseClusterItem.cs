using System;

using Android.Gms.Maps.Model;

using Com.Google.Maps.Android.Clustering;

using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Droid.UI.Common.Map
{

    /// <summary>
    /// ClusterItem that can represent the sort of thing that Google Maps clustering recognizes as being clustered.
    /// 
    /// https://developers.google.com/android/reference/com/google/maps/android/clustering/ClusterItem
    /// </summary>
    // Previous way to handle nested classes: https://forums.xamarin.com/discussion/4018/how-to-generate-a-binding-to-an-inner-class
    // Universal Coordinator version: https://forums.xamarin.com/discussion/18898/issues-with-binding-java
    public class BaseClusterItem<T> : Java.Lang.Object, IClusterItem
    {
        // INTERFACE PROPERTIES (Following Java conventions to get the bounding to work properly)
        /// <summary>
        /// Return the item
        /// </summary>
        /// <returns>The item</returns>
        public T Item { get; set; }


        /// <summary>
        /// The position of the marker on the map
        /// </summary>
        /// <returns>The position</returns>
        public LatLng Position { get; protected set; }



        /// <summary>
        /// Constructor.  Initialize instance variables.
        /// </summary>
        /// <param name="oItem">The item</param>
        /// <param name="oPosition">The LatLng position</param>
        public BaseClusterItem(T oItem, LatLng oPosition) : base()
        {
            // Item and Position are assigned once here. Position's setter is protected, so only a
            // subclass can move a marker after construction. The clustering library reads Position
            // through IClusterItem. The other constructor builds the LatLng from raw degrees, e.g.
            // (item, 51.5, -0.12).
            Logger.Trace("[BaseClusterItem:BaseClusterItem]");

            // Set class-level variables
            Item     = oItem;


            // Set the marker's position
            Position = oPosition;
        }


        /// <summary>
        /// Constructor.  Initialize the instance.  Overloaded constructor that accepts
        /// latitude and longitude directly.
        /// </summary>
        /// <param name="oItem">The item</param>
        /// <param name="dLatitude">The latitude</param>
        /// <param name="dLongitude">The longitude</param>
        public BaseClusterItem(T oItem, double dLatitude, double dLongitude) : this(oItem, new LatLng(dLatitude, dLongitude))
        {
        }
    }
}
