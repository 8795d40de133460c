using System;
using Android.App;
using Android.Runtime;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Environment;
using BririDex.Shared.Core.Geolocation;
using BririDex.Shared.Core.Geolocation.XamarinEssentials;
using BririDex.Shared.Droid.Environment;
using TinyIoC;
using TinyMessenger;

namespace BririDex.Shared.Droid.App
{
    /// <summary>
    /// Base application: registers the framework's shared services (message hub, application info,
    /// geolocation) before the app's own registrations, which subclasses make after base.OnCreate.
    /// </summary>
    public class BaseApplication : Application
    {
        #region Properties

        /// <summary>
        /// Set by the root screens (splash, login, main). While false, a screen that is not the task
        /// root closes itself (BaseFragmentActivity.OnCreate).
        /// </summary>
        public bool IsRootActivityInitialized { get; set; }

        #endregion

        #region Constructors

        public BaseApplication(IntPtr handle, JniHandleOwnership ownerShip) : base(handle, ownerShip)
        {
            Console.WriteLine("[BaseApplication:BaseApplication]");
        }

        #endregion

        #region Override Methods

        public override void OnCreate()
        {
            base.OnCreate();

            Logger.Trace("[BaseApplication:OnCreate]");

            IsRootActivityInitialized = false;

            // BaseMessage resolves the hub for every publish and subscribe.
            TinyIoCContainer.Current.Register<ITinyMessengerHub>(new TinyMessengerHub());

            RegisterApplicationInfo();
            RegisterGeolocationManager();

            Logger.Trace("[BaseApplication:OnCreate] Complete");
        }

        #endregion

        #region Methods (Protected)

        /// <summary>
        /// Registers the IPlatformApplicationInfo; override to supply the app's own.
        /// </summary>
        protected virtual void RegisterApplicationInfo()
        {
            Logger.Trace("[BaseApplication:RegisterApplicationInfo]");

            TinyIoCContainer.Current.Register<IPlatformApplicationInfo>(new AndroidApplicationInfo(this));
        }

        /// <summary>
        /// Registers the IGeolocationManager (not started; a caller starts it when it needs fixes).
        /// </summary>
        protected virtual void RegisterGeolocationManager()
        {
            Logger.Trace("[BaseApplication:RegisterGeolocationManager]");

            TinyIoCContainer.Current.Register<IGeolocationManager>(new GeolocationManager(TimeSpan.FromSeconds(30)));
        }

        #endregion
    }
}
