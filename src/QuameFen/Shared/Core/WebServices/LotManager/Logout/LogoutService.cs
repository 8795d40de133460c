using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.LotManager.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Logout
{
    /// <summary>
    /// Endpoint for logout: closes the session; an unknown or closed session answers -100.
    /// </summary>
    public class LogoutService : RangerLotManagerService
    {
        protected const string METHOD_URL_SEGMENT = @"logout";

        public LogoutService()
            : base()
        {
            Logger.Trace("[LogoutService:LogoutService]");

            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
