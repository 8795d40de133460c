/*
 * Shows a splash screen with the app version, then checks in the background whether a session is
 * already logged in, and finishes itself. Initialization makes this activity the home activity and
 * marks the application's root activity as initialized. Population fills the version label and
 * queues CheckLogin on a thread-pool thread. CheckLogin waits two and a half seconds, asks a new
 * SessionModel, calls one of two overridable hooks, then finishes the splash. Subclasses override
 * those hooks to decide what happens next; the base versions only trace.
 */
using System.Threading;
using Android.App;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.Extensions;
using QuameFen.Shared.Core.Models.Session;
using QuameFen.Shared.Droid.UI.Common;
using QuameFen.Shared.Droid.UI.Login;
using QuameFen.Shared.Droid.UI.Logout;
using QuameFen.Shared.Droid.UI.Main;
using System.Threading.Tasks;
using Android.OS;
using BririDex.Shared.Droid.App;
using BririDex.Shared.Droid.UI.Common.UICommon;
using BririDex.Shared.Droid.UI.Common;
using QuameFen.Shared.Core.Models.Session;
using QuameFen.Shared.Droid.UI.Common;
using QuameFen.Shared.Droid.UI.Login;
using QuameFen.Shared.Droid.UI.Main;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.Extensions;
using QuameFen.Shared.Core.Models.Session;
using QuameFen.Shared.Droid.UI.Common;
using QuameFen.Shared.Droid.UI.Login;
using QuameFen.Shared.Droid.UI.Main;

namespace QuameFen.Shared.Droid.UI.Splash
{
    public class ObreRenplashActivity : BaseFragmentActivity

    {
        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[ObreRenplashActivity:UfInitializeScreen]");

            HomeActivity = GetType();

            if (Application is BaseApplication oBaseApplication)
            {
                oBaseApplication.IsRootActivityInitialized = true;
            }

            SetContentView(Resource.Layout.ranger_activity_splash);
        }

        public override async Task UfPopulateScreen()
        {
            Logger.Trace("[ObreRenplashActivity:UfPopulateScreen]");

            // The platform label is fixed text placed after the version name.
            string sPlatform = "TEST";

            PackageInfo oPi = PackageManager.GetPackageInfo(PackageName, 0);
            string sVersionName = oPi.VersionName;
            // Only the low 32 bits of the long version code are kept. A code that fits in an int
            // is unchanged, while 0x100000005 would become 5.
            int iVersionCode = (int)(oPi.LongVersionCode & uint.MaxValue);

            TextView textView = FindViewById<TextView>(Resource.Id.textViewVersion);
            if (textView != null)
            {
                // With version name 1.4 and build 12, the label reads the prefix string followed
                // by 1.4 TEST (Build 12).
                textView.Text = GetString(Resource.String.ranger_splash_version_prefix) + sVersionName + " " + sPlatform + string.Format(" (Build {0})", iVersionCode);
            }

            // The login check and its delay run off the UI thread, so populating the screen
            // returns at once.
            ThreadPool.QueueUserWorkItem(
                async o =>
                {
                    await CheckLogin();
                });
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[ObreRenplashActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[ObreRenplashActivity:UfCleanupScreen]");
        }


        protected async Task CheckLogin()
        {
            // Delay for effect
            await Task.Delay(2500);

            SessionModel oSessionModel = new SessionModel();
            // A fresh SessionModel answers the check; nothing else on this screen holds session
            // state.
            if (await oSessionModel.CheckLogin())
            {
                await HandleAlreadyLoggedIn();   
            }
            else
            {
                await HandleNotLoggedIn();
            }

            // Finish runs only after the chosen hook completes, so a hook that starts the next
            // screen does so before the splash closes.
            Finish();
        }

        protected virtual async Task HandleAlreadyLoggedIn()
        {
            Logger.Trace("[ObreRenplashActivity:HandleAlreadyLoggedIn] Logged In");
        }

        protected virtual async Task HandleNotLoggedIn()
        {
            Logger.Trace("[ObreRenplashActivity:HandleNotLoggedIn] NOT Logged In");
        }
    }
}
