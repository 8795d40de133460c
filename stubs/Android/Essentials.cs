// Stand-in of the Android host: the platform part of Xamarin.Essentials (Platform, Permissions,
// MainThread, DeviceInfo, Geolocation, Location). Permissions are granted, as on a device where the
// user allowed them; the location is the one the host sets.
using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;

namespace Xamarin.Essentials
{
	public static class Platform
	{
		public static Activity CurrentActivity { get { return AndroidHost.TopActivity; } }

		/// <summary>
		/// Does nothing in this stub, unlike Xamarin.Essentials, which registers activity lifecycle
		/// callbacks to track the current activity; here CurrentActivity always comes from the host
		/// instead.
		/// </summary>
		public static void Init(Activity activity, Bundle bundle)
		{
		}

		/// <summary>
		/// An empty body: unlike Xamarin.Essentials, where this call completes the pending
		/// permission requests, nothing here waits for it.
		/// </summary>
		public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
		{
		}
	}

	public enum PermissionStatus
	{
		Unknown = 0,
		Denied = 1,
		Disabled = 2,
		Granted = 3,
		Restricted = 4
	}

	public static class Permissions
	{
		public abstract class BasePermission
		{
			/// <summary>
			/// Gives Granted for every permission without asking anything, unlike
			/// Xamarin.Essentials, which checks the permission's state with Android and shows the
			/// system dialog on a request.
			/// </summary>
			public virtual Task<PermissionStatus> CheckStatusAsync() { return Task.FromResult(PermissionStatus.Granted); }
			public virtual Task<PermissionStatus> RequestAsync() { return Task.FromResult(PermissionStatus.Granted); }
			public virtual bool ShouldShowRationale() { return false; }
		}

		public class Camera : BasePermission { }
		public class LocationWhenInUse : BasePermission { }
		public class LocationAlways : BasePermission { }
		public class StorageRead : BasePermission { }
		public class StorageWrite : BasePermission { }
		public class Photos : BasePermission { }

		public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
		{
			return new TPermission().CheckStatusAsync();
		}

		public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
		{
			if (!MainThread.IsMainThread) throw new PermissionException("Permission request must be invoked on main thread.");
			return new TPermission().RequestAsync();
		}

		public static bool ShouldShowRationale<TPermission>() where TPermission : BasePermission, new()
		{
			return new TPermission().ShouldShowRationale();
		}
	}

	public class PermissionException : UnauthorizedAccessException
	{
		public PermissionException(string message) : base(message) { }
	}

	public static class MainThread
	{
		public static bool IsMainThread { get { return UiThread.IsCurrent; } }

		public static void BeginInvokeOnMainThread(Action action)
		{
			if (IsMainThread) action();
			else UiThread.Post(action);
		}
	}

	public readonly struct DevicePlatform : IEquatable<DevicePlatform>
	{
		private readonly string m_sName;

		private DevicePlatform(string name) { m_sName = name; }

		public static DevicePlatform Android { get; } = new DevicePlatform("Android");
		public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");
		public static DevicePlatform Unknown { get; } = new DevicePlatform("Unknown");

		public bool Equals(DevicePlatform other) { return m_sName == other.m_sName; }
		public override bool Equals(object obj) { return obj is DevicePlatform o && Equals(o); }
		public override int GetHashCode() { return m_sName?.GetHashCode() ?? 0; }
		public override string ToString() { return m_sName; }
		public static bool operator ==(DevicePlatform a, DevicePlatform b) { return a.Equals(b); }
		public static bool operator !=(DevicePlatform a, DevicePlatform b) { return !a.Equals(b); }
	}

	public static class DeviceInfo
	{
		public static DevicePlatform Platform { get { return DevicePlatform.Android; } }
	}

	public enum GeolocationAccuracy
	{
		Default = 0,
		Lowest = 1,
		Low = 2,
		Medium = 3,
		High = 4,
		Best = 5
	}

	public class GeolocationRequest
	{
		public GeolocationRequest() { }
		public GeolocationRequest(GeolocationAccuracy accuracy) { DesiredAccuracy = accuracy; }
		public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout) { DesiredAccuracy = accuracy; Timeout = timeout; }
		public GeolocationAccuracy DesiredAccuracy { get; set; }
		public TimeSpan Timeout { get; set; }
	}

	public static class Geolocation
	{
		/// <summary>The device's position as the host sets it (null: no fix).</summary>
		public static Location CurrentLocation { get; set; }

		/// <summary>
		/// The request's accuracy and timeout are ignored: the result is a copy of the host-set
		/// position stamped with the current time, not a fix from the device's location providers.
		/// </summary>
		public static Task<Location> GetLocationAsync(GeolocationRequest request)
		{
			Location o = CurrentLocation;
			return Task.FromResult(o == null ? null : new Location(o) { Timestamp = DateTimeOffset.UtcNow });
		}

		public static Task<Location> GetLastKnownLocationAsync()
		{
			return Task.FromResult(CurrentLocation);
		}
	}

	public enum DistanceUnits
	{
		Kilometers,
		Miles
	}

	public class Location
	{
		public Location() { }

		public Location(double latitude, double longitude)
		{
			Latitude = latitude;
			Longitude = longitude;
			Timestamp = DateTimeOffset.UtcNow;
		}

		public Location(Location point)
		{
			Latitude = point.Latitude;
			Longitude = point.Longitude;
			Timestamp = point.Timestamp;
			Altitude = point.Altitude;
			Accuracy = point.Accuracy;
			Speed = point.Speed;
			Course = point.Course;
		}

		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public DateTimeOffset Timestamp { get; set; }
		public double? Altitude { get; set; }
		public double? Accuracy { get; set; }
		public double? Speed { get; set; }
		public double? Course { get; set; }

		/// <summary>Great-circle (haversine) distance.</summary>
		public static double CalculateDistance(double latitudeStart, double longitudeStart, double latitudeEnd, double longitudeEnd, DistanceUnits units)
		{
			const double dEarthKm = 6371.0;
			double dLat = (latitudeEnd - latitudeStart) * Math.PI / 180, dLon = (longitudeEnd - longitudeStart) * Math.PI / 180;
			double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(latitudeStart * Math.PI / 180) * Math.Cos(latitudeEnd * Math.PI / 180) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
			double dKm = dEarthKm * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
			return units == DistanceUnits.Miles ? dKm * 0.621371 : dKm;
		}
	}
}
