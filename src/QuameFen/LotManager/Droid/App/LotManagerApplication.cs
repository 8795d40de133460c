/*
 * Sets up the Lot Manager Android process. When Android creates the application object, the base
 * startup runs first. Then each shared service and data model is registered in the global TinyIoC
 * container. Screens and models later resolve these types from TinyIoCContainer.Current, so every
 * registration here must happen before anything asks for them.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Webkit;
using Android.Widget;
using BririDex.AzureMobile.Common;
using BririDex.AzureMobile.Common.ExtensionMethods;
using BririDex.Shared.Core.Database;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.EventArguments;
using BririDex.Shared.Core.Models;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Droid.UI.Settings.Password;
using BririDex.Shared.UI.Dropbox;
using QuameFen.Shared.Core.App;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Database.Common.AppEvents;
using QuameFen.Shared.Core.Database.Common.DataCache;
using QuameFen.Shared.Core.Database.Common.SerialNumbers;
using QuameFen.Shared.Core.Database.Common.Services;
using QuameFen.Shared.Core.Database.Vehicles;
using QuameFen.Shared.Core.Database.VehicleMakesModels;
using QuameFen.Shared.Core.FileSystem;
using QuameFen.Shared.Core.Models.Common.ViolationNotice.WebForm;
using QuameFen.Shared.Core.Models.Dropbox;
using QuameFen.Shared.Core.Models.LotManager;
using QuameFen.Shared.Core.Models.LotManager.InventoryCheck;
using QuameFen.Shared.Core.SignalR;
using QuameFen.Shared.Core.Utilities.EmailClient;
using QuameFen.Shared.Core.Web;
using QuameFen.Shared.Droid.App;
using QuameFen.Shared.Droid.Integration.Camera;
using QuameFen.Shared.Droid.UI;
using Shared.Legacy.Merged.Droid.Services.PermissionManager;
using System;
using TinyIoC;

namespace QuameFen.LotManager.Droid.App
{
    /// <summary>
    /// LargeHeap asks Android for a larger managed heap for this process, and the theme applies
    /// app-wide unless an activity sets its own.
    /// </summary>
    [Application(LargeHeap = true, Theme = "@style/CustomTheme")]
    public class LotManagerApplication : RangerApplication
    {
        #region CONSTRUCTORS

        /// <summary>
        /// Xamarin.Android calls this constructor with the Java peer's handle when it wraps the
        /// Android-created application object, so it must be kept.
        /// </summary>
        public LotManagerApplication(System.IntPtr handle, JniHandleOwnership ownerShip) : base(handle, ownerShip)
        {
            System.Console.WriteLine("[LotManagerApplication:LotManagerApplication]");
        }
        #endregion

        #region OVERRIDE METHODS

        public override void OnCreate()
        {
            // Base startup runs first, so the registrations below exist only after it returns;
            // base startup code that resolves these types would not find them yet.
            base.OnCreate();

            Logger.Trace("[LotManagerApplication:OnCreate]");

            ////////////////////////////////////////////////////////////////////
            // The IoC REGISTER must execute BEFORE complex data objects are instantiated
            ////////////////////////////////////////////////////////////////////
            TinyIoCContainer.Current.Register<DropboxBackgroundModel>(new DropboxBackgroundModel("dropthumb://"));
            // A new file-system object is built on every resolve, so callers must not rely on
            // sharing state through it.
            TinyIoCContainer.Current.Register<ILocalFileSystem, QuameFen.Shared.Droid.FileSystem.AndroidLocalFileSystem>().AsMultiInstance();
            TinyIoCContainer.Current.Register<AndroidCamera>().AsSingleton();
            // Registered as a ready-made instance, so every resolver gets this one manager built
            // with the name "LotManager".
            TinyIoCContainer.Current.Register<DatabaseManager>(new DatabaseManager("LotManager"));
            // These models are created once on first resolve and then shared, so data that one
            // screen puts in them is visible to the others.
            TinyIoCContainer.Current.Register<ConfigurationDataModel>().AsSingleton();
            TinyIoCContainer.Current.Register<VehicleMakeModelDataModel>().AsSingleton();
            TinyIoCContainer.Current.Register<AppEventDataModel>().AsSingleton();
            TinyIoCContainer.Current.Register<SearchModel>().AsSingleton();
            TinyIoCContainer.Current.Register<PendingModel>().AsSingleton();
            TinyIoCContainer.Current.Register<InventoryCheckModel>().AsSingleton();
            TinyIoCContainer.Current.Register<QuameFen.Shared.Core.Models.LotManager.VehicleConditionModel>().AsSingleton();
            TinyIoCContainer.Current.Register<QuameFen.Shared.Core.Models.LotManager.Discharge.DischargeModel>().AsSingleton();
            TinyIoCContainer.Current.Register<IPermissionManagerService, PermissionManagerService>();
        }
        #endregion
    }
}
