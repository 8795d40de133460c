/*
 * Android application class that runs the base startup, registers the app's alert manager in
 * TinyIoC, clears the StrictMode VM policy, and overrides the base geolocation and
 * application-info registration hooks.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using QuameFen.Shared.Droid.Environment;
using TinyIoC;
using BririDex.Shared.Core.Environment;
using BririDex.Shared.Droid.App;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Droid.Location;
using BririDex.Shared.Core.Location;

namespace QuameFen.Shared.Droid.App
{
    public class RangerApplication : BaseApplication
	{
    	/// <summary>
    	/// Xamarin.Android uses this JNI-handle constructor to create the managed peer of the Java
    	/// application object.
    	/// </summary>
    	public RangerApplication(IntPtr handle, JniHandleOwnership ownerShip)
			: base(handle, ownerShip)
		{
			Console.WriteLine("[RangerApplication:RangerApplication]");
		}
		
		public override void OnCreate()
		{
			base.OnCreate();
			Logger.Trace("[RangerApplication:OnCreate]");
			TinyIoCContainer.Current.Register<BririDex.Shared.Core.UI.Alert.IAlertManager<QuameFen.Shared.Core.UI.Alert.RangerAlertType>>(new QuameFen.Shared.Droid.UI.Alert.RangerAlertManager());
			
		    // An empty VmPolicy.Builder builds a policy with no checks, and it replaces any VM
		    // policy already in effect, including platform defaults.
		    StrictMode.SetVmPolicy(new StrictMode.VmPolicy.Builder().Build());
		}

		protected override void RegisterGeolocationManager()
		{
			base.RegisterGeolocationManager();
		}
		
		protected override void RegisterApplicationInfo()
		{
			// The lambda runs only when IPlatformApplicationInfo is resolved; this override does
			// not call the base method.
			TinyIoCContainer.Current.Register<IPlatformApplicationInfo>( (c,p) => {
				return new RangerApplicationInfo(this);
			});
			
			Logger.Trace("[RangerApplication:RegisterApplicationInfo] ApplicationInfo=" + (new ApplicationInfo(null)).ToString());
		}
		
    }
}
