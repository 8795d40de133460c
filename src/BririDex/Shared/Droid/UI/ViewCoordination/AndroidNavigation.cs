using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.ViewCoordination;

namespace BririDex.Shared.Droid.UI.ViewCoordination
{
    /// <summary>
    /// Lets a ViewCoordinator turn the hosting screen's back button on and off as groups are shown.
    /// </summary>
    public class AndroidNavigation : IPlatformNavigation
    {
        public BaseFragmentActivity Activity { get; set; }

        public bool EnableBackwardkNavigation(bool bEnabled)
        {
            bool bSuccess = false;

            if (Activity != null)
            {
                Activity.BackButtonEnabled = bEnabled;
                bSuccess = true;
            }

            Logger.Trace("[AndroidNavigation:EnableBackwardkNavigation] bEnabled=" + bEnabled + ", bSuccess=" + bSuccess);

            return bSuccess;
        }
    }
}
