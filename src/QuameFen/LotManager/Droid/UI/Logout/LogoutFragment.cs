/*
 * Reuses RangerLogoutFragment for logout and adds only a trace entry when the fragment is
 * constructed.
 */
using Android.Util;
using Android.Widget;

using QuameFen.Shared.Core.Models;
using QuameFen.Shared.Core.Models.LotManager;
using QuameFen.Shared.Droid.UI.Logout;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.LotManager.Droid.UI.Logout
{
    public class LogoutFragment : RangerLogoutFragment
    {
		public LogoutFragment()
		{
			Logger.Trace("[LogoutFragment:LogoutFragment]");
		}
    }
}
