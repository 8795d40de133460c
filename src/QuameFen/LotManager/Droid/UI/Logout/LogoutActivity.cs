/*
 * Declares the logout screen as an activity whose behavior comes from RangerLogoutActivity; its
 * constructor only adds a trace entry.
 */
using Android.App;

using QuameFen.Shared.Droid.UI.Logout;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.LotManager.Droid.UI.Logout
{
    [Activity(Label = "@string/logout_activity_title", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation, WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class LogoutActivity : RangerLogoutActivity
    {
		public LogoutActivity()
		{
			Logger.Trace("[LogoutActivity:LogoutActivity]");
		}
    }
}
