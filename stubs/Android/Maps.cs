// Stand-in of the Android host: the Google Maps types the app names (LatLng, the clustering
// utility's item and listeners). Maps draw nothing.
namespace Android.Gms.Maps.Model
{
	public class LatLng : Java.Lang.Object
	{
		public LatLng(double latitude, double longitude)
		{
			Latitude = latitude;
			Longitude = longitude;
		}

		public double Latitude { get; private set; }
		public double Longitude { get; private set; }
	}
}

namespace Com.Google.Maps.Android.Clustering
{
	using global::Android.Gms.Maps.Model;

	public interface IClusterItem
	{
		LatLng Position { get; }
	}

	public class ClusterManager : Java.Lang.Object
	{
		public interface IOnClusterItemClickListener
		{
			bool OnClusterItemClick(Java.Lang.Object item);
		}

		public interface IOnClusterItemInfoWindowClickListener
		{
			void OnClusterItemInfoWindowClick(Java.Lang.Object item);
		}
	}
}
