/*
 * Launcher activity whose two overrides route the user by login state: a logged-in user goes to
 * MainActivity only when this splash is the task's root, and a logged-out user goes to
 * LoginActivity in a fresh task.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.LotManager.Droid.UI.Login;
using QuameFen.LotManager.Droid.UI.Main;
using QuameFen.Shared.Droid.UI.Splash;

namespace QuameFen.LotManager.Droid.UI.Splash
{
    [Activity(Label = "@string/lotmanager_launcher_name", Theme = "@android:style/Theme.Holo.Light.NoActionBar", NoHistory = true, MainLauncher = true, Icon = "@mipmap/ic_launcher_adaptive", LaunchMode = LaunchMode.SingleTask, WindowSoftInputMode = SoftInput.AdjustResize, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class SplashActivity : ObreRenplashActivity
    {
        #region Base Methods
        protected override async System.Threading.Tasks.Task HandleAlreadyLoggedIn()
        {
            Logger.Trace("[SplashActivity:HandleAlreadyLoggedIn] Logged In");

            // Determine if this instance is the root Task or not...if so go right to the main screen
            bool bIsTaskRoot = IsTaskRoot;
            Logger.Trace("[SplashActivity:HandleAlreadyLoggedIn] bIsTaskRoot=" + bIsTaskRoot);
            // When the splash is not the task root, no activity is started here.
            if (bIsTaskRoot)
            {
                Intent oIntent = new Intent(this, typeof(MainActivity));
                StartActivity(oIntent);
            }
        }

        protected override async System.Threading.Tasks.Task HandleNotLoggedIn()
        {
            Logger.Trace("[SplashActivity:HandleNotLoggedIn] NOT Logged In");

            Intent oIntent = new Intent(this, typeof(LoginActivity));
            // NewTask with ClearTask removes any activities already in the task, so LoginActivity
            // becomes its root and Back cannot return to earlier screens.
            oIntent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop | ActivityFlags.ClearTask);
            StartActivity(oIntent);
        }
        #endregion
    }
}
